using System.Data;

namespace MODEL
{
    /// <summary>
    /// Plain data carrier for an account row. The DataTable members are left null by the
    /// constructor, so callers must assign them before use.
    /// </summary>
    public class ACCOUNT
    {
        public ACCOUNT() { }
        public int ACC_ID { get; set; }
        public string ACC_NAME { get; set; }
        public int ACC_NUMBER { get; set; }
        public string ACC_PHONE { get; set; }
        public string ACC_MOBILE { get; set; }
        public string ACC_EMAIL { get; set; }
        public string ACC_ADDRESS { get; set; }
        public int PARENT_ID { get; set; }
        public int ACC_REFRENCE { get; set; }
        public int ACC_SECURITY { get; set; }
        public int ACC_KIND { get; set; }
        public DataTable DT_GROUPS { get; set; }
        public DataTable DT_CHILD { get; set; }
        public int CAT_IMAGE { get; set; }
        public int CUR_ID { get; set; }//اضافة لاحقا لدعم الكشف بالعملات
        public string ACC_TAX_NO { get; set; }//الرقم الوزاري للشركات
        /// <summary>
        /// Nullable, unlike the other ids, so an account can exist with no value here.
        /// </summary>
        public int? PTH_ID { get; set; }//يعتمدها الكشف الزمني
    }
}
