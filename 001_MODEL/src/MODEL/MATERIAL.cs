/*
 * Holds one material or item as plain properties: names, units, many price slots, discounts, the
 * accounts it posts to, stock and tax settings, and audit fields. The class has no methods, so no
 * price, tax or total is derived. Every member, including the with-VAT prices, is exactly what a
 * caller assigned. DT_CHILD is the one member created up front, and DISABLE_EDIT_FOR_LICENCE is
 * the one starting at 1; all other members begin at 0, null or DateTime.MinValue.
 */
using System;
using System.Data;
namespace MODEL
{
    public class MATERIAL
    {
        /// <summary>
        /// A public field, not a property, that starts as an empty DataTable, so it is never null
        /// on a new MATERIAL. Child_Count is a separate int and is not computed from its rows.
        /// </summary>
        public DataTable DT_CHILD = new DataTable();
        public MATERIAL() { }
        /// <summary>
        /// mat_id and MAT_ID_PK are separate properties; filling one leaves the other at 0.
        /// </summary>
        public int mat_id { get; set; }
        public string mat_number { get; set; }
        public string mat_name { get; set; }
        public string mat_full_name { get; set; }
        public string mat_english { get; set; }
        public string mat_print { get; set; }
        public int cur_id { get; set; }
        /// <summary>
        /// The four base prices are nullable, so a price that was not given is null rather than 0.
        /// Code that reads them must handle null before doing arithmetic.
        /// </summary>
        public decimal? mat_price1 { get; set; }
        public decimal? mat_price2 { get; set; }
        public decimal? mat_price3 { get; set; }
        public decimal? mat_price4 { get; set; }
        /// <summary>
        /// The second unit has its own four nullable prices; nothing here derives them from the
        /// first unit's prices or from mat_unit2_num.
        /// </summary>
        public decimal? mat_unit2_price1 { get; set; }
        public decimal? mat_unit2_price2 { get; set; }
        public decimal? mat_unit2_price3 { get; set; }
        public decimal? mat_unit2_price4 { get; set; }
        public string mat_unit { get; set; }
        public string mat_code { get; set; }
        public string mat_unit2 { get; set; }
        /// <summary>
        /// A plain decimal, so an unset value reads as 0 rather than null.
        /// </summary>
        public decimal mat_unit2_num { get; set; }
        public string mat_unit2_code { get; set; }
        public int mat_unit_default { get; set; }
        /// <summary>
        /// mat_min and mat_time are nullable ints and read null when unset.
        /// </summary>
        public int? mat_min { get; set; }
        public int? mat_time { get; set; }
        public int mat_serial_option { get; set; }
        public int mat_time_option { get; set; }
        public int mat_security { get; set; }
        public string mat_note { get; set; }
        public int mat_kind { get; set; }
        public int parent_id { get; set; }
        /// <summary>
        /// mat_type is a string and MAT_TYPE below is an int. C# case sensitivity makes them two
        /// independent members.
        /// </summary>
        public string mat_type { get; set; }
        //-------------------------------
        public decimal? mat_discount1 { get; set; }
        public decimal? mat_extra1 { get; set; }
        public string mat_bouns1 { get; set; }
        //--------------------------------
        public decimal? mat_discount2 { get; set; }
        public decimal? mat_extra2 { get; set; }
        public string mat_bouns2 { get; set; }
        //---------------------------------
        public decimal? mat_discount3 { get; set; }
        public decimal? mat_extra3 { get; set; }
        public string mat_bouns3 { get; set; }
        public string parent_name { get; set; }
        //---------------------------------
        //---------------------------------
        public int acc_id_cost { get; set; }
        public int acc_id_sell { get; set; }
        public int acc_id_undo_sell { get; set; }
        public int acc_id_goods { get; set; }
        /// <summary>
        /// cost_price, MAT_COST, MAT_COST_PRICE and MAT_PRICE_COST are four separate decimals, none
        /// derived from another.
        /// </summary>
        public decimal cost_price { get; set; }
        public int cost_cur { get; set; }
        public int cost_type { get; set; }
        public string sales_man { get; set; }
        /// <summary>
        /// Nullable, so "no tax" as null stays distinct from a zero rate.
        /// </summary>
        public decimal? mat_tax { get; set; }
        public int MAT_ID_PK { get; set; }
        public int Child_Count { get; set; }
        /// <summary>
        /// MAT_NAME_1, MAT_NAME_2, mat_name, mat_full_name and mat_english are all separate texts.
        /// </summary>
        public string MAT_NAME_2 { get; set; }
        public string MAT_BARCODE { get; set; }
        public int? MAT_CONVERTION { get; set; }
        public string MAT_CONSUM_PACK { get; set; }
        public string MAT_PURCH_PACK { get; set; }
        public string MAT_BATCH_NO { get; set; }
        public string MAT_AGENT { get; set; }
        public string MAT_PRINCIPAL { get; set; }
        public int MAT_TYPE { get; set; }
        /// <summary>
        /// MAT_PRENT_ID is separate from parent_id; the two can hold different values.
        /// </summary>
        public int MAT_PRENT_ID { get; set; }
        public decimal MAT_PRICE_BUY { get; set; }
        public decimal MAT_PRICE_BUY_LOCAL { get; set; }
        public string MAT_DETAILS_REASON { get; set; }
        public int TYPE_MAT_REASON_CHANGE { get; set; }
        /// <summary>
        /// Not nullable, so it defaults to DateTime.MinValue, unlike MAT_EXPIRE just below, which
        /// can hold null.
        /// </summary>
        public DateTime MAT_COST_PRICE_DATE { get; set; }
        public string MAT_NOTES { get; set; }
        public DateTime? MAT_EXPIRE { get; set; }
        public int? MAT_CURRENCY { get; set; }
        public int MAT_PRICE_CUR { get; set; }
        public int NCL_ID_FK { get; set; }
        /// <summary>
        /// ATC_ID_PK and AGN_ID_PK are nullable, while NCL_ID_FK, KIND_ID_PK and SIZ_ID_PK read 0
        /// when unset.
        /// </summary>
        public int? ATC_ID_PK { get; set; }
        public int? AGN_ID_PK { get; set; }
        public int KIND_ID_PK { get; set; }
        public int MAT_SALE_TAX_ID_PK { get; set; }
        public int MAT_TAX_TYPE { get; set; }
        public int SIZ_ID_PK { get; set; }
        public int MAT_SIZE { get; set; }
        public decimal MAT_MOIST_CONTEN { get; set; }
        public decimal MAT_THERAPEUTIC_LIFE { get; set; }
        public decimal TISSUE_LIFE { get; set; }
        public decimal MAT_WARNING { get; set; }
        public decimal MAT_QTY_MIN { get; set; }
        public int USELL { get; set; }
        public string MAT_ACTIVE { get; set; }
        public int RESERV { get; set; }
        public int BYING { get; set; }
        public int SECTION_MATERIAL { get; set; }
        public int LOST_MATERIAL { get; set; }
        public int RECYCLE_MATERIAL { get; set; }
        public int MAT_STORE_ORDER { get; set; }
        /// <summary>
        /// Both audit employee ids are typed decimal.
        /// </summary>
        public decimal MAT_EMP_ID_INSERT { get; set; }
        public decimal MAT_EMP_ID_EDIT { get; set; }
        public decimal MAT_POINTS_BEFORE { get; set; }
        public decimal MAT_POINTS_AFTER { get; set; }
        /// <summary>
        /// Each of the five price levels has its own DEF and PERCENT values. Nothing in the class
        /// computes a price from them, so they change only when assigned.
        /// </summary>
        public decimal MAT_PRICE1_DEF { get; set; }
        public decimal MAT_PRICE1_PERCENT { get; set; }
        public decimal MAT_PRICE2_DEF { get; set; }
        public decimal MAT_PRICE2_PERCENT { get; set; }
        public decimal MAT_PRICE3_DEF { get; set; }
        public decimal MAT_PRICE3_PERCENT { get; set; }
        public decimal MAT_PRICE4_DEF { get; set; }
        public decimal MAT_PRICE4_PERCENT { get; set; }
        /// <summary>
        /// MAT_PRICE5 is a plain decimal, while mat_price1 to mat_price4 are nullable, so the fifth
        /// price reads 0 when unset instead of null.
        /// </summary>
        public decimal MAT_PRICE5 { get; set; }
        public decimal MAT_PRICE5_DEF { get; set; }
        public decimal MAT_PRICE5_PERCENT { get; set; }
        /// <summary>
        /// The five with-VAT prices are stored values. They are not derived from the base prices or
        /// mat_tax, so updating a base price leaves them unchanged.
        /// </summary>
        public decimal MAT_PRICE1_WITH_VAT { get; set; }
        public decimal MAT_PRICE2_WITH_VAT { get; set; }
        public decimal MAT_PRICE3_WITH_VAT { get; set; }
        public decimal MAT_PRICE4_WITH_VAT { get; set; }
        public decimal MAT_PRICE5_WITH_VAT { get; set; }
        public decimal MAT_PRICE_COST { get; set; }
        public decimal MAT_PRICE_COST_LOCAL { get; set; }
        public decimal MAT_DISCOUNT4 { get; set; }
        public string MAT_DISCOUNT_NAME1 { get; set; }
        public string MAT_DISCOUNT_NAME2 { get; set; }
        public string MAT_DISCOUNT_NAME3 { get; set; }
        public string MAT_DESC { get; set; }
        public string MAT_ALLERGIC { get; set; }
        public string MAT_NOMA { get; set; }
        public string MAT_MANUFACT { get; set; }
        public int START_QTY_BG { get; set; }
        public int UN_CHANGE_PRICE { get; set; }
        public string CURR_NAME { get; set; }
        public string MAT_SALE_TAX { get; set; }
        public string NCL_NAME { get; set; }
        public string SIZ_NAME { get; set; }
        public string AGN_NAME { get; set; }
        public int ALERT_BEFORE { get; set; }
        /// <summary>
        /// A nullable decimal; most of the other _FK members are plain numbers.
        /// </summary>
        public decimal? DOS_MAT_ID_FK { get; set; }
        public decimal MAT_SALSE_METHOD { get; set; }
        public decimal SKT_ID_FK { get; set; }
        public decimal MAT_SALE_RETURN_ITEM_PER { get; set; }
        public decimal MAT_SALE_RETURN_DAYS { get; set; }
        public decimal MED_ID_PK_MED_PACK { get; set; }
        public decimal MED_ID_PK_HAFFIT { get; set; }
        public decimal MED_ID_PK_QUARTER { get; set; }
        public decimal MED_ID_PK_WHOLE { get; set; }
        public int UN_PACKEDCALC { get; set; }
        public string KIND_NAME { get; set; }
        public string KIND_NOTES { get; set; }
        public string ATC_CODE { get; set; }
        public string ATC_NAME_ENG { get; set; }
        public string ATC_NAME_ARB { get; set; }
        public string PARENT_SECOND_NAME { get; set; }
        public string PARENT_NUMBER { get; set; }
        public int MAT_QTY_EACH_UNIT { get; set; }
        public string MAT_UN_PACK_BARCODE { get; set; }
        /// <summary>
        /// Starts null, unlike DT_CHILD, so it must be assigned before its rows are read.
        /// </summary>
        public DataTable DTSTORE { get; set; }
        public decimal MAT_CONSUM_PRICE { get; set; }
        public DateTime MAT_DATA_INSERT { get; set; }
        public DateTime MAT_DATE_EDIT { get; set; }
        public string MAT_SYS_ID_INSERT { get; set; }
        public string MAT_SYS_ID_EDIT { get; set; }
        public int QTY_WITHOUT_READ { get; set; }
        public int MAT_TYPE_READ_QTY { get; set; }
        /// <summary>
        /// MAT_TMN_PR4 and MAT_TMN_PR5 sit apart from MAT_TMN_PR1 to PR3 and PR6 to PR9 further
        /// down. All of them are independent nullable decimals.
        /// </summary>
        public decimal? MAT_TMN_PR4 { get; set; }
        public decimal? MAT_TMN_PR5 { get; set; }
        public int MAT_BIL_TAX_GRP { get; set; }
        public string MAT_ACTIVE_IN_ACC { get; set; }
        public int MAT_GEN_USER_ID_FK { get; set; }
        /// <summary>
        /// MAT_GEN_DATE and MAT_GEN_TIME are strings, while MAT_LAST_EDIT_DATE is a DateTime, so
        /// the create and edit dates travel in different forms.
        /// </summary>
        public string MAT_GEN_DATE { get; set; }
        public string MAT_GEN_TIME { get; set; }
        public int MAT_LAST_EDIT_USER_ID_FK { get; set; }
        public DateTime MAT_LAST_EDIT_DATE { get; set; }
        public string MAT_LAST_EDIT_TIME { get; set; }
        public string MAT_GROUP_CODE { get; set; }
        public int MAT_IS_GROUP { get; set; }
        public int MAT_NO_STORE { get; set; }
        public decimal MAT_COST { get; set; }
        public decimal MAT_COST_PRICE { get; set; }
        public int TranType { get; set; }
        public string MAT_SERIAL { get; set; }
        public int COMPANY1 { get; set; }
        public int COMPANY2 { get; set; }
        /// <summary>
        /// The MAT_CLNT_PR slots run 1-21 but are spread over three places in the class; each is
        /// its own nullable decimal.
        /// </summary>
        public decimal? MAT_CLNT_PR6 { get; set; }
        public decimal? MAT_CLNT_PR7 { get; set; }
        public decimal? MAT_CLNT_PR8 { get; set; }
        public decimal? MAT_CLNT_PR9 { get; set; }
        public decimal? MAT_TMN_PR6 { get; set; }
        public decimal? MAT_TMN_PR7 { get; set; }
        public decimal? MAT_TMN_PR8 { get; set; }
        public decimal? MAT_TMN_PR9 { get; set; }
        /// <summary>
        /// Both store prices are nullable, unlike the buy and sale unit factors and constants
        /// below, which read 0 when unset.
        /// </summary>
        public decimal? MAT_BUY_PRICE_STORE { get; set; }
        public decimal? MAT_SALE_PRICE_STORE { get; set; }
        public string MAT_BUY_UNIT { get; set; }
        public string MAT_SALE_UNIT { get; set; }
        public decimal MAT_BUY_UNIT_FACT { get; set; }
        public decimal MAT_SALE_UNIT_FACT { get; set; }
        public decimal MAT_BUY_CONSTANT { get; set; }
        public decimal MAT_SALE_CONSTANT { get; set; }
        /// <summary>
        /// SUPP_ID and PKG_ID are nullable, so "none" is null rather than 0.
        /// </summary>
        public int? SUPP_ID { get; set; }
        public int? PKG_ID { get; set; }
        public decimal MAT_PKG_FACT { get; set; }
        public int EXPIRE_FLAG { get; set; }
        public decimal BALANCE_LIMIT { get; set; }
        public decimal ORDER_LIMIT { get; set; }
        public string BARCODE2 { get; set; }
        public decimal MAT_BASE1 { get; set; }
        public decimal MAT_BASE2 { get; set; }
        public int MAT_FLAG_1 { get; set; }
        public int COMPANY_COUNTRY { get; set; }
        public int MAT_MAX_MONTH { get; set; }
        public int MAT_CHILD_FLAG { get; set; }
        public int MAT_RETURN_DAYS { get; set; }
        public decimal MAT_SELECTED_QTY { get; set; }
        public decimal MAT_PKG_FACT_CHILD { get; set; }
        public string CHILD_BARCODE { get; set; }
        public decimal MAT_SALE_QTY { get; set; }
        public decimal MAT_SALE_BONUS { get; set; }
        public string MAT_CODE_MOH { get; set; }
        public string MAT_B10 { get; set; }
        public string MAT_B8 { get; set; }
        public string MAT_B7 { get; set; }
        /// <summary>
        /// Typed decimal?, not DateTime?, and kept apart from MAT_EXPIRE above.
        /// </summary>
        public decimal? MAT_ExpirationDate { get; set; }
        public string MAT_GTIN { get; set; }
        public decimal? MAT_CLNT_PR10 { get; set; }
        public decimal? MAT_CLNT_PR11 { get; set; }
        public decimal? MAT_CLNT_PR12 { get; set; }
        public decimal? MAT_CLNT_PR13 { get; set; }
        public decimal? MAT_CLNT_PR14 { get; set; }
        public decimal? MAT_CLNT_PR15 { get; set; }
        public decimal? MAT_CLNT_PR16 { get; set; }
        public decimal? MAT_CLNT_PR17 { get; set; }
        public decimal? MAT_CLNT_PR18 { get; set; }
        public decimal? MAT_CLNT_PR19 { get; set; }
        public decimal? MAT_CLNT_PR20 { get; set; }
        public decimal? MAT_CLNT_PR21 { get; set; }
        public decimal MAT_MY_PRICE { get; set; }
        public int MAT_DEF_UNIT_IN { get; set; }
        public int MAT_DEF_UNIT_OUT { get; set; }
        public int CENTRAL_ID { get; set; }
        /// <summary>
        /// Starts at 1 on every new MATERIAL, the only int member here that does not start at 0.
        /// </summary>
        public int DISABLE_EDIT_FOR_LICENCE { get; set; } = 1;
        public int MATERAL_TYPE_ID_FK { get; set; }
        public string MAT_LOC { get; set; }
        public string MAT_NAME_1 { get; set; }
        public decimal? MAT_BIL_PRICE { get; set; }
        /// <summary>
        /// MAT_CLNT_PRICE and MAT_BIL_PRICE are nullable and separate from the numbered MAT_CLNT_PR
        /// slots.
        /// </summary>
        public decimal? MAT_CLNT_PRICE { get; set; }
        public decimal? MAT_CLNT_PR1 { get; set; }
        public decimal? MAT_CLNT_PR2 { get; set; }
        public decimal? MAT_CLNT_PR3 { get; set; }
        public decimal? MAT_CLNT_PR4 { get; set; }
        public decimal? MAT_CLNT_PR5 { get; set; }
        public decimal? MAT_TMN_PR1 { get; set; }
        public decimal? MAT_TMN_PR2 { get; set; }
        public decimal? MAT_TMN_PR3 { get; set; }
        /// <summary>
        /// A plain int that reads 0 when unset.
        /// </summary>
        public int txt_mat_sadika { get; set; }
    }
}
