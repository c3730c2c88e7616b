using System;
using System.Data;
namespace MODEL
{
    /// <summary>
    /// Plain data carrier for an invoice header, with its detail rows in DT_DETAILS, which starts
    /// out null.
    /// </summary>
    public class BILL
    {
        public BILL() { }
        public int BIL_ID { get; set; }
        public DateTime BIL_DATE { get; set; }
        public int BIL_NUMBER { get; set; }
        public string BIL_KIND { get; set; }
        public string BIL_NOTE { get; set; }
        public decimal BIL_TOTAL { get; set; }
        public decimal BIL_DISCOUNT { get; set; }
        public decimal BIL_NET { get; set; }
        public decimal BIL_PAYMENT { get; set; }
        public int ACC_ID { get; set; }
        public string BIL_NAME { get; set; }
        public decimal BIL_EXTRA { get; set; }
        public int BIL_PAY_TYPE { get; set; }
        public DataTable DT_DETAILS { get; set; }
        /// <summary>
        /// Nullable so an invoice may carry no value in this column; the code treats null as
        /// distinct from zero.
        /// </summary>
        public int? SAL_ID { get; set; }
        public decimal CUR_PRICE { get; set; }
        public decimal CUR_EQUAL { get; set; }
        public int CUR_ID { get; set; }
        public int BIL_SECURITY { get; set; }
        public int TEMP_STORE { get; set; }//قابل لتخزين المادة في الفواتير المؤقتة
        public int TEMP_SHOW { get; set; }//تشير الى انه يمكن عرض الفاتورة كفاتورة مؤقتة
        public int TEMP_PRICE { get; set; }
        public int PAY_TYPE { get; set; }//اضافة لاحقا دعم التقسيط
        public decimal BIL_CHARG { get; set; }
        public int ACC_ID_CHARG { get; set; }
        /// <summary>
        /// Each charge amount is paired with an account id and a side value; the three groups
        /// follow the same pattern and should be kept in step.
        /// </summary>
        public int ACC_ID_CHARG1_SIDE { get; set; }//يحدد جانب الاضافة في هذا الحساب مدين او دائن
        public decimal BIL_CHARG2 { get; set; }
        public int ACC_ID_CHARG2 { get; set; }
        public int ACC_ID_CHARG2_SIDE { get; set; }//يحدد جانب الاضافة في هذا الحساب مدين او دائن
        public decimal BIL_CHARG3 { get; set; }
        public int ACC_ID_CHARG3 { get; set; }
        public int ACC_ID_CHARG3_SIDE { get; set; }//يحدد جانب الاضافة في هذا الحساب مدين او دائن
        public int ACC_ID_CACH { get; set; }//يحدد حساب الصندوق لانه تم اعتماده لاحقا في برمجيتنا
        public bool Update_Button_Status { get; set; }//لم يعد لهذا الحقل اي غاية
        public decimal bil_tax { get; set; }
        public int? nad_id { get; set; }
        public int? hal_id { get; set; }
        public string bil_status { get; set; }
        public int? lnk_id { get; set; }
        public int? cnt_id { get; set; }
        public decimal tax_per { get; set; }
        /// <summary>
        /// A reference, so every copy made by Shallowcopy shares the same settings object with the
        /// original.
        /// </summary>
        public SETTING_FORM setting_form { get; set; }
        public int? pos_id { get; set; }//تحدد نقطة البيع في حال المبيعات السريعة
        public bool bil_reminder { get; set; }//تشير الى تذكير هذه الفاتورة ان كان مستلمها تعود ومستحقة الى الشخص الذي سلمها
        public DateTime? bil_reminder_date { get; set; }
        /// <summary>
        /// MemberwiseClone copies fields one by one, so DT_DETAILS and setting_form stay shared
        /// references. Changing rows in the copy's table changes the original's table as well.
        /// </summary>
        public object Shallowcopy()
        {
            return this.MemberwiseClone();
        }
    }
}
