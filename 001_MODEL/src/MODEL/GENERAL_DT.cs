/*
 * Passes loose values between layers as plain properties: string slots named for tables and fields
 * with their values, numbered slots (str1-3, int1-4, dec1-3), and assorted sale, tax, colour and
 * currency fields. No member is checked or tied to another. Each caller chooses which slots it
 * fills, and the code that reads them must use the same choice.
 */
namespace MODEL
{
    public class GENERAL_DT
    {
        public GENERAL_DT() { }
        //لقد تم اعتماد عناصر برمجية عامة حتى يسهل تصنيع كلاسات امر استعلام للجداول او اي طلبات عامة بشكل عام جدا
        //يجب التنبه عند استخدام هذه العناصر لانها ليست خاصة لكيان معين
        public string TABLE_NAME { get; set; }
        /// <summary>
        /// FIELD_ID_VALUE is an int while FIELD_NAME_VALUE and FIELD_NUMBER_VALUE are strings, so a
        /// number field's value travels as text.
        /// </summary>
        public string FIELD_ID_NAME { get; set; }
        public string FIELD_NAME_NAME { get; set; }
        public int FIELD_ID_VALUE { get; set; }
        public string FIELD_NAME_VALUE { get; set; }
        public string FIELD_NUMBER_NAME { get; set; }
        public string FIELD_NUMBER_VALUE { get; set; }
        /// <summary>
        /// Nullable, so "no sales person" is null, while acc_id, grp_id and mat_id read 0 when
        /// unset.
        /// </summary>
        public int? SAL_ID { get; set; }
        public string sal_phone { get; set; }
        public string sal_mobile { get; set; }
        public string sal_address { get; set; }
        public string KIT_PRINTER { get; set; }
        public decimal tax_amount { get; set; }
        public decimal tax_percent { get; set; }
        public int acc_id { get; set; }
        public int grp_id { get; set; }
        public int mat_id { get; set; }
        public int kit_id { get; set; }
        public int color1 { get; set; }
        public int color2 { get; set; }
        public int cat_image { get; set; }
        public string cur_part { get; set; }
        /// <summary>
        /// A decimal with no rounding applied here; cur_part, cur_part_en and cur_name_en are
        /// separate text values.
        /// </summary>
        public decimal cur_price { get; set; }
        public string cur_part_en { get; set; }
        public string cur_name_en { get; set; }
        public int ID { get; set; }
        public string NAME { get; set; }
        public int YEAR { get; set; }
        /// <summary>
        /// TABLE_NAME, _TABLE_NAME and table_name are three separate properties; the underscore and
        /// the case make them distinct in C#.
        /// </summary>
        public string _TABLE_NAME { get; set; }
        public string _COMPIRISION { get; set; }
        public string _COMPIRISION_NAME { get; set; }
        public int _TYPE { get; set; }
        public decimal SALES_PER { get; set; }
        public decimal ORDER_PER { get; set; }
        public decimal RECEIPT_PER { get; set; }
        public string STORES { get; set; }
        public string FORMUL { get; set; }
        public int VAL_TYPE { get; set; }
        public int MULTI_TAX { get; set; }
        public int PARENT_ID { get; set; }
        public int SUB_MATERIAL { get; set; }
        public int MAIN_MAT_NO { get; set; }
        public int SERIAL_NUM { get; set; }
        public int USE_STATE { get; set; }
        /// <summary>
        /// CURR_BUY, CURR_SELL and CURR_OTHER are independent decimals; nothing here relates them
        /// to cur_price.
        /// </summary>
        public decimal CURR_BUY { get; set; }
        public decimal CURR_SELL { get; set; }
        public decimal CURR_OTHER { get; set; }
        public string CURR_AB { get; set; }
        /// <summary>
        /// Nullable, so a missing point record number stays null rather than 0.
        /// </summary>
        public int? POINT_REC_NO { get; set; }
        public string table_name { get; set; }
        public string succ { get; set; }
        public string str1 { get; set; }
        public string str2 { get; set; }
        public string str3 { get; set; }
        /// <summary>
        /// The numbered int slots default to 0. int_null is the only nullable int slot, and it is
        /// the one to use when a caller must send "no value".
        /// </summary>
        public int int1 { get; set; }
        public int int2 { get; set; }
        public int int3 { get; set; }
        public int int4 { get; set; }
        public int? int_null { get; set; }
        public int old_int { get; set; }
        public int Valu_int { get; set; }
        public decimal dec1 { get; set; }
        public decimal dec2 { get; set; }
        public decimal dec3 { get; set; }
        public string Nam_ar { get; set; }
        public string Nam_en { get; set; }
        public string Nam_name { get; set; }
        public bool chack_boll { get; set; }
        /// <summary>
        /// Typed int, not DateTime, so any date it carries is in numeric form.
        /// </summary>
        public int Date1 { get; set; }
    }
}
