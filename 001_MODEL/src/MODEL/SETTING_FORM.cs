namespace MODEL
{
    /// <summary>
    /// Per-form settings for an invoice or voucher type. Account ids here are 0 when unset, because
    /// none of them are nullable.
    /// </summary>
    public class SETTING_FORM
    {
        public SETTING_FORM()
        {

        }

        public string form_name { get; set; }
        /// <summary>
        /// تتضمن انواع العمليات المختلفة مثل الفواتير المختلفة والاصناف والبرمجيات المساعدة استلام النقدية ودفع النقدية
        /// فهي تمثل جميع اوجه عمليات المحاسبة التي يقدمها البرنامج
        /// </summary>
        public string form_kind { get; set; }
        /// <summary>
        /// يحتوي على هوية الفاتورة التي تستخدم لتمثيل الفاتورة في كل مرحلة توليدها من المجموع الكلي مرورا بالحذف والتجاهل 
        /// وتوليد الفواتير الجديدة ناتجة عن فواتير اخري وتحويل الفواتير الى فواتير حقيقة من فواتير مؤقتة
        /// </summary>
        public int form_id { get; set; }
        /// <summary>
        /// يحتوي على هوية الحساب الخاص بمعرفة الفاتورة وتضمينها في القيود اذا كان هذا الخيار مسموح
        /// في الجدول التفصيلي لهذه العملية
        /// </summary>
        public int acc_id_bill { get; set; }
        /// <summary>
        /// هوية حساب الخصم المعتمد في التحاسب
        /// </summary>
        public int acc_id_discount { get; set; }
        /// <summary>
        /// هوية حساب الاضافة في الفاتورة الناتجة عن برمجيات مساعدة في البرنامج
        /// </summary>
        public int acc_id_extra { get; set; }
        public int acc_id_cost { get; set; }
        public int acc_id_cach { get; set; }
        public int acc_id_client { get; set; }
        public int tax_type { get; set; }
        /// <summary>
        /// Decimal percentage that sits alongside tax_type; which of the two applies depends on
        /// code that reads this object.
        /// </summary>
        public decimal tax_percent { get; set; }
        public int ofr_id { get; set; }
        /// <summary>
        /// هويّة المستودع الذي يساهم في الفاتورة والتخزين
        /// </summary>
        public int str_id { get; set; }
        public int pay_type { get; set; }
        /// <summary>
        /// عملة الفاتورة
        /// </summary>
        public int cur_id { get; set; }
        public int print_policy { get; set; }
        /// <summary>
        /// عدد النسخ المطبؤعة لهذا الشكل من الفواتير
        /// </summary>
        public int print_copy_count { get; set; }
        /// <summary>
        /// معرف هذا الشكل مثل القصاصة والسندات والفواتير والفواتير مع قوائم الاسعار وامر شراء وامر التصنيع
        /// </summary>
        public int print_desgin { get; set; }
        /// <summary>
        /// طباعه رصيد سابق لحساب متعلق بهذه الفواتير
        /// </summary>
        public bool print_balance_prev { get; set; }
        public bool print_balance_now { get; set; }
        /// <summary>
        /// عند عدم الدفع للفاتورة يجب اظهارها في طباعتها تشير الى عدم الدفع
        /// </summary>
        public bool print_payment_zero { get; set; }
        /// <summary>
        /// مهم في ادخال المرفوع باستخدام الباركود او عند طباعة كتالوج
        /// </summary>
        public bool print_tafket { get; set; }
        /// <summary>
        /// افتراضي:2 سطر مرتين في الصف،
        /// 1 لسطر واحد،
        /// 3 للثلاثة اسطر في الصف
        /// </summary>
        public int print_prochore { get; set; }
        /// <summary>
        /// تتضمن هذه المساحة النصية اعدادات القائمة المخصصة في اعدادات الفواتير
        /// </summary>
        public string menu_setting { get; set; }
        /// <summary>
        /// يتضمن هذا الحقل الفروقات التي يخزنها الادخال القياسي في امر كشف الحساب
        /// مثل خيار عناوين الاصناف والمبلغ اضافة الى مجاميع القطع
        /// </summary>
        public string balance_option { get; set; }
        /// <summary>
        /// تحديد هوية سعر المادة افتراضي في الفاتورة مندوب ام سعر افتراضي واجلة ام مجموعة
        /// سعر واحد وهكذا
        /// </summary>
        public int price_type { get; set; }
        /// <summary>
        /// هذا الحقل يحتوي على قيمة لايجاد الاصناف التي رصيدها اقل من قيمة معينة
        /// </summary>
        public int attention_balance { get; set; }
        /// <summary>
        /// يتضمن القيمة التي تعتمد في التنبيه عندما يكون الربح اقل من هذه القيمة
        /// </summary>
        public int attention_cost { get; set; }
        /// <summary>
        /// ان قيمة تعتمد في فاتورة مبيعات تشير الى وجود مادة بينها تصل المادة الى حد اقل من الاصناف مثلا الحد الاقل يساوي 1 والادخال سيكون 0
        /// مما يعني انه تم التنبيه في الفاتورة
        /// </summary>
        public int attention_min { get; set; }
        /// <summary>
        /// تشغاد في ادخال الفاتورة لتوضيح الفواتير التي تحتاج نفس الصنف
        /// </summary>
        public int attention_repeated { get; set; }
        public int attention_store_quntity { get; set; }//ضعيف للغاية لم يعد معتمدا عليه في انشاء الفواتير اولا
        public int merg_repeated { get; set; }//ضعيف للغاية لم يعد معتمدا عليه في انشاء الفواتير اولا
        public int backcolor1 { get; set; }
        public int backcolor2 { get; set; }
        public int debit_type { get; set; }
        public bool charg1_effect { get; set; }//عند وجود تكاليف تؤثر على فاتورة مبيعات او مشتريات او اية فاتورة يمكن للمحاسب اضافتها للتكاليف
        public int acc_id_charg1 { get; set; }//هذا هو الحساب الاول من نوعه المختار لهذه الفاتورة ويتضمن معرفة المستلم كحساب
        /// <summary>
        /// Each side value is paired with the charge account and effect flag above it. The three
        /// charge groups mirror the charge fields in BILL and should be kept aligned.
        /// </summary>
        public int acc_id_charg1_side { get; set; }//يحدد جانب الاضافة في الحساب المعرف اعلاه
        public bool charg2_effect { get; set; }
        public int acc_id_charg2 { get; set; }
        public int acc_id_charg2_side { get; set; }//يحدد جانب الاضافة في الحساب المعرف اعلاه
        public bool charg3_effect { get; set; }
        public int acc_id_charg3 { get; set; }
        public int acc_id_charg3_side { get; set; }//يحدد جانب الاضافة في الحساب المعرف اعلاه
        public int bill_point_pasket_icon { get; set; }//يحدد ظهور ايقونة في كشف الفواتير تشير الى وجود مادة انتهت محليا او مادة بكمية غير كافية
        public int bill_point_pasket_count { get; set; }//يعرض هذا ادناه في الايقونة اذا ارادت منه الادارة
        /// <summary>
        /// Stored per form and copied into the detail rows, so changing its meaning affects
        /// invoices already saved.
        /// </summary>
        public int price_change { get; set; }//اضافة ادناه لاضافة اهمية لتغيير سعر المادة وعدم اهماله في الفاتورة ويستخدم في الجدول التفصيلي ادناه لحفظ المعلومة
        public int ITEM_ACTIVE_ONLY { get; set; }
        public int IS_PRINT { get; set; }
        public int IS_SMS { get; set; }
        public int SHOW_TOTAL_QTY { get; set; }
        public string FORM_SERIAL_FLD_VISIBLE { get; set; }
        public string FORM_SERIAL_FLD_DISPLAY { get; set; }
        public string DOC_TYPE { get; set; }
        public string DOC_TYPE_DISPLAY { get; set; }
        public string REPORT { get; set; }
        public string REPORT_DISPLAY { get; set; }
        public string EXCEL { get; set; }
        public string EXCEL_DISPLAY { get; set; }
        public string TYPE { get; set; }
        public string TYPE_DISPLAY { get; set; }
        public int PRINT_COPY { get; set; }
        public string FORM_NAME_EN { get; set; }
        public string FORM_DESCRIPTION { get; set; }
        public string FORM_CODE { get; set; }
        public int SYN_TYPE { get; set; }
        public string UPLOAD_FILE_EXTENSION { get; set; }
        public int UPLOAD_MAX_SIZE { get; set; }
        public int UPLOAD_NAME { get; set; }
        public int UPLOAD_REQUIRED { get; set; }
        public string FORM_CATEGORIES { get; set; }
        public string FORM_COUNTRY { get; set; }
        public string FORM_LOCATION { get; set; }
        public string FORM_WAREHOUSE { get; set; }
        public string FORM_SPLIT_DATETIME { get; set; }
        public string FORM_HOUR_VALUE { get; set; }
        public string FORM_DATE_VALUE { get; set; }
        public string FORM_DAY_VALUE { get; set; }
        public string FORM_MONTH_VALUE { get; set; }
        public string FORM_YEAR_VALUE { get; set; }
        public string FORM_NUMBER_DIGIT { get; set; }
        public string FORM_POINT_DIGIT { get; set; }
        public string FORM_RATE_DIGIT { get; set; }
        public string FORM_CURRENCY_DIGIT { get; set; }
        public string OPEN_FIELDS { get; set; }
        public int OPEN_FIELDS_DISPLAY { get; set; }
        public string OPEN_FIELDS_DETAIL_DATA { get; set; }
        public string OPEN_FIELDS_DETAIL_NAME { get; set; }
        public int LIST_PREVIOUS_DOCUMENT { get; set; }
        public string LIST_PREVIOUS_DOCUMENT_YEAR { get; set; }
        public string FORM_VISA_COLUMN { get; set; }
        public bool FORM_VISA_SHOW { get; set; }
        public string CURRENCY_ID { get; set; }
        public string ITEM_PRICETYPE { get; set; }
        public string FORM_PURCHASING_TYPE { get; set; }
        public string NET_TOTAL { get; set; }
        public string GROSSTOTAL { get; set; }
        public string TAXSABLE { get; set; }
        public string DISCOUNT { get; set; }
        public string OTHERCOST { get; set; }
        public string GRANDTOTAL { get; set; }
        public string CUR_AMOUNT { get; set; }
        public string NET_COST_COLUMN { get; set; }
        public string NET_COST_SHOW { get; set; }
        public string IS_MJS_UPDATE_OPERATION { get; set; }
        public string FORM_PRINT { get; set; }
        public int FORM_IS_ACTIVE { get; set; }
        public int FORM_IS_USED { get; set; }
        public int ROW_PER_PAGE { get; set; }
        public int STOCK_SOURCE { get; set; }
        public int USER_ID { get; set; }
        public int PREPARATION { get; set; }
        public int PAYMENT_CASH { get; set; }
        public int RECEIPT_CASH { get; set; }
        public string form_caption_icon_path { get; set; }
        public string form_caption_code_color { get; set; }
        public string form_alies { get; set; }
        public string form_caption { get; set; }
        public string form_little_caption { get; set; }
        public string compinent_prefix { get; set; }
        public string form_icon_path { get; set; }
        public string form_main_color { get; set; }
        public string sidebar_top_caption_forecolor { get; set; }
        public string sidebar_top_caption_backcolor { get; set; }
        public string sidebar_backcolor { get; set; }
        public bool fld_1_visible { get; set; }
        public bool fld_2_visible { get; set; }
        public bool fld_3_visible { get; set; }
        public bool fld_4_visible { get; set; }
        public bool fld_5_visible { get; set; }
        public bool fld_6_visible { get; set; }
        public string fld_6_display { get; set; }
        public bool fld_7_visible { get; set; }
        public string fld_7_display { get; set; }
        public bool fld_8_visible { get; set; }
        public string fld_8_display { get; set; }
        public bool fld_9_visible { get; set; }
        public string fld_9_display { get; set; }
        public bool fld_10_visible { get; set; }
        public string fld_10_display { get; set; }
        public bool fld_11_visible { get; set; }
        public string fld_11_display { get; set; }
        public bool fld_12_visible { get; set; }
        public string fld_12_display { get; set; }
        public bool fld_13_visible { get; set; }
        public string fld_13_display { get; set; }
        public bool fld_14_visible { get; set; }
        public string fld_14_display { get; set; }
        public bool fld_15_visible { get; set; }
        public string fld_15_display { get; set; }
        public int fld_display_col_count { get; set; }
        public int fld_display_font_size { get; set; }
        public string fld_design { get; set; }
        public bool group_fld_visible { get; set; }
        public string tab_name { get; set; }
        public string col_product_id { get; set; }
        public string col_product_name { get; set; }
        public string col_item_picture { get; set; }
        public string col_is_favorit { get; set; }
        public string col_group_category_id { get; set; }
        public string col_product_cotegory { get; set; }
        public string col_product_unit { get; set; }
        public string col_product_count { get; set; }
        public string col_product_time { get; set; }
        public string col_product_price { get; set; }
        public int row_fields_count { get; set; }
        public string col_widths { get; set; }
        public string tab_caption { get; set; }
        public string fld_bar_design { get; set; }
        public string invoice_sample_photo { get; set; }
        public string printers_table { get; set; }
        public int bar_width { get; set; }
        public int bar_height { get; set; }
    }
}
