namespace MODEL
{
    /// <summary>
    /// Stored report layout. DES_CONTENT holds the raw design bytes as persisted.
    /// </summary>
    public class REPORT_DESGIN
    {
        public REPORT_DESGIN() { }
        /// <summary>
        /// رقم امر استعلام التقرير الوحيد والذي يساوي رقم التقرير او رقم المستند في حال كان غير وارد في البرمجيات الاساسية
        /// </summary>
        public int DES_ID_PK { get; set; }
        public string DES_NAME { get; set; }
        public string REPORT_NAME { get; set; }
        public byte[] DES_CONTENT { get; set; }
        public string DES_STYLE { get; set; }
        /// <summary>
        /// Whether this design is the default for its report.
        /// </summary>
        public bool DES_DEFAULT { get; set; }
    }
}
