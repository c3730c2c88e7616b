/*
 * Holds one bill as a large set of get/set properties that screens and the data layer fill, plus a
 * few small helpers that compute from those properties. The cost helpers read the BILS_MAT_COST
 * and BILS_MAT_COUNT columns of BILL_DETAILS, so that table must be assigned and filled before
 * they run. Shallowcopy copies the bill's own values but leaves every DataTable, the SETTING_FORM
 * and the BILL_GROUP shared between the copy and the original. BIL_MEM_CUST_ID has no storage of
 * its own; it reads and writes ACC_ID and uses 0 to stand for null.
 */
using System;
using System.Data;
namespace MODEL
{
    public class BILL
    {
        public BILL() { }
        public int BIL_ID { get; set; }
        public DateTime BIL_DATE { get; set; }
        public int BIL_NUMBER { get; set; }
        public string BIL_KIND { get; set; }
        public string BIL_NOTE { get; set; }
        public decimal BIL_TOTAL { get; set; }
        public decimal BIL_DISCOUNT { get; set; }
        public decimal BIL_NET { get; set; }
        public decimal BIL_PAYMENT { get; set; }
        /// <summary>
        /// ACC_ID also backs BIL_MEM_CUST_ID, so writing either one changes the other.
        /// </summary>
        public int ACC_ID { get; set; }
        public string BIL_NAME { get; set; }
        public decimal BIL_EXTRA { get; set; }
        public int BIL_PAY_TYPE { get; set; }
        /// <summary>
        /// DT_DETAILS is a different table from BILL_DETAILS, and the cost and serial helpers below
        /// read only BILL_DETAILS.
        /// </summary>
        public DataTable DT_DETAILS { get; set; }
        public int? SAL_ID { get; set; }
        public decimal CUR_PRICE { get; set; }
        public decimal CUR_EQUAL { get; set; }
        public int CUR_ID { get; set; }
        public int BIL_SECURITY { get; set; }
        public int TEMP_STORE { get; set; }//قابل لتخزين المادة في الفواتير المؤقتة
        public int TEMP_SHOW { get; set; }//تشير الى انه يمكن عرض الفاتورة كفاتورة مؤقتة
        public int TEMP_PRICE { get; set; }
        public int PAY_TYPE { get; set; }//اضافة لاحقا دعم التقسيط
        /// <summary>
        /// The three charges each pair an amount with an account and a side, as
        /// BIL_CHARG/ACC_ID_CHARG/ACC_ID_CHARG1_SIDE. The class does not total them or add them
        /// into BIL_NET.
        /// </summary>
        public decimal BIL_CHARG { get; set; }
        public int ACC_ID_CHARG { get; set; }
        public int ACC_ID_CHARG1_SIDE { get; set; }//يحدد جانب الاضافة في هذا الحساب مدين او دائن
        public decimal BIL_CHARG2 { get; set; }
        public int ACC_ID_CHARG2 { get; set; }
        public int ACC_ID_CHARG2_SIDE { get; set; }//يحدد جانب الاضافة في هذا الحساب مدين او دائن
        public decimal BIL_CHARG3 { get; set; }
        public int ACC_ID_CHARG3 { get; set; }
        public int ACC_ID_CHARG3_SIDE { get; set; }//يحدد جانب الاضافة في هذا الحساب مدين او دائن
        public int ACC_ID_CACH { get; set; }//يحدد حساب الصندوق لانه تم اعتماده لاحقا في برمجيتنا
        public bool Update_Button_Status { get; set; }//لم يعد لهذا الحقل اي غاية
        public decimal bil_tax { get; set; }
        public int? nad_id { get; set; }
        public int? hal_id { get; set; }
        public string bil_status { get; set; }
        public int? lnk_id { get; set; }
        public int? cnt_id { get; set; }
        public decimal tax_per { get; set; }
        /// <summary>
        /// A reference to a settings object, not a copy of it; a Shallowcopy of the bill points at
        /// the same SETTING_FORM.
        /// </summary>
        public SETTING_FORM setting_form { get; set; }
        public int? pos_id { get; set; }//تحدد نقطة البيع في حال المبيعات السريعة
        public bool bil_reminder { get; set; }//تشير الى تذكير هذه الفاتورة ان كان مستلمها تعود ومستحقة الى الشخص الذي سلمها
        public DateTime? bil_reminder_date { get; set; }
        /// <summary>
        /// Returns MemberwiseClone: a new BILL with each field copied as it stands. Value fields
        /// such as BIL_NET become independent. Reference fields (the DataTables, setting_form,
        /// GROUP) still point at the same objects, so adding a row to the copy's BILL_DETAILS also
        /// adds it to the original's. The result is typed object and must be cast back to BILL.
        /// </summary>
        public object Shallowcopy()
        {
            return this.MemberwiseClone();
        }
        public decimal BIL_CACH_DISCOUNT { get; set; }
        public int BIL_CACH_REF { get; set; }
        public int BIL_CACH_REF_DEBIT { get; set; }
        public int BIL_ACC_CACH_REF_DEBIT { get; set; }
        public int BIL_ACC_QUEUE_NUM { get; set; }
        /// <summary>
        /// Nullable, so unknown earnings (null) differ from earnings of zero.
        /// </summary>
        public decimal? BIL_EARNINGS { get; set; }
        public DateTime BIL_DATE_WORK { get; set; }
        public int? BIL_WARE_HOUSE_FROM { get; set; }
        public int BIL_WARE_HOUSE_TO { get; set; }
        public int BIL_IS_USED_POINTS { get; set; }
        public decimal BIL_USED_POINTS { get; set; }
        public DataTable BASKET_TABLE { get; set; }
        public string BIL_TYPE { get; set; }
        public int BIL_PAY_CACH_OR_BON { get; set; }
        public decimal BIL_DISCOUNT_PER { get; set; }
        public decimal BIL_BALANCE { get; set; }
        public decimal BIL_LAST_BALANCE { get; set; }
        public decimal BIL_TAX_PER { get; set; }
        public decimal BIL_TAX_VALUE { get; set; }
        public string BIL_ENTERED_USER_NAME { get; set; }
        public int? BIL_MEM_EMP_ID { get; set; }
        /// <summary>
        /// Has no field of its own; it stores into ACC_ID. Setting null writes 0, and reading turns
        /// an ACC_ID of 0 back into null. So after BIL_MEM_CUST_ID = null, ACC_ID is 0, and after
        /// ACC_ID = 42 this reads 42. A customer id of 0 cannot be told apart from no customer.
        /// </summary>
        public int? BIL_MEM_CUST_ID { get { return ACC_ID == 0 ? (int?)null : ACC_ID; } set { ACC_ID = value ?? 0; } }
        public int FORM_ID { get; set; }
        public decimal BIL_BON_DISCOUNT { get; set; }
        public int BIL_BON_REF { get; set; }
        public int BIL_BON_REF_DEBIT { get; set; }
        public int BIL_SLE_REF { get; set; }
        public decimal BIL_CHEQ_DISCOUNT { get; set; }
        public int BIL_CHEQUE_REF { get; set; }
        public int BIL_CHEQUE_REF_DEBIT { get; set; }
        public int BIL_CHEQUE_REF_CUR_ID { get; set; }
        public decimal BIL_CHEQUE_REF_CUR_FACTOR { get; set; }
        public int BIL_SHIFT_ID { get; set; }
        public int BIL_ENTERED_USER { get; set; }
        public string BIL_PAC_ID { get; set; }
        public int BIL_COMPLETE_STATUES_ID { get; set; }
        public decimal BIL_PAYTYPE { get; set; }
        public DateTime BIL_COMPLETE_STATUES_IDDateTime_update { get; set; }
        public string BIL_DESC { get; set; }
        public decimal BIL_PAYED_BALANCE { get; set; }
        public decimal BIL_BANK_DISCOUNT { get; set; }
        public decimal BIL_ADD_SLE_DISCOUNT { get; set; }
        public int BIL_SLE_REF_DEBIT { get; set; }
        public DataTable DEBITS_TABLE { get; set; }
        public int CURRENCY_ID { get; set; }
        public int BIL_BANK_REF_ID { get; set; }
        public decimal EXP_TYP_PERC_DISCOUNT_PLACE { get; set; }
        public int BILL_DISCOUNT_PLACE { get; set; }
        public int STO_ID { get; set; }
        public int GROUPS_ID { get; set; }
        /// <summary>
        /// Starts as null. Get_BILS_MAT_COST_IN and Get_BILS_MAT_COST_OUT read its rows directly,
        /// and the Get_IMEIE_ methods return it as it is, so it must be assigned before any of them
        /// is called.
        /// </summary>
        public DataTable BILL_DETAILS { get; set; }
        public int PAY_TYP_ID { get; set; }
        public int EXP_TYP_ID { get; set; }
        public int COM_ID { get; set; }
        public int SAL_TYP_ID { get; set; }
        /// <summary>
        /// Typed long, unlike BIL_NUMBER and the other int numbers, so it can hold values past the
        /// int range.
        /// </summary>
        public long BIL_NO { get; set; }
        public string BIL_DAYS { get; set; }
        public string BIL_MAT_IDS { get; set; }
        public decimal BIL_PAID { get; set; }
        public decimal BIL_USER_PAID { get; set; }
        public DateTime? BIL_PAY_DATE { get; set; }
        public int BIL_REMAIN_DATE { get; set; }
        public int BIL_DATE_REMAINING { get; set; }
        public int BIL_PRINT_TYPE_MASTER_DETAILS { get; set; }
        public int DEB_NO { get; set; }
        public int STO_ID_STORED { get; set; }
        public string IDA { get; set; }
        public int BIL_BILL_TYPE { get; set; }
        public int BIL_IN_OUT { get; set; }
        public string Cheque_No { get; set; }
        public int ACC_ID_Safe { get; set; }
        public int BIL_FOR_SALONS { get; set; }
        public int STA_ID { get; set; }
        public int ParentID { get; set; }
        public decimal BILL_VAT_PERC { get; set; }
        public decimal BILL_GAIN_PERC { get; set; }
        public decimal EXP_TYP_PERC_DISCOUNT { get; set; }
        public int BILL_DISCOUNT_COMMISSION_TYPE { get; set; }
        public decimal EXP_TYP_PERC_COMMISSION { get; set; }
        public int BILL_EXP_TYP_PERC_COMMISSION_TYPE { get; set; }
        /// <summary>
        /// Each new BILL gets its own BILL_GROUP, so GROUP is not null unless a caller sets it to
        /// null. A Shallowcopy shares this same instance with the original.
        /// </summary>
        public BILL_GROUP GROUP { get; set; } = new BILL_GROUP();
        /// <summary>
        /// The bill's lines carry the serials (MAT_IMEI) of what it sells.
        /// </summary>
        public DataTable Get_IMEIE_MAT_IN_SELL() { return BILL_DETAILS; }
        /// <summary>
        /// Returns the same BILL_DETAILS reference as Get_IMEIE_MAT_IN_SELL, not a filtered or
        /// copied table. All three serial getters therefore give the same table, and edits made
        /// through any of them change the bill's own lines.
        /// </summary>
        public DataTable Get_IMEIE_MAT_IN_COMSIGN_SELL() { return BILL_DETAILS; }
        /// <summary>
        /// Also returns BILL_DETAILS itself, like the two methods above.
        /// </summary>
        public DataTable Get_IMEIE_MAT_IN_CONT_SELL() { return BILL_DETAILS; }
        /// <summary>
        /// The cost of the bill's lines (BILS_MAT_COST times BILS_MAT_COUNT), and of one piece.
        /// </summary>
        public decimal Get_BILS_MAT_COST_IN()
        {
            // Sums cost times count over every row of BILL_DETAILS. For rows (cost 2.5, count 4)
            // and (cost 10, count 1) the total is 10 + 10 = 20. An empty table gives 0. A null
            // table, a missing column, or a DBNull cell throws, because Convert.ToDecimal cannot
            // turn DBNull into a number.
            decimal cost = 0;
            foreach (DataRow row in BILL_DETAILS.Rows)
                cost += Convert.ToDecimal(row["BILS_MAT_COST"]) * Convert.ToDecimal(row["BILS_MAT_COUNT"]);
            return cost;
        }
        public decimal Get_BILS_MAT_COST_OUT()
        {
            // Divides the total cost by the total count over all rows, which gives a weighted cost
            // per piece. With the rows above that is 20 / (4 + 1) = 4. A zero count, from no rows
            // or from counts that sum to zero, returns 0 instead of dividing. The rows are walked
            // twice: once here and once inside Get_BILS_MAT_COST_IN.
            decimal count = 0;
            foreach (DataRow row in BILL_DETAILS.Rows)
                count += Convert.ToDecimal(row["BILS_MAT_COUNT"]);
            return count == 0 ? 0 : Get_BILS_MAT_COST_IN() / count;
        }
        public string GetBillTypeLang(int bill_type)
        {
            // Maps only 1 and 2 to fixed English words; any other value comes back as its digits,
            // so 5 gives "5".
            return bill_type == 1 ? "Sales" : bill_type == 2 ? "Purchases" : bill_type.ToString();
        }
        /// <summary>
        /// A bill's money comes in (0, a sale) or is paid out (1, a purchase) by its sale type: purchases are type 1.
        /// </summary>
        public void BIL_FORM_IN_OUT(int sal_typ_id)
        {
            // Only sal_typ_id 1 sets BIL_IN_OUT to 1; every other value, including 0 and
            // negatives, sets it to 0.
            BIL_IN_OUT = sal_typ_id == 1 ? 1 : 0;
        }
        public int ID_MA { get; set; }
        public int ID_CUST { get; set; }
        public int ID_NV { get; set; }
        public int TYPE { get; set; }
        public int PAY_MONEY { get; set; }
        public string NOTES { get; set; }
        public string CUST_NAME { get; set; }
        public DateTime DATE_BILL { get; set; }
        public DateTime DATE_USE { get; set; }
        public string OBJ_SELLER { get; set; }
        public string OBJ_BUYER { get; set; }
        public string CANCEL_INVOICE_NO { get; set; }
        public DateTime? CANCEL_INVOICE_DATE { get; set; }
        /// <summary>
        /// A separate property from the lowercase bil_tax above. C# names are case sensitive, so
        /// the two hold independent values.
        /// </summary>
        public decimal BIL_TAX { get; set; }
        public decimal ENT_MONEY_BEFORE_VAT { get; set; }
        public decimal VAT { get; set; }
        public decimal VAT_MONEY_ENT { get; set; }
        public decimal ENT_FOREIGN_CURRENCY { get; set; }
        public DataTable DT_MOVE { get; set; }
        public DataTable DT_RMOVE { get; set; }
        public int INVOICE_TYPE { get; set; }
        public int INV_CUS_ID { get; set; }
        public string INVBILL_N4 { get; set; }
        public string INV_REF_N4 { get; set; }
        public DateTime? INV_DATE { get; set; }
        public decimal MARKUP { get; set; }
        public string REMARKS { get; set; }
        public int MASTER_ID { get; set; }
        public string PAYMENT_VOUCHER_NO { get; set; }
        public DateTime? PAYMENT_VOUCHER_DATE { get; set; }
        /// <summary>
        /// dtbDetails, dtbMBill, DT_MOVE, DT_RMOVE, DEBITS_TABLE and detaile are each separate
        /// tables. None of them feeds the cost helpers, which read only BILL_DETAILS.
        /// </summary>
        public DataTable dtbDetails { get; set; }
        public DataTable dtbMBill { get; set; }
        public int BIL_CODE { get; set; }
        public DateTime BIL_DATE_REVERSE { get; set; }
        public DateTime BIL_INSERT_DATETIME { get; set; }
        public DateTime BIL_DATE_TIME { get; set; }
        public int BIL_CUSTOMER_ID { get; set; }
        public int BIL_EMPLOYEE_ID { get; set; }
        public int V_CUSOMER { get; set; }
        public decimal BIL_BILL_DUE { get; set; }
        public decimal BIL_BILL_DISCOUNT { get; set; }
        public decimal BIL_BILL_DISCOUNT_P { get; set; }
        public decimal BIL_BILL_PAIED { get; set; }
        public decimal BIL_CASH { get; set; }
        public decimal BIL_BNAK_CARD { get; set; }
        public decimal BIL_DEBIT { get; set; }
        public decimal BIL_OUTSTANDING_BALANCE { get; set; }
        public string BIL_TEXT { get; set; }
        public string BIL_COMISION { get; set; }
        /// <summary>
        /// Get_ID and Set_ID read and write BIL_ID directly.
        /// </summary>
        public int Get_ID() { return BIL_ID; }
        public void Set_ID(int id) { BIL_ID = id; }
        /// <summary>
        /// The tax on a line: its quantity times its price, at the vat percent.
        /// </summary>
        public decimal Get_bill_value_vat(decimal vat, decimal qty, decimal price) { return qty * price * vat / 100; }
        public decimal BIL_TOTAL_BEFORE_DISC_USD { get; set; }
        public decimal BIL_TOTAL_AFTER_DISC_USD { get; set; }
        public decimal DISCOUNT_PERCENTAGE_ON_TOTAL { get; set; }
        public decimal DISCOUNT_AMOUNT_USD { get; set; }
        public decimal FEE_AMOUNT { get; set; }
        public decimal HEALTH_AMOUNT { get; set; }
        public decimal GRAND_TOTAL_USD { get; set; }
        public decimal RATE { get; set; }
        public int DEPARTMENT_ID { get; set; }
        public int? BIL_TABLE_NO { get; set; }
        public int BIL_TABLE_ID { get; set; }
        /// <summary>
        /// CUSTOMER_ID, BIL_CUSTOMER_ID, CUST_ID and BIL_MEM_CUST_ID are four separate members.
        /// Only BIL_MEM_CUST_ID is tied to ACC_ID, so setting one of the others leaves the rest
        /// unchanged.
        /// </summary>
        public int CUSTOMER_ID { get; set; }
        public int? CASHING_ACCOUNT_ID { get; set; }
        public string BIL_EXCHANGE_SOURCE { get; set; }
        public DataTable detaile { get; set; }
        public decimal BIL_DELIVERY { get; set; }
        public decimal BIL_DELIVERY_DISC { get; set; }
        public decimal BIL_DISC { get; set; }
        public decimal BIL_Off_Item { get; set; }
        public decimal BIL_GROSS_Item { get; set; }
        public decimal BIL_NET_COST { get; set; }
        public int BIL_ORDERTYPE { get; set; }
        public string PAY_ID { get; set; }
        public int? TBL_NUMBER { get; set; }
        public int? SERVER_ID { get; set; }
        public string BIL_ID_Text { get; set; }
        public int CurrencyType { get; set; }
        public decimal TotalToPay { get; set; }
        public int? BIL_FIX_NUMBER { get; set; }
        public int? CUST_ID { get; set; }
        public int? DRIVER_ID { get; set; }
        /// <summary>
        /// BIL_NOTES is separate from BIL_NOTE, BIL_DESC and NOTES; each keeps its own text.
        /// </summary>
        public string BIL_NOTES { get; set; }
        public int? BIL_Restuarant_Table_ID { get; set; }
        public int? BIL_Restuarant_Table_Number { get; set; }
    }
}
