using System;
using System.Data;
namespace MODEL
{
    /// <summary>
    /// Data carrier for a manufacturing run that links an input bill and an output bill, each with
    /// its own id, number and form id.
    /// </summary>
    public class MANFACT
    {
        public MANFACT() { }
        public int BIL_ID { get; set; }
        public int PAT_ID { get; set; }
        public int BIL_NUMBER { get; set; }
        public int PAT_NUMBER { get; set; }
        public int BIL_NUMBER_INPUT { get; set; }
        public int BIL_NUMBER_OUTPUT { get; set; }
        public int BIL_ID_INPUT { get; set; }
        public int BIL_ID_OUTPUT { get; set; }
        public string BIL_NOTE { get; set; }
        public string BIL_NAME { get; set; }
        public decimal CUR_PRICE { get; set; }
        public int? CNT_ID { get; set; }
        public int CUR_ID { get; set; }
        public DateTime BIL_DATE { get; set; }
        public int FORM_ID_INPUT { get; set; }
        public int FORM_ID_OUTPUT { get; set; }
        public int price_type { get; set; }
        public bool with_debit { get; set; }
        /// <summary>
        /// The three DataTables start out null and must be assigned by the caller.
        /// </summary>
        public DataTable DT_details { get; set; }
        public DataTable DT_out { get; set; }
        public DataTable DT_calc { get; set; }
        public decimal cur_equal { get; set; }
        public int ACC_ID_CHARG { get; set; }
        public decimal BIL_CHARG { get; set; }
        public decimal BIL_CHARG2 { get; set; }
        public int ACC_ID_CHARG2 { get; set; }
        public decimal BIL_CHARG3 { get; set; }
        public int ACC_ID_CHARG3 { get; set; }
    }
}
