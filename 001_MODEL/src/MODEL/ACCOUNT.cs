/*
 * Carries one account's data between the screens and the data layer as plain get/set properties
 * with no logic, so every value is exactly what a caller last assigned. Several members hold whole
 * DataTables that travel with the account: groups, children, currency amounts, defines,
 * constraints and the two numbering sets. The class neither creates nor checks these tables, so
 * each stays null until a caller assigns it.
 */
using System;
using System.Data;

namespace MODEL
{
    public class ACCOUNT
    {
        public ACCOUNT() { }
        /// <summary>
        /// ACC_ID, ACC_ID_NEW and ACCOUNT_ID_PK are three separate properties, so assigning one
        /// leaves the other two at 0.
        /// </summary>
        public int ACC_ID { get; set; }
        public string ACC_NAME { get; set; }
        public int ACC_NUMBER { get; set; }
        public string ACC_PHONE { get; set; }
        public string ACC_MOBILE { get; set; }
        public string ACC_EMAIL { get; set; }
        public string ACC_ADDRESS { get; set; }
        /// <summary>
        /// Non-nullable, unlike PTH_ID and BRANCH_ID, so an unset parent reads as 0 rather than
        /// null.
        /// </summary>
        public int PARENT_ID { get; set; }
        public int ACC_REFRENCE { get; set; }
        public int ACC_SECURITY { get; set; }
        public int ACC_KIND { get; set; }
        public DataTable DT_GROUPS { get; set; }
        public DataTable DT_CHILD { get; set; }
        public int CAT_IMAGE { get; set; }
        public int CUR_ID { get; set; }//اضافة لاحقا لدعم الكشف بالعملات
        public string ACC_TAX_NO { get; set; }//الرقم الوزاري للشركات
        public int? PTH_ID { get; set; }//يعتمدها الكشف الزمني
        public string ACC_CODE { get; set; }
        public string ENT_ACC_CODE { get; set; }
        public string A_E_NAME { get; set; }
        /// <summary>
        /// O_B, O_B_TYPE and O_B_DATE are filled independently. O_B_DATE defaults to
        /// DateTime.MinValue when it is never set, so assign it before storing it.
        /// </summary>
        public decimal O_B { get; set; }
        public int O_B_TYPE { get; set; }
        public DateTime O_B_DATE { get; set; }
        public decimal BALANCE { get; set; }
        public int ACC_STATUS { get; set; }
        public int CHILD_COUNT { get; set; }
        public string DESCRIPTION { get; set; }
        public int USER_ID { get; set; }
        public string TIME { get; set; }
        public int? BRANCH_ID { get; set; }
        public int ACC_TYPE { get; set; }
        public int ACC_CAT { get; set; }
        public int ACC_ID_NEW { get; set; }
        public DataTable TBL_CUR_AMOUNT { get; set; }
        public DataTable TBL_ACCOUNT_DEFINES { get; set; }
        /// <summary>
        /// ACCOUNT_ID_PK and ACCOUNT_NAME are storage of their own, separate from ACC_ID and
        /// ACC_NAME; keep both pairs in step if both are read.
        /// </summary>
        public int ACCOUNT_ID_PK { get; set; }
        public string ACCOUNT_NAME { get; set; }
        public int ACCOUNT_PARENT_TYPE { get; set; }
        public string DEBIT_MEMO { get; set; }
        public string DEBIT_MEMO2 { get; set; }
        public string CREDIT_MEMO { get; set; }
        public int DEBIT_SUFFIX { get; set; }
        public int CREDIT_SUFFIX { get; set; }
        public string NATURAL_ACCOUNT_TYPE { get; set; }
        public int LOCALE_ACCOUNT_TYPE { get; set; }
        public string ACCOUNT_STATEMENT { get; set; }
        public int INSERT_DEPOSIT { get; set; }
        public string CURRENCY_ID { get; set; }
        public int? DELETED_FROM { get; set; }
        public int ISALLOWEDCHANGE { get; set; }
        public DataTable ACCOUNT_DETAIL_CONSTRAINT { get; set; }
        public DataTable PARENT_ACCOUNT_CONSTRAINT { get; set; }
        public DataTable SET_NUMBER_N { get; set; }
        public DataTable SET_NUMBER_C { get; set; }
        /// <summary>
        /// acc_no, ACC_parent_number and the txt_ members are separate from ACC_NUMBER and
        /// PARENT_ID, and they do not share values with them.
        /// </summary>
        public int acc_no { get; set; }
        public int ACC_parent_number { get; set; }
        public int txt_acc_no { get; set; }
        public string txt_acc_name { get; set; }
        public int txt_type { get; set; }
        /// <summary>
        /// Both are nullable decimals, so "no value" (null) stays distinct from an amount or ratio
        /// of zero.
        /// </summary>
        public decimal? ACC_ADDED_VALUE { get; set; }
        public decimal? ACC_ADDED_VALUE_RATIO { get; set; }
    }
}
