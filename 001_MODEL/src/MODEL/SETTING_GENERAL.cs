/*
 * Holds the program's general settings as plain properties: backup, date range and lock, company
 * identity, number formats, printing, serial codes, mail, tablet and card options. PHONE, EMAIL
 * and ADDRESS have no storage of their own; they forward to COM_PHONE, com_email and com_address,
 * so the two names of each always read the same value. Apart from those three, every member is
 * independent, so look-alike pairs such as TAX and tax_number, or company_name and COM_NAME, must
 * be kept in step by whoever fills them.
 */
using System;


namespace MODEL
{
    public class SETTING_GENERAL
    {
            /// <summary>
            /// The empty constructor leaves every member at its default: 0, false, null, or
            /// DateTime.MinValue.
            /// </summary>
            public SETTING_GENERAL() 
        {
            }
            //اعدادات النسخ الاحتياطي المنفذ من مركز النسخ الاحتياطي الموجود عند البدأ في الجهاز او خارجة
            public int backup_timer { get; set; }
            /// <summary>
            /// backup_path and backup_auto_path are separate strings; neither falls back on the
            /// other.
            /// </summary>
            public string backup_path { get; set; }
            /// <summary>
            /// تستخدم عند النسخ الاحتياطي يعني تحدد المسار الذي يتم تخزين البيانات الاحتياطية تلقائيا
            /// </summary>
            public string backup_auto_path { get; set; }
            /// <summary>
            /// هذا التاريخ يحدد قيمة اخر النسخ الاحتياطي
            /// </summary>
            public DateTime backup_date { get; set; }
            //اعدادات بدأ الادخال من تاريخ معين للسماح بحذف الادخالات التي تنبع من تاريخ معين ويلغي تاريخها في السنة المالية المعتمدة على جهاز العرض
            public DateTime start_date { get; set; }
            /// <summary>
            /// start_date and end_date are non-nullable and default to DateTime.MinValue. lock_date
            /// is nullable, so null is distinct from any date.
            /// </summary>
            public DateTime end_date { get; set; }
            public DateTime? lock_date { get; set; }
            //صورة تمثل اللوغو في الطباعة
            public byte[] picture { get; set; }
            //معلومات كيان الشركة الاساسية مثل الاسم والرقم الضريبي
            public string company_name { get; set; }
            /// <summary>
            /// tax_number, TAX and com_taxnumber are three separate strings holding no shared
            /// value.
            /// </summary>
            public string tax_number { get; set; }
            //وصف البرنامج وكلمة العرض
            public string name { get; set; }
            public string description { get; set; }
            /// <summary>
            /// يحتوي على اعدادات الطباعة عندما يسمح بمثل هذه الاعدادات امام الادارة
            /// </summary>
            public string dgv_print_option { get; set; }
            public string WIDTH_FORMATE { get; set; }
            public string LENGTH_FORMATE { get; set; }
            public string HIEGHT_FORMATE { get; set; }
            public string AREA_FORMATE { get; set; }
            public string SIZE_FORMATE { get; set; }
            public int ACCOURT_QUNTITY { get; set; }
            public string ACCOURT_QUNTITY_FORMATE { get; set; }
            public int ACCOURT_CURRENCY { get; set; }
            public string ACCOURT_CURRENCY_FORMATE { get; set; }
            /// <summary>
            /// Defaults to false when the setting is not loaded.
            /// </summary>
            public bool ACCOURT_SEPEARTOR { get; set; }
            /// <summary>
            /// توضح طريقة اظهار الصنف كم يعرض
            /// 0=name
            /// 1=number
            /// 2=refrence
            /// </summary>
            public int material_name_type { get; set; }
            public string Date_Formate { get; set; }//تسخدم في ادخال التاريخ في تحويل النص الى تاريخ لحقلي النص المخصصين لذلك في البرمجيات
            public bool after_account_add { get; set; }
            public bool after_account_update { get; set; }
            public bool after_material_add { get; set; }
            public bool after_material_update { get; set; }
            public bool after_debit_add { get; set; }
            public bool after_debit_update { get; set; }
            public bool after_bill_add { get; set; }
            public bool after_bill_update { get; set; }
            public bool after_enter { get; set; }
            public byte[] dgv_print_header { get; set; }
            public string Attachment_Path { get; set; }
            public string Attachment_username { get; set; }
            public string Attachment_password { get; set; }
            /// <summary>
            /// A plain int; nothing in the class compares it with the assembly version.
            /// </summary>
            public int app_ver { get; set; }
            public string backup_error { get; set; }
            public int ribbon_style { get; set; }
            public string db_link { get; set; }
            public string db_link_name { get; set; }
            /// <summary>
            /// The link dates are nullable, so an unset range stays null, unlike start_date and
            /// end_date.
            /// </summary>
            public DateTime? start_date_link { get; set; }
            public DateTime? end_date_link { get; set; }
            public int EndDate_Type { get; set; }
            public int acc_id_box { get; set; }
            public decimal private_price_percent { get; set; }
            public bool equal_active { get; set; }
            public int balance_show_type { get; set; }
            public bool islam_active { get; set; }
            public bool islam_voice { get; set; }
            public int islam_city { get; set; }
            public int islam_method { get; set; }
            public int islam_method_aser { get; set; }
            public bool File_Lock { get; set; }
            public int ACCOURT_EQUAL { get; set; }
            //اعدادات مساعدة وغرضها السماح للبرنامج بما ان هدف التطبيق دراسة فقط ان يرسل نسخة احتياطية عبر الايميل لتاتي الى الادارة لمتابعة عمل المحاسب وعمل البرنامج
            public int backup_email_timer { get; set; }
            public string backup_email_address { get; set; }
            public DateTime backup_email_date { get; set; }
            /// <summary>
            /// dot_amount, dot_currency and dot_quantity are ints, separate from DECIMAL_PLACES
            /// near the end of the class.
            /// </summary>
            public int dot_amount { get; set; }
            public int dot_currency { get; set; }
            public int dot_quantity { get; set; }
            public bool main_currency { get; set; }
            public string cur_symbol { get; set; }
            public string quantity_symbol { get; set; }
            /// <summary>
            /// A plain string with no default, so it is null until loaded.
            /// </summary>
            public string sql_user { get; set; }
            /// <summary>
            /// How times are shown; DAL_GENERAL.Enumerator_Setting.TIME_H24 means 24-hour.
            /// </summary>
            public int time_format { get; set; }
        /// <summary>
        /// COM_NAME is separate from company_name and COM_NAME_EN.
        /// </summary>
        public string COM_NAME { get; set; }
        /// <summary>
        /// Forwards to COM_PHONE both ways. Setting PHONE = "123" makes COM_PHONE read "123", and
        /// the reverse also holds. com_phone1 and com_phone2 are not involved.
        /// </summary>
        public string PHONE { get { return COM_PHONE; } set { COM_PHONE = value; } }
        public string TAX { get; set; }
        public string COMERCIALNO { get; set; }
        public string OWNER { get; set; }
        /// <summary>
        /// Forwards to com_email, so EMAIL and com_email always read the same string.
        /// </summary>
        public string EMAIL { get { return com_email; } set { com_email = value; } }
        public string SITE { get; set; }
        public string FAX { get; set; }
        /// <summary>
        /// Forwards to com_address; writing ADDRESS changes com_address, and writing com_address
        /// changes ADDRESS.
        /// </summary>
        public string ADDRESS { get { return com_address; } set { com_address = value; } }
        public int EMP_ID { get; set; }
        /// <summary>
        /// DATE and DATE_BACKUP are separate from backup_date and read DateTime.MinValue when
        /// unset.
        /// </summary>
        public DateTime DATE { get; set; }
        public string COM_CURRENCY_SYMBOL { get; set; }
        public int ACTIVE_MONTHS { get; set; }
        public int PAYMENT_DATE_REPORTS { get; set; }
        public int RECEIVER_DATE_REPORTS { get; set; }
        public int MAINTAIN_AMOUNT_REPORTS { get; set; }
        public int MAINTAIN_UNIT_REPORTS { get; set; }
        public int Document { get; set; }
        public int PREPARATION { get; set; }
        public string PURCHASING_TYPE { get; set; }
        public int BILL_REPORT { get; set; }
        public int PAYMENT_CASH { get; set; }
        public int RECIEPT_CASH { get; set; }
        public int ROW_PER_PAGE { get; set; }
        public int PRINT { get; set; }
        public int SMS { get; set; }
        public int STOCK_SOURCE { get; set; }
        public int DAY_MEAN { get; set; }
        public int IS_PAYMENT_INVOICE { get; set; }
        public int ACTIVE_ITEM_ONLY { get; set; }
        public int ACTIVE_CUSTOMER_ONLY { get; set; }
        public int DISMISSAL_PAYMENT { get; set; }
        /// <summary>
        /// PRINT_COPY is independent of gr_print_copy_count; the two can differ.
        /// </summary>
        public int PRINT_COPY { get; set; }
        public int IS_SERIAL { get; set; }
        public int PRODUCTION_PRINT_REPORT_INVOICE { get; set; }
        public int PRODUCTION_PRINT_REPORT_SHORTAGE { get; set; }
        public int PRODUCTION_PRINT_REPORT_STOCK_TRANSFER { get; set; }
        public int PRODUCTION_SHOW_TOTAL_QTY { get; set; }
        public int COM_ID { get; set; }
        public string COM_NAME_EN { get; set; }
        public string COM_PHONE { get; set; }
        public int COM_LOGO { get; set; }
        /// <summary>
        /// CURRENCY_ID and gr_default_currency_id are separate ints.
        /// </summary>
        public int CURRENCY_ID { get; set; }
        public DateTime DATE_BACKUP { get; set; }
        /// <summary>
        /// LOGO_IMAGE_ARR, com_printed_img, gr_print_logo, picture and dgv_print_header are five
        /// separate byte arrays, each null until assigned.
        /// </summary>
        public byte[] LOGO_IMAGE_ARR { get; set; }
        public int AUTHENTICODE { get; set; }
        public int ITEM_NAME { get; set; }
        public int EXPORTS_INCLUDE_FORMS { get; set; }
        public int EXPORTS_LOCATION_ID { get; set; }
        public int BACKUP_WAY { get; set; }
        public string com_taxnumber { get; set; }
        public string com_email { get; set; }
        public string com_address { get; set; }
        /// <summary>
        /// com_phone1 and com_phone2 are stored apart from COM_PHONE, so PHONE does not reach them.
        /// </summary>
        public string com_phone1 { get; set; }
        public string com_phone2 { get; set; }
        public string com_corporate_registration { get; set; }
        public string com_corporate_registration_article { get; set; }
        public string com_printed_img_url { get; set; }
        public byte[] com_printed_img { get; set; }
        public string com_country { get; set; }
        public string com_city { get; set; }
        public string com_area { get; set; }
        public int gr_printer_size { get; set; }
        public string gr_sales_tax_type { get; set; }
        public int gr_running_jobs_mode { get; set; }
        public int gr_profit_margin_calculation_mode { get; set; }
        public string gr_cost_compression_mode { get; set; }
        public int gr_pass_mode { get; set; }
        public int gr_default_sales_type { get; set; }
        public int gr_default_item_remarks { get; set; }
        public int gr_small_printer_size { get; set; }
        public int gr_installment_sale { get; set; }
        public string gr_print_crn { get; set; }
        /// <summary>
        /// Typed double, unlike the decimal tax percents in SETTING_FORM and BILL, so mixing it
        /// with decimal amounts needs an explicit conversion.
        /// </summary>
        public double gr_vat_rates { get; set; }
        public int gr_default_type_paid_installmnt { get; set; }
        public int gr_print_date_mode { get; set; }
        public int gr_print_time_mode { get; set; }
        public byte[] gr_print_logo { get; set; }
        public int gr_print_slip_num { get; set; }
        public int gr_load_logo { get; set; }
        public string gr_print_terms { get; set; }
        public int gr_default_attention { get; set; }
        public int gr_print_tax_when_save { get; set; }
        public string gr_billfoot1 { get; set; }
        public string gr_billfoot2 { get; set; }
        public int gr_location_id { get; set; }
        public bool gr_has_opened_items { get; set; }
        /// <summary>
        /// The min and max lengths are independent ints; nothing here checks that the min is not
        /// above the max.
        /// </summary>
        public int gr_serial_code_min_length { get; set; }
        public int gr_serial_code_max_length { get; set; }
        public int gr_serial_code_requirment { get; set; }
        public bool gr_serial_code_part_add_new { get; set; }
        public string gr_serial_code_part_some_text { get; set; }
        /// <summary>
        /// gr_serial_code_part_from_right, gr_serial_code_part_from_left and
        /// gr_serial_code_part_fix_length are plain ints that read 0 when unset.
        /// </summary>
        public int gr_serial_code_part_from_right { get; set; }
        public int gr_serial_code_part_from_left { get; set; }
        public int gr_serial_code_part_fix_length { get; set; }
        public int gr_print_copy_count { get; set; }
        public bool gr_print_save_weight { get; set; }
        public bool gr_print_save_weight_plus { get; set; }
        public int gr_print_plus_minus { get; set; }
        public bool gr_print_on_rows { get; set; }
        /// <summary>
        /// gr_tablet_mode defaults to false; the tablet row count, port and baud are stored whether
        /// or not the mode is on.
        /// </summary>
        public bool gr_tablet_mode { get; set; }
        public int gr_tablet_row_count { get; set; }
        public string gr_tablet_printer_port { get; set; }
        public int gr_tablet_printer_baud { get; set; }
        public string gr_cloud_url { get; set; }
        public string gr_logo_url { get; set; }
        /// <summary>
        /// The smptp_ group is independent strings and ints. smptp_enable defaults to false, and
        /// nothing here reads the other values based on it.
        /// </summary>
        public string smptp_host { get; set; }
        public int smptp_port { get; set; }
        public string smptp_username { get; set; }
        public string smptp_password { get; set; }
        public string smptp_from_account { get; set; }
        public string smptp_from_name { get; set; }
        public bool smptp_enable { get; set; }
        public int gr_max_validity_hours { get; set; }
        public bool gr_show_qty { get; set; }
        public bool gr_show_discount { get; set; }
        public bool gr_change_itemPrice { get; set; }
        public int gr_BR_COM { get; set; }
        public int gr_BR_PER { get; set; }
        public int gr_BR_USERS { get; set; }
        public int gr_AP_COM { get; set; }
        public int gr_AP_PER { get; set; }
        public int gr_AP_USERS { get; set; }
        public int gr_reservation_numbers { get; set; }
        public int gr_reservation_comport { get; set; }
        public int gr_reservation_baud { get; set; }
        public int gr_Card_Maestro_Store_ID { get; set; }
        public int gr_Card_Visa_Store_ID { get; set; }
        public int gr_merge_waitinglist { get; set; }
        /// <summary>
        /// gr_spc_first_num is a bool while gr_spc_second_num is an int.
        /// </summary>
        public bool gr_spc_first_num { get; set; }
        public int gr_spc_second_num { get; set; }
        public int gr_payment_bank_account_id { get; set; }
        /// <summary>
        /// The Master and Visa card bank accounts are separate ints, apart from
        /// gr_payment_bank_account_id.
        /// </summary>
        public int gr_card_bank_account_id_Master { get; set; }
        public int gr_card_bank_account_id_Visa { get; set; }
        public int gr_InvCompCode { get; set; }
        public int gr_Invoice_Previewef { get; set; }
        public int gr_Account_Type { get; set; }
        public int gr_Posting_Mode3 { get; set; }
        public int gr_Multi_Warrantee { get; set; }
        public int gr_Railway { get; set; }
        public int gr_Railway_Company_ID { get; set; }
        public int gr_default_payment_type { get; set; }
        public int gr_default_currency_id { get; set; }
        public int gr_owner_name_aslogo { get; set; }
        public int gr_edit_inv_after_close { get; set; }
        public int gr_edit_inv_after_close_after_cloud { get; set; }
        public int gr_user_id { get; set; }
        public string gr_user_code { get; set; }
        public int gr_publishing_software_type { get; set; }
        public int gr_max_points_count { get; set; }
        /// <summary>
        /// Defaults to false until the settings are loaded.
        /// </summary>
        public bool gr_update_fiscal_year { get; set; }
        public string gr_root_update { get; set; }
        public int gr_update_seconds_interval { get; set; }
        public bool gr_verify_cash_drawer { get; set; }
        public int gr_restricted_user_can_recieve_after_five { get; set; }
        public int gr_restricted_user_allow_edit_amount_after_five { get; set; }
        public int gr_installed_app_code { get; set; }
        public int gr_a9sam { get; set; }
        public int index_to_modify { get; set; }
        /// <summary>
        /// A single int apart from dot_amount, dot_currency and dot_quantity; nothing here ties
        /// them together.
        /// </summary>
        public int DECIMAL_PLACES { get; set; }
        public int _Def_Sales_Price { get; set; }
        /// <summary>
        /// db_name is separate from db_link and db_link_name.
        /// </summary>
        public string db_name { get; set; }
        public int CURRENT_ID { get; set; }
    }
}
