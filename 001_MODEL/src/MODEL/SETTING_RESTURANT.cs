using System.Data;

namespace MODEL
{
    /// <summary>
    /// Plain settings holder with no checks: unset ids read 0, while unset tables, designs and
    /// printer read null.
    /// </summary>
    public class SETTING_RESTURANT
    {
        public int form_id { get; set; }
        public int acc_id_box { get; set; } // نقد
        public int acc_id_discount { get; set; } // المخفض
        public int acc_id_extra { get; set; } // الاضافي
        public int str_id { get; set; }
        public REPORT_DESGIN des_clinet { get; set; } // شكل الفاتورة للعميل
        public REPORT_DESGIN des_kitchen { get; set; }// شكل الفاتورة للمطبخ
        public int price_type { get; set; } // طريقة البيع 
        public int ofr_id { get; set; }
        public int item_size { get; set; }
        /// <summary>
        /// Column layout of these tables is set by whoever fills them.
        /// </summary>
        public DataTable dt_tax { get; set; }
        public DataTable dt_halls { get; set; } // طر نوع البيع
        public DataTable dt_tables { get; set; } // الطاولات
        /// <summary>
        /// Busy-table colours are stored as plain ints, not colour objects.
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
    }
}
