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
    }
}
