using System;

namespace MODEL
{
    /// <summary>
    /// Metadata for an attachment. ID_KIND and ID_PK together point at the owning record in another
    /// table.
    /// </summary>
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

    }
}
