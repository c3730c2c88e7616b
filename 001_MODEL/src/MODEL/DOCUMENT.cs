/*
 * Holds one document or attachment record as plain get/set properties with no behaviour of its
 * own.
 */
using System;

namespace MODEL
{
    public class DOCUMENT
    {
        public DOCUMENT() { }
        public int DOC_ID { get; set; }//البرايمري كي
        public DateTime DOC_DATE { get; set; }//التاريخ
        public string DOC_NAME { get; set; }//الاسم
        public int DOC_SIZE { get; set; }//الحجم
        public string DOC_DESCRIPTION { get; set; }//الوصف
        public int USR_ID { get; set; }
        public string ID_KIND { get; set; }
        public int ID_PK { get; set; }//البرايمري كي للجدول الذي ينتمي اليه المرفق
        public string DOC_CODE { get; set; }
        public int DOC_NUMBER { get; set; }
        public string DOC_TYPE_NAME { get; set; }
        public DateTime ENTERY_DATE { get; set; }
        /// <summary>
        /// Defaults to false, so a new DOCUMENT reads as inactive until IS_ACTIVE is set.
        /// </summary>
        public bool IS_ACTIVE { get; set; }
        public decimal DOC_AMOUNT { get; set; }
        public int DOC_APP { get; set; }
        public string DOC_BANK { get; set; }
        public string DOC_BRANCH { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so a record without a cheque date reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime DOC_CHEQUE_DATE { get; set; }
        public string DOC_CHEQUE_NO { get; set; }
        public string DOC_CUST_CODE { get; set; }
        public string DOC_REC_NO { get; set; }
        public string DOC_REFERENCE { get; set; }
        public string DOC_REMARK { get; set; }
        public string DOC_SP_CODE { get; set; }
        /// <summary>
        /// The int DOC_TYPE and the string DOC_TYPE_NAME are stored separately; neither is derived
        /// from the other.
        /// </summary>
        public int DOC_TYPE { get; set; }

    }
}
