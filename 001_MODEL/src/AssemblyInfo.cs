using System.Reflection;
using System.Runtime.CompilerServices;

#region معلومات المنتج

[assembly: AssemblyTrademark("Example Vendor")]
[assembly: AssemblyCopyright("Example Vendor تحتفظ بجميع حقوق الملكية - جميع الحقوق محفوظة©2013")]
[assembly: AssemblyCompany("Example Vendor")]
[assembly: AssemblyProduct("همسة المحاسب لطباعة الفواتير والتحاسب الإلكتروني")]

#endregion معلومات المنتج

// تتحكم المجموعة التالية من السمات بالمعلومات العامة حول التجميعة.
// قم بتغيير قيم هذه السمات لتعديل المعلومات
// المرتبطة بتجميعة ما.
[assembly: AssemblyTitle("")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCulture("")]

// الإصدار رقمي (م، ش، ص، ب)، وتتضمن القيم الافتراضية
// الإصدار الرئيسي والفرعي وقيم الإنشاء والمراجعة

// بإمكانك تحديد جميع القيم بشكل صريح أو بشكل افتراضي من خلال استخدام '*' —
[assembly: AssemblyFileVersion("1.2.1.0")]
[assembly: AssemblyVersion("1.0.0.0")]
