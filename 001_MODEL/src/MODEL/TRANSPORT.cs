/*
 * Holds one stock transfer's header fields and its detail rows, and turns the header into a
 * one-row table for printing. The table is built on the first read of TRS_MASTER_DT and cached in
 * trs_master. Later edits to the fields are therefore not reflected until the cache is replaced or
 * cleared.
 */
using System;
using System.Data;

namespace MODEL
{
    public class TRANSPORT
    {
        public int TRS_ID { get; set; }
        public DateTime TRS_DATE { get; set; }
        public int TRS_NUMBER { get; set; }
        public string TRS_NOTE { get; set; }
        public DataTable DT_DETAILS { get; set; }
        public int form_id { get; set; }
        public int CMPNY_ID_FK { get; set; }
        public int TRS_FLOW { get; set; }
        public int TRS_USER { get; set; }
        public int TRS_FOR_ID { get; set; }
        public int DS_ID { get; set; }
        public int TRS_CREATOR_ID { get; set; }
        public DateTime TRS_CREATOR_DTM { get; set; }
        public int TRS_CREATOR { get; set; }
        public string TRS_MODIFIER { get; set; }
        public DataTable DTL_GST_DELIVARY_TRANSPORTER_D { get; set; }
        public DateTime txt_date { get; set; }
        public string txt_name { get; set; }
        public string txt_notes { get; set; }
        /// <summary>
        /// Cache behind TRS_MASTER_DT; assigning null makes the next read rebuild it from the
        /// current fields.
        /// </summary>
        private DataTable trs_master;
        /// <summary>
        /// The transfer's header as a one-row table for its print, built from the transfer until
        /// a report sets its own.
        /// </summary>
        public DataTable TRS_MASTER_DT
        {
            get
            {
                if (trs_master != null) return trs_master;
                trs_master = new DataTable();
                trs_master.Columns.Add(DAL.DAL_GENERAL.col_TRS_Id, typeof(int));
                trs_master.Columns.Add(DAL.DAL_GENERAL.col_TRS_DATE, typeof(DateTime));
                trs_master.Columns.Add(DAL.DAL_GENERAL.col_TRS_TEXT, typeof(string));
                trs_master.Columns.Add(DAL.DAL_GENERAL.col_TRS_TITLE, typeof(int));
                trs_master.Columns.Add(DAL.DAL_GENERAL.col_TRS_TOTAL, typeof(decimal));
                // Row values follow column order: TRS_NUMBER fills the title column, and the total
                // column gets the detail row count, e.g. 4 for four rows, or 0 when DT_DETAILS is
                // null.
                trs_master.Rows.Add(TRS_ID, TRS_DATE, TRS_NOTE, TRS_NUMBER, DT_DETAILS == null ? 0 : DT_DETAILS.Rows.Count);
                return trs_master;
            }
            set { trs_master = value; }
        }
    }
}
