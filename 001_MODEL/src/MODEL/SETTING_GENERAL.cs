using System;


namespace MODEL
{
    /// <summary>
    /// Application-wide settings loaded as a single object. Non-nullable dates default to
    /// DateTime.MinValue when they have not been stored.
    /// </summary>
    public class SETTING_GENERAL
    {
            public SETTING_GENERAL() 
        {
            }
            //اعدادات النسخ الاحتياطي المنفذ من مركز النسخ الاحتياطي الموجود عند البدأ في الجهاز او خارجة
            public int backup_timer { get; set; }
            public string backup_path { get; set; }
            /// <summary>
            /// تستخدم عند النسخ الاحتياطي يعني تحدد المسار الذي يتم تخزين البيانات الاحتياطية تلقائيا
            /// </summary>
            public string backup_auto_path { get; set; }
            /// <summary>
            /// هذا التاريخ يحدد قيمة اخر النسخ الاحتياطي
            /// </summary>
            public DateTime backup_date { get; set; }
            //اعدادات بدأ الادخال من تاريخ معين للسماح بحذف الادخالات التي تنبع من تاريخ معين ويلغي تاريخها في السنة المالية المعتمدة على جهاز العرض
            public DateTime start_date { get; set; }
            public DateTime end_date { get; set; }
            /// <summary>
            /// Nullable, unlike start_date and end_date, so having no lock date is represented as
            /// null.
            /// </summary>
            public DateTime? lock_date { get; set; }
            //صورة تمثل اللوغو في الطباعة
            public byte[] picture { get; set; }
            //معلومات كيان الشركة الاساسية مثل الاسم والرقم الضريبي
            public string company_name { get; set; }
            public string tax_number { get; set; }
            //وصف البرنامج وكلمة العرض
            public string name { get; set; }
            public string description { get; set; }
            /// <summary>
            /// يحتوي على اعدادات الطباعة عندما يسمح بمثل هذه الاعدادات امام الادارة
            /// </summary>
            public string dgv_print_option { get; set; }
            public string WIDTH_FORMATE { get; set; }
            public string LENGTH_FORMATE { get; set; }
            public string HIEGHT_FORMATE { get; set; }
            public string AREA_FORMATE { get; set; }
            public string SIZE_FORMATE { get; set; }
            /// <summary>
            /// Digit count for quantities, used together with the matching format string.
            /// </summary>
            public int ACCOURT_QUNTITY { get; set; }
            public string ACCOURT_QUNTITY_FORMATE { get; set; }
            public int ACCOURT_CURRENCY { get; set; }
            public string ACCOURT_CURRENCY_FORMATE { get; set; }
            public bool ACCOURT_SEPEARTOR { get; set; }
            /// <summary>
            /// توضح طريقة اظهار الصنف كم يعرض
            /// 0=name
            /// 1=number
            /// 2=refrence
            /// </summary>
            public int material_name_type { get; set; }
            /// <summary>
            /// Used to parse typed date text, so changing it changes how dates already typed in are
            /// read.
            /// </summary>
            public string Date_Formate { get; set; }//تسخدم في ادخال التاريخ في تحويل النص الى تاريخ لحقلي النص المخصصين لذلك في البرمجيات
            public bool after_account_add { get; set; }
            public bool after_account_update { get; set; }
            public bool after_material_add { get; set; }
            public bool after_material_update { get; set; }
            public bool after_debit_add { get; set; }
            public bool after_debit_update { get; set; }
            public bool after_bill_add { get; set; }
            public bool after_bill_update { get; set; }
            public bool after_enter { get; set; }
            public byte[] dgv_print_header { get; set; }
            public string Attachment_Path { get; set; }
            public string Attachment_username { get; set; }
            /// <summary>
            /// Held as plain text in memory and passed along with the rest of the settings.
            /// </summary>
            public string Attachment_password { get; set; }
            public int app_ver { get; set; }
            public string backup_error { get; set; }
            public int ribbon_style { get; set; }
            public string db_link { get; set; }
            public string db_link_name { get; set; }
            /// <summary>
            /// Nullable range that is used together with db_link.
            /// </summary>
            public DateTime? start_date_link { get; set; }
            public DateTime? end_date_link { get; set; }
            /// <summary>
            /// An int code; its values are interpreted by code that reads these settings.
            /// </summary>
            public int EndDate_Type { get; set; }
            public int acc_id_box { get; set; }
            /// <summary>
            /// Decimal percentage applied to private prices.
            /// </summary>
            public decimal private_price_percent { get; set; }
            public bool equal_active { get; set; }
            public int balance_show_type { get; set; }
            public bool islam_active { get; set; }
            public bool islam_voice { get; set; }
            public int islam_city { get; set; }
            public int islam_method { get; set; }
            public int islam_method_aser { get; set; }
            public bool File_Lock { get; set; }
            public int ACCOURT_EQUAL { get; set; }
            //اعدادات مساعدة وغرضها السماح للبرنامج بما ان هدف التطبيق دراسة فقط ان يرسل نسخة احتياطية عبر الايميل لتاتي الى الادارة لمتابعة عمل المحاسب وعمل البرنامج
            public int backup_email_timer { get; set; }
            public string backup_email_address { get; set; }
            /// <summary>
            /// Non-nullable, so a backup that has never been sent reads as DateTime.MinValue.
            /// </summary>
            public DateTime backup_email_date { get; set; }
            public int dot_amount { get; set; }
            public int dot_currency { get; set; }
            public int dot_quantity { get; set; }
            public bool main_currency { get; set; }
            public string cur_symbol { get; set; }
            public string quantity_symbol { get; set; }
            public string sql_user { get; set; }
            /// <summary>
            /// How times are shown; DAL_GENERAL.Enumerator_Setting.TIME_H24 means 24-hour.
            /// </summary>
            public int time_format { get; set; }
    }
}
