/*
 * The values of one cheque row as DAL_CHEQUE.Insert_Cheque writes them, one property per column of
 * CHEQUE. Cheque_No and Q_DESC may be null and are then stored as NULL. The account ids name the
 * accounts the cheque moves between.
 */
using System;

namespace MODEL
{
    /// <summary>
    /// A cheque paid or received with a bill, and the accounts it moves between.
    /// </summary>
    public class Cheque
    {
        public int Q_ID { get; set; }
        public int COM_ID { get; set; }
        public int PAY_TYP_ID { get; set; }
        public DateTime Q_DATE { get; set; }
        public decimal Q_AMOUNT { get; set; }
        public string Cheque_No { get; set; }
        public int Chequ_ACC_ID_Save { get; set; }
        public int Cheque_ACC_ID_Bank { get; set; }
        public int Cheque_ACC_ID_Cash_Person { get; set; }
        public int Chequ_ACC_ID_COST { get; set; }
        public int Chequ_ACC_ID_COST_DESC { get; set; }
        public int BIL_IN_OUT { get; set; }
        public int Q_TYP_ID { get; set; }
        public string Q_DESC { get; set; }
        public int USER_ID { get; set; }
        public int BIL_ID { get; set; }
    }
}
