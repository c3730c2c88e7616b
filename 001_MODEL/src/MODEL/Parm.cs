using System;
using System.Data;

namespace MODEL
{
    /// <summary>
    /// Carrier for report filters and options passed to the data layer. Most members are optional,
    /// and unset ints default to 0.
    /// </summary>
    public class Parm
    {
        /// <summary>
        /// Public fields rather than properties, so binding or reflection code that looks only at
        /// properties will not see them.
        /// </summary>
        public string unit1_name;
        public string unit2_name;
        public Parm() { }
        public int ACC_ID { get; set; }
        /// <summary>
        /// يحتوي على المجموعات المحددة
        /// </summary>
        public string IDS { get; set; }
        /// <summary>
        /// يحتوي على معرفات المجموعة المحددة مع المجموعة الفرعية المنبثقة منها
        /// </summary>
        public string PATH_IDS { get; set; }
        /// <summary>
        /// Non-nullable dates default to DateTime.MinValue when no range is set.
        /// </summary>
        public DateTime start_date { get; set; }
        public DateTime end_date { get; set; }
        public string deb_ids { get; set; }
        public int sal_id { get; set; }
        public string sal_name { get; set; }
        public int cnt_id { get; set; }
        public int pth_id { get; set; }
        public string mat_ids { get; set; }
        public string cnt_name { get; set; }
        public string cat_name { get; set; }
        public string mat_serial { get; set; }
        public string bill_kind { get; set; }
        public string bill_kind_sell { get; set; }
        public string bill_name { get; set; }
        public bool debit_debit { get; set; }
        public bool debit_rv { get; set; }
        public bool debit_pv { get; set; }
        public string bil_note { get; set; }
        public bool recycle_update { get; set; }
        public bool recycle_delete { get; set; }
        public string log_action { get; set; }
        public string log_kind { get; set; }
        public string options { get; set; }
        public string acc_name { get; set; }
        public string mat_name { get; set; }
        public string salmane { get; set; }
        public string bill_kind_name { get; set; }
        public int id { get; set; }
        public DataTable dt { get; set; }

        public bool search_form { get; set; }
        public int type { get; set; }
        public bool material_movment_prev { get; set; }
        public bool material_movment_sum { get; set; }
        public int poi_id { get; set; }
        public bool with_details { get; set; }
        public bool show_cond { get; set; }
        public int cat_id { get; set; }
        public int parent_id { get; set; }
        /// <summary>
        /// هذا الحقل يستخدم لتحديد الوحدة في تقارير الاصناف لحدود ما فقط مثلا تقارير المخزون
        /// </summary>
        public int unit { get; set; }
        public string unit_name { get; set; }
        public int cur_id { get; set; }
        public string cur_ids { get; set; }
        /// <summary>
        /// اسعار العملة
        /// </summary>
        public decimal cur_price { get; set; }
        public int price_type { get; set; }
        public string price_type_name { get; set; }
        /// <summary>
        /// تقرير لحدود خيار للاصناف التي رصيدها صفر فقط
        /// </summary>
        public bool option_zero_material { get; set; }
        public bool option_movmentless_material { get; set; }
        public string material_type { get; set; }
        /// <summary>
        /// 0=detials, 1=sum
        /// </summary>
        public int report_type { get; set; }
        public int duration_type { get; set; }
        public bool option_sum { get; set; }
        public string value { get; set; }
        public decimal low_value { get; set; }
        /// <summary>
        /// Carries a whole invoice for reports that are driven by one bill.
        /// </summary>
        public BILL bill { get; set; }
        /// <summary>
        /// Null means no bound on that side of the number range.
        /// </summary>
        public int? start_number { get; set; }//بداية رقم الفاتورة
        public int? end_number { get; set; }//نهاية الفاتورة
        public string names { get; set; }
        /// <summary>
        /// لايجاء اخر يوم مطابق للشروط يتم عرضها حصرا في العرض
        /// </summary>
        public bool last_identical { get; set; }
        /// <summary>
        /// كشف حساب بالعملات
        /// </summary>
        public bool cur_debit_show { get; set; }
        public string det_maduin { get; set; }
        public string det_loaner { get; set; }
        public bool trial_prev { get; set; }
        public bool trial_now { get; set; }
        public bool trial_balance { get; set; }
        public bool trial_zero_account { get; set; }
        public bool show_cach_bill { get; set; }//تظهر في تقارير الفواتير الناتجة عن القيود والكاش
        public int color { get; set; }
        public bool option_show_bills { get; set; }
        public bool option_show_debits { get; set; }
        public bool option_show_zero_account { get; set; }
        public bool option_show_main_account { get; set; }
        public bool option_show_part_account { get; set; }
        /// <summary>
        /// وحدةّ يعتمدها التقرير حسب الموضوع والوحدة ايضا في جدول حركة المخزون تختلف حسب النوع
        /// في البيع هي الرئيسية اما في الشراء فهي وحدة الشراء
        /// </summary>
        public int inventory_unit { get; set; }
        /// <summary>
        /// An int here, while BILL.bil_reminder is a bool, so callers must map between the two.
        /// </summary>
        public int bil_reminder { get; set; }
        public DateTime? bil_reminder_date_from { get; set; }//بداية التارخي (تاريخ التذكير)
        public DateTime? bil_reminder_date_to { get; set; }//نهاية التارخي (تاريخ التذكير)
        public DateTime s_date { get; set; }
        public DateTime d_date { get; set; }
        public int Int01 { get; set; }
        public int Int02 { get; set; }
        public DateTime PM_FROM { get; set; }
        public DateTime PM_TO { get; set; }
        /// <summary>
        /// SQL appended as written to the restaurant reports' WHERE clause, e.g. " and bill_user = 3".
        /// </summary>
        public string PM_EXTREA_FILTTERING { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string Bill_Types { get; set; }
        public string Branch_Codes { get; set; }
        public static DateTime GetStartDate(Parm p) { return p.PM_FROM; }
        public static DateTime GetEndDate(Parm p) { return p.PM_TO; }
        /// <summary>
        /// The number of days the range covers, as text.
        /// </summary>
        public static string GetString(Parm p) { return (p.PM_TO - p.PM_FROM).Days.ToString(); }
        public DateTime FROM_DATE { get; set; }
        public DateTime TO_DATE { get; set; }
        public string FROM_DATE_S { get; set; }
        public string TO_DATE_S { get; set; }
        public bool SHOW_ZERO { get; set; }
        public bool SHOW_STOP { get; set; }
        public bool SHOW_CLOSED { get; set; }
        public bool SHOW_DETAILS { get; set; }
        public bool HEADER { get; set; }
        public bool HALA_STE { get; set; }
        public bool CAL_WAST { get; set; }
        public int INDEX { get; set; }
        public int STORE_ID { get; set; }
        public int SEC_STUDY { get; set; }
        public int DEB_TYPE { get; set; }
        public int COST_CENTER_ID { get; set; }
        public int QUERY_TYPE { get; set; }
        public int SHOW_WAY { get; set; }
        public int ACC_TYPE { get; set; }
        public int MANUFACT_TYPE { get; set; }
        public string SEC_DEG { get; set; }
        public string ACC_IDS { get; set; }
        public string POS_ID { get; set; }
        public string AMOUNT_FROM { get; set; }
        public string AMOUNT_TO { get; set; }
        public string DEBIT_FIELD { get; set; }
        public string CREDIT_FIELD { get; set; }
        public decimal MAT_QTY { get; set; }
        public string LNG { get; set; }
        public int ID_FAC { get; set; }
        public int ID_SUP { get; set; }
        public DateTime DATEMIN { get; set; }
        public DateTime DATEMAX { get; set; }
        public int STYLE_ID { get; set; }
        public int CUS_ID { get; set; }
    }
    /// <summary>
    /// Bundles the document id, print choices, form settings and report parameters for one print
    /// request. Every reference member starts out null.
    /// </summary>
    public class PrintOptions
    {
        public PrintOptions() { }
        /// <summary>
        /// يحتوي على رقم الوثيقة
        /// </summary>
        public int doc_id { get; set; }
        public string report_type { get; set; }
        public string print_type { get; set; }
        public SETTING_FORM setting_form { get; set; }
        public Parm Parms { get; set; }
        public DataTable DT_MATERIAL { get; set; }
    }
}
