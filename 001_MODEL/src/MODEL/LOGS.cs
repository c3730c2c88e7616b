using System;
namespace MODEL
{
    /// <summary>
    /// Data carrier for a log entry. ITEM_ID and ITEM_KIND together identify the record that was
    /// acted on.
    /// </summary>
    public class LOGS
    {
        public LOGS() { }
        public int LOG_ID_PK { get; set; }
        public DateTime LOG_DATE { get; set; }
        public string LOG_ACTION { get; set; }
        public string LOG_PC { get; set; }
        public int USR_ID { get; set; }
        public string LOG_NOTES { get; set; }
        public string LOG_KIND { get; set; }
        public int ITEM_ID { get; set; }
        public string ITEM_KIND { get; set; }
        public string user_machine_id { get; set; }
        public string user_id { get; set; }
        public string kind { get; set; }
        public string description { get; set; }
        public string station_cd { get; set; }
        public int USER { get; set; }
        public string MODULE { get; set; }
        public string OPR { get; set; }
        public int TABCODE { get; set; }
        public string TABNAME { get; set; }
        public string LOG_SCREEN_NAME { get; set; }
        public string LOG_OPERATION_NAME { get; set; }
        public int LOG_OPERATION_ID { get; set; }
        public string LOG_USER_SEND { get; set; }
        /// <summary>
        /// Saves the entry through DAL_LOGS.LOG_ADD: the screen as its kind, and the operation, the
        /// id it acted on and the note as its description.
        /// </summary>
        public void LOG_Save()
        {
            kind = LOG_SCREEN_NAME;
            description = (LOG_OPERATION_NAME + " " + LOG_OPERATION_ID + " " + LOG_NOTES).Trim();
            DAL.DAL_LOGS.LOG_ADD(this);
        }
        public int log_no { get; set; }
        public int F_Code { get; set; }
        public int T_Code { get; set; }
        public int Id { get; set; }
        public string Notes { get; set; }
        public string ModifiedNotes { get; set; }
        /// <summary>
        /// Saves the entry through DAL_LOGS.LOG_ADD as the SQL Server log holds it: the factory
        /// code as its module, the transaction code as its table, the change as its operation.
        /// </summary>
        public void Write()
        {
            MODULE = F_Code.ToString();
            TABCODE = T_Code;
            OPR = ModifiedNotes;
            TABNAME = (Id + " " + Notes).Trim();
            DAL.DAL_LOGS.LOG_ADD(this);
        }
        public string KEY_DESC { get; set; }
    }
}
