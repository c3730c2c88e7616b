/*
 * Carries the restaurant sales settings as plain auto-properties: account and employee ids, option
 * flags held as ints or bools, digit counts and precisions, company details for printing, and
 * several DataTables for taxes, halls, tables, item selling, expenses, payments and accounts. No
 * property validates, derives or links any value. Each is read back exactly as a caller set it, so
 * whatever loads the settings must fill every property the screens read. The one method,
 * getOrderType, returns its argument unchanged.
 */
using System.Data;

namespace MODEL
{
    /// <summary>
    /// Until set, every int property is 0, every bool false, and every string, DataTable,
    /// REPORT_DESGIN and byte array null, so readers must tell an unset value from a stored 0 or
    /// empty one themselves.
    /// </summary>
    public class SETTING_RESTURANT
    {
        public int form_id { get; set; }
        /// <summary>
        /// acc_id_box and BOX_ACC, like acc_id_discount and DISCOUNT_ACC, are separate properties;
        /// setting one leaves the other unchanged, so code reading either depends on the loader
        /// filling that one.
        /// </summary>
        public int acc_id_box { get; set; } // نقد
        public int acc_id_discount { get; set; } // المخفض
        public int acc_id_extra { get; set; } // الاضافي
        public int str_id { get; set; }
        public REPORT_DESGIN des_clinet { get; set; } // شكل الفاتورة للعميل
        public REPORT_DESGIN des_kitchen { get; set; }// شكل الفاتورة للمطبخ
        /// <summary>
        /// price_type and PRICETYPE_ID are likewise independent; nothing here copies one into the
        /// other.
        /// </summary>
        public int price_type { get; set; } // طريقة البيع 
        public int ofr_id { get; set; }
        public int item_size { get; set; }
        /// <summary>
        /// Null until assigned; check it before reading Rows or Columns, since the class never
        /// creates any of its tables.
        /// </summary>
        public DataTable dt_tax { get; set; }
        public DataTable dt_halls { get; set; } // طر نوع البيع
        public DataTable dt_tables { get; set; } // الطاولات
        /// <summary>
        /// Both busy colours are plain ints; this class applies no conversion or range check, so
        /// the value must already be in whatever form the drawing code expects.
        /// </summary>
        public int backcolor_busy { get; set; }
        public int forecolor_busy { get; set; }
        public int table_icon { get; set; }
        public bool det_discount { get; set; } // التفاصيل
        public bool det_extra { get; set; } // التفاصيل
        public bool det_net { get; set; } // التفاصيل
        public bool det_price { get; set; } // التفاصيل
        public bool det_note { get; set; } // التفاصيل
        public string printer { get; set; }
        public string IS_MJS_UPDATE_OPERATION { get; set; }
        public int EMP_ID { get; set; }
        public int PRICETYPE_ID { get; set; }
        public int TABLE_ID { get; set; }
        public int DELEGATE_ID { get; set; }
        public int COK_EMP_ID { get; set; }
        public int PNT_EMP_ID { get; set; }
        public int HEA_EMP_ID { get; set; }
        public int POS_EMP_ID { get; set; }
        /// <summary>
        /// The IS_ flags are ints, not bools, so any value can be stored; callers decide which
        /// values count as on.
        /// </summary>
        public int IS_RSV { get; set; }
        public int IS_BILL_PRINT { get; set; }
        public int IS_KITCHEN_PRINT { get; set; }
        public int IS_MIX_BILL { get; set; }
        public int IS_UPDATE_PRINT { get; set; }
        public int CASH_ACC { get; set; }
        public int TABLE_ACC { get; set; }
        public int BOX_ACC { get; set; }
        public int DISCOUNT_ACC { get; set; }
        public int DQ_COST_CENTER_ID { get; set; }
        public int IS_CASH { get; set; }
        public int IS_CREDIT { get; set; }
        public int CREDIT_ACC { get; set; }
        public int CREDIT_PNT_EMP_ID { get; set; }
        public int CREDIT_HEA_EMP_ID { get; set; }
        public int CREDIT_POS_EMP_ID { get; set; }
        public int IS_CAPTAIN_ORDER { get; set; }
        public int USED_MACHINE { get; set; }
        public int SPECIAL_PRICE { get; set; }
        public int DATE_ID { get; set; }
        public int gr_reservation_numbers { get; set; }
        public int gr_reservation_comport { get; set; }
        public int gr_reservation_baud { get; set; }
        public int gr_Card_Maestro_Store_ID { get; set; }
        public int gr_Card_Visa_Store_ID { get; set; }
        public bool gr_spc_first_num { get; set; }
        public int gr_spc_second_num { get; set; }
        public int gr_serial_code_min_length { get; set; }
        public int gr_serial_code_max_length { get; set; }
        public int gr_serial_code_requirment { get; set; }
        public bool gr_serial_code_part_add_new { get; set; }
        public int gr_serial_code_part_fix_length { get; set; }
        public int gr_serial_code_part_from_left { get; set; }
        public int gr_serial_code_part_from_right { get; set; }
        public string gr_serial_code_part_some_text { get; set; }
        public int gr_Railway { get; set; }
        public int gr_Railway_Company_ID { get; set; }
        public int gr_installed_app_code { get; set; }
        public int gr_a9sam { get; set; }
        /// <summary>
        /// Each DIGITS count and its matching PRECISION decimal are stored apart and never checked
        /// against each other; changing QTY_DIGITS alone leaves QTY_PRECISION as it was.
        /// </summary>
        public int QTY_DIGITS { get; set; }
        public int PRICE_DIGITS { get; set; }
        public int AMOUNT_DIGITS { get; set; }
        public int RATE_DIGITS { get; set; }
        public decimal QTY_PRECISION { get; set; }
        public decimal PRICE_PRECISION { get; set; }
        public decimal AMOUNT_PERCISION { get; set; }
        public decimal RATE_PERCISION { get; set; }
        /// <summary>
        /// VAT is an int while SETTING_VAT is a decimal; they are unrelated properties, so a rate
        /// with a fraction fits only in SETTING_VAT.
        /// </summary>
        public int VAT { get; set; }
        public decimal SETTING_VAT { get; set; }
        public int SETTING_OPENNING_AC_ID { get; set; }
        public int SETTING_CAST_CENTER_AC_TYPE { get; set; }
        public int SETTING_CLOSING_AC_ID { get; set; }
        public int SETTING_PR_AC_ID { get; set; }
        public int SETTING_SALES_AC { get; set; }
        public int SETTING_PURCH_RETURN_AC { get; set; }
        public int SETTING_SALES_RETURN_AC { get; set; }
        public int SETTING_PURCH_AC { get; set; }
        public int SETTING_INDISCOUNT_AC { get; set; }
        public int SETTING_OUT_DISC { get; set; }
        public int SETTING_MAIN_CURRENCY_ID { get; set; }
        public int SETTING_ALL_CURRENCY_ID { get; set; }
        public int SETTING_TYPE_ID_OUT { get; set; }
        public int SETTING_TYPE_ID_IN { get; set; }
        public int SalesCash_AccountId { get; set; }
        public int SalesBankCard_AccountId { get; set; }
        public int SalesDebit_CurrencyId { get; set; }
        public int V_CUSTOMER_CASH { get; set; }
        public int CURRENCY_ID { get; set; }
        public int CURRENCY_ID_BAK { get; set; }
        public int DEPARTMENT_ID { get; set; }
        public int HEALTH_DEPARTMENT_ID { get; set; }
        public int HEALTH_ACCOUNT_ID { get; set; }
        public int DEFAULT_CUSTOMER_ID { get; set; }
        public int DEFAULT_WAREHOUSE_ID { get; set; }
        public int DEFAULT_HUMMER_ID { get; set; }
        public int Default_Account_ID { get; set; }
        public int Extra_Account_ID { get; set; }
        public int Extra_Account_QTY { get; set; }
        public int Fees_Account_ID { get; set; }
        /// <summary>
        /// Rows of ITEM_ACC_ID, PERCENTAGE_OF_TOTAL and DEPARTMENT_ID.
        /// </summary>
        public DataTable ITEM_SELLING { get; set; }
        /// <summary>
        /// Logo image bytes; null when no logo was loaded, so printing code has to handle a missing
        /// image.
        /// </summary>
        public byte[] Img_Logo { get; set; }
        public string Company_Name { get; set; }
        public string Company_Address { get; set; }
        public string Company_Phone { get; set; }
        public string Company_Favebook { get; set; }
        public string Company_Logo_Edit { get; set; }
        public int Setting_To_Payment1 { get; set; }
        public int Setting_To_Payment2 { get; set; }
        public int Setting_To_Payment3 { get; set; }
        public int setting_resturant_log_age { get; set; }
        public int setting_to_sale { get; set; }
        public int setting_to_offer { get; set; }
        public int setting_to_offer_flag { get; set; }
        public int Setting_Sort_Item_Flag { get; set; }
        public int setting_to_inventory { get; set; }
        public int setting_to_delivery { get; set; }
        public int setting_to_innotes { get; set; }
        public int setting_to_TblNumber { get; set; }
        /// <summary>
        /// The five expense amounts are doubles, unlike the decimal precision and VAT values, so
        /// mixing them in arithmetic needs an explicit conversion.
        /// </summary>
        public double Expense1 { get; set; }
        public double Expense2 { get; set; }
        public double Expense3 { get; set; }
        public double Expense4 { get; set; }
        public double Expense5 { get; set; }
        public string Setting_Printer_Name { get; set; }
        /// <summary>
        /// Like the other tables here, these three stay null unless a caller assigns them, and
        /// their columns are whatever the assigning code chose.
        /// </summary>
        public DataTable Expenses_Table { get; set; }
        public DataTable Payments_Table { get; set; }
        public DataTable Accounts_Table { get; set; }
        /// <summary>
        /// The order type a stored setting names; bills carry it as it is stored.
        /// </summary>
        public static int getOrderType(int order_type) { return order_type; }
    }
}
