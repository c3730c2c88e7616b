/*
 * A plain data holder for one receipt or payment voucher tied to its bill through BIL_ID; every
 * member is an auto-property, so nothing here checks amounts, dates or whether the account ids
 * exist.
 */
using System;

namespace MODEL
{
    /// <summary>
    /// A receipt or payment voucher (QYD) of a bill.
    /// </summary>
    public class QYD
    {
        public int Q_ID { get; set; }
        public long Q_NO { get; set; }
        public int Q_FORM_ID { get; set; }
        public DateTime Q_DATE { get; set; }
        public int COM_ID { get; set; }
        public int ACC_ID_SND { get; set; }
        public int ACC_ID_RSV { get; set; }
        public int Q_TYP_ID { get; set; }
        /// <summary>
        /// Decimal keeps money amounts exact when they are added up.
        /// </summary>
        public decimal Q_AMOUNT { get; set; }
        public string Q_DESC { get; set; }
        public int ACC_ID_SUBJ { get; set; }
        public int ACC_ID_RESPON { get; set; }
        public int BIL_ID { get; set; }
        public int USER_ID { get; set; }
        public int TREE_BRNCHS_NOD { get; set; }
    }
}
