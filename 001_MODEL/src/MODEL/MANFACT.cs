/*
 * Carries one manufacturing record as plain get/set properties: the input and output bill ids,
 * numbers and forms, the charges and their accounts, customer and pattern fields, and many
 * DataTables of details. The class has no methods. Nothing here links an input member to its
 * output partner or fills any table, so each value and table is whatever the caller assigned, and
 * each table is null until set.
 */
using System;
using System.Data;
namespace MODEL
{
    public class MANFACT
    {
        public MANFACT() { }
        public int BIL_ID { get; set; }
        public int PAT_ID { get; set; }
        public int BIL_NUMBER { get; set; }
        public int PAT_NUMBER { get; set; }
        /// <summary>
        /// The _INPUT and _OUTPUT pairs are independent ints; setting BIL_NUMBER_INPUT does not
        /// affect BIL_NUMBER or BIL_NUMBER_OUTPUT.
        /// </summary>
        public int BIL_NUMBER_INPUT { get; set; }
        public int BIL_NUMBER_OUTPUT { get; set; }
        public int BIL_ID_INPUT { get; set; }
        public int BIL_ID_OUTPUT { get; set; }
        public string BIL_NOTE { get; set; }
        public string BIL_NAME { get; set; }
        public decimal CUR_PRICE { get; set; }
        /// <summary>
        /// CNT_ID is nullable here, so an unset value is null, while CUR_ID reads 0 when unset.
        /// </summary>
        public int? CNT_ID { get; set; }
        public int CUR_ID { get; set; }
        public DateTime BIL_DATE { get; set; }
        /// <summary>
        /// FORM_ID_INPUT and FORM_ID_OUTPUT are stored separately, so the two sides can name
        /// different forms.
        /// </summary>
        public int FORM_ID_INPUT { get; set; }
        public int FORM_ID_OUTPUT { get; set; }
        public int price_type { get; set; }
        /// <summary>
        /// Defaults to false when the caller leaves it unset.
        /// </summary>
        public bool with_debit { get; set; }
        /// <summary>
        /// DT_details, DT_out and DT_calc are three separate tables, each null on a new MANFACT.
        /// </summary>
        public DataTable DT_details { get; set; }
        public DataTable DT_out { get; set; }
        public DataTable DT_calc { get; set; }
        public decimal cur_equal { get; set; }
        /// <summary>
        /// Three charge amount/account pairs like the ones in BILL, but without the side members;
        /// nothing here totals them.
        /// </summary>
        public int ACC_ID_CHARG { get; set; }
        public decimal BIL_CHARG { get; set; }
        public decimal BIL_CHARG2 { get; set; }
        public int ACC_ID_CHARG2 { get; set; }
        public decimal BIL_CHARG3 { get; set; }
        public int ACC_ID_CHARG3 { get; set; }
        public int ID_MAN { get; set; }
        public int ID_BILL { get; set; }
        /// <summary>
        /// A long, unlike the int ids around it.
        /// </summary>
        public long MAN_NO { get; set; }
        public int ID_MA { get; set; }
        public int ID_NV { get; set; }
        public int ID_CUST { get; set; }
        public int TYPE { get; set; }
        /// <summary>
        /// A string here, while BILL.PAY_MONEY is an int, so copying between the two needs a
        /// conversion.
        /// </summary>
        public string PAY_MONEY { get; set; }
        public DateTime DATE_MAN { get; set; }
        public DateTime FINAL_PAYMENT_DATE { get; set; }
        public string NOTES { get; set; }
        public string CUST_PASSWORD { get; set; }
        public string CUST_CONTACT { get; set; }
        public string CUST_TAX { get; set; }
        public string BIL_PASSWORD { get; set; }
        public int BIL_PAY_METHOD { get; set; }
        public string CANCEL_INVOICE_NO { get; set; }
        /// <summary>
        /// Nullable, so a record with no cancelled invoice keeps null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? CANCEL_INVOICE_DATE { get; set; }
        public decimal BIL_TAX { get; set; }
        public DataTable DT_ORDER { get; set; }
        public DataTable DT_INSTANC { get; set; }
        public DataTable DT_SERIAL { get; set; }
        public DataTable DT_MATERIAL { get; set; }
        public int SO_ID { get; set; }
        public string Style { get; set; }
        public int CHECK_BILL { get; set; }
        public int INVOICE_TYPE { get; set; }
        public int INVOICE_BREAK_DOWN_BY { get; set; }
        public int PAT_INVOICE_ID { get; set; }
        public int PAT_CUS_ID { get; set; }
        public int PAT_CUSTOMER_CODE { get; set; }
        public string PAT_CUSTOMER_PO { get; set; }
        public string PAT_REF_N4 { get; set; }
        public string PAT_INV_REF_N4 { get; set; }
        public string PAT_INVBILL_N4 { get; set; }
        public string PAT_STYLE_NO { get; set; }
        public string PAT_NOTES { get; set; }
        public string PAT_REMARK { get; set; }
        public string PAT_COLLECTION { get; set; }
        public DateTime PAT_DATE { get; set; }
        /// <summary>
        /// Both ends of the effect range and CONFIRMATION_DATE are nullable, while PAT_DATE is not
        /// and defaults to DateTime.MinValue.
        /// </summary>
        public DateTime? PAT_EFFECT_FROM { get; set; }
        public DateTime? PAT_EFFECT_TO { get; set; }
        public DateTime? CONFIRMATION_DATE { get; set; }
        public int PAT_CONTENT_GROUP { get; set; }
        public int PAT_BT_ID { get; set; }
        public int PAT_NT_ID { get; set; }
        public int PAT_DESIGN_TYPE { get; set; }
        public int PAT_IS_FIXED { get; set; }
        /// <summary>
        /// These three are nullable ints, so "not given" stays null rather than 0.
        /// </summary>
        public int? PAT_ISSUED_NO { get; set; }
        public int? PAT_CURRENCY { get; set; }
        public int? PAT_MARKUP { get; set; }
        public string FACTORY_ARTWORK_NO { get; set; }
        /// <summary>
        /// dtbPAT through dtPatGrpList are twelve separate tables with no link between them; each
        /// stays null until a caller fills it.
        /// </summary>
        public DataTable dtbPAT { get; set; }
        public DataTable dtbPATDEling { get; set; }
        public DataTable dtbDetails { get; set; }
        public DataTable dtbMBill { get; set; }
        public DataTable dtWoNo { get; set; }
        public DataTable dtbPPCS { get; set; }
        public DataTable dtbdhkList { get; set; }
        public DataTable dtbSUB { get; set; }
        public DataTable dtbChecked { get; set; }
        public DataTable dtbFigure { get; set; }
        public DataTable dtPatternGroup { get; set; }
        public DataTable dtPatGrpList { get; set; }
        /// <summary>
        /// The txt_ members are separate from BIL_NUMBER, PAT_NUMBER and the notes above; txt_items
        /// is one more table that starts null.
        /// </summary>
        public int txt_number { get; set; }
        public int txt_pattern { get; set; }
        public DateTime txt_date { get; set; }
        public string txt_note { get; set; }
        public int txt_deg { get; set; }
        public int txt_typ { get; set; }
        public DataTable txt_items { get; set; }
        public int MAN_NAME_FIELD { get; set; }
    }
}
