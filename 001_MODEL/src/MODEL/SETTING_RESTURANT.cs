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
    }
}
