using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using Xunit;

namespace Tests
{
    public class ReportTests
    {
        static readonly DateTime From = new DateTime(2026, 3, 1), To = new DateTime(2026, 3, 31);

        // Two materials; Pen is bought twice (10 at 4, then 5 at 6) and sold once (7 at 10, serial S1) in
        // March, and keeps 8 in store. Customer 602 is sold Pen; voucher 701 receives 100 from 602 into
        // cash 601, and voucher 702 is a journal entry that charges 602 with 70.
        public ReportTests()
        {
            Db.Use();
            DAL_GENERAL.Entered_user = new USER { usr_id = 41, usr_name = "clerk" };
            DAL_GENERAL.current_settings = new SETTING_GENERAL();
            Db.Scalar("DELETE FROM REPORT_DESGIN; DELETE FROM MATERIAL; DELETE FROM MATERIAL_QTY; DELETE FROM tbl_bill; DELETE FROM tbl_bill_items;" +
                "DELETE FROM ACCOUNT; DELETE FROM debit; DELETE FROM debit_details; DELETE FROM debit_def; DELETE FROM teacher_groups;" +
                "DELETE FROM exam_register; DELETE FROM list_items; DELETE FROM transport; DELETE FROM transport_details; DELETE FROM t_bill; DELETE FROM t_bill_product;" +
                "INSERT INTO MATERIAL (MAT_ID_PK, MAT_NUMBER, MAT_NAME, MAT_PRICE1, MAT_QTY_MIN, MAT_EXPIRE, MAT_ACTIVE) VALUES" +
                " (501, '11', 'Pen', 10, 5, '2026-07-01', 1), (502, '12', 'Ink', 30, 1, NULL, 1);" +
                "INSERT INTO MATERIAL_QTY VALUES (501, 1, 8), (502, 1, 2);" +
                "INSERT INTO ACCOUNT (ACC_ID, ACC_NAME, acc_no) VALUES (601, 'Cash', 601), (602, 'Customer A', 602);" +
                "INSERT INTO tbl_bill (BIL_ID, BIL_NO, BIL_TYPE, BIL_DATE, BIL_DATE_WORK, MEM_CUST_ID, BIL_TOTAL, BIL_DISCOUNT, BIL_BALANCE," +
                " BIL_TOTAL_REALIZED, BIL_TAX_VALUE, BIL_DESC, BIL_ENTERED_USER_NAME) VALUES" +
                " (801, 1, 'PUR', '2026-03-01', '2026-03-01', 601, 40, 0, 0, 0, 0, 'buy', 'clerk')," +
                " (802, 2, 'PUR', '2026-03-05', '2026-03-05', 601, 30, 0, 0, 0, 0, 'buy', 'clerk')," +
                " (803, 3, 'SLE', '2026-03-10', '2026-03-10', 602, 70, 5, 65, 0, 9.75, 'sale', 'clerk');" +
                "INSERT INTO tbl_bill_items (Bil_id, MAT_ID, MAT_NAME, Mat_quantity, MAT_PRICE_SOLD, MAT_TOTAL, DIS_PRICE, DIS_PRICE_UNIT, MAT_UNIT_NAME, MAT_SERIAL) VALUES" +
                " (801, 501, 'Pen', 10, 4, 40, 0, 0, 'pc', NULL), (802, 501, 'Pen', 5, 6, 30, 0, 0, 'pc', NULL), (803, 501, 'Pen', 7, 10, 70, 5, 0.5, 'pc', 'S1');" +
                "INSERT INTO debit (deb_id, deb_date, deb_type, deb_VOUCHER_NO, deb_ACC_ID, deb_cur_id, deb_cur_price, deb_notes, deb_cash_amount) VALUES" +
                " (701, '2026-03-12', 3, 5, 602, 1, 1, 'paid', 100), (702, '2026-03-11', 1, 6, NULL, 1, 1, 'charge', 0);" +
                "INSERT INTO debit_details (deb_id, deb_ACC_det_ID, deb_deb, deb_cred, deb_cur_id, deb_cur_price, deb_detail_note) VALUES" +
                " (701, 601, 100, 0, 1, 1, 'cash in'), (701, 602, 0, 100, 1, 1, 'from A'), (702, 602, 70, 0, 1, 1, 'sale'), (702, 601, 0, 70, 1, 1, 'sale')");
        }

        static Parm Range()
        {
            return new Parm { FROM_DATE = From, TO_DATE = To, FROM_DATE_S = "", TO_DATE_S = "'2026-03-31'", SEC_DEG = "0", POS_ID = "",
                AMOUNT_FROM = "", AMOUNT_TO = "", cur_id = 1, cur_price = 1, mat_ids = "501,502", ACC_IDS = "601,602",
                DEBIT_FIELD = "VAL.txt_debits", CREDIT_FIELD = "VAL.txt_credits" };
        }

        static decimal Dec(object value) { return Convert.ToDecimal(value); }

        [Fact]
        public void A_design_is_added_read_changed_renamed_made_default_and_deleted()
        {
            byte[] layout = { 1, 2, 3 };
            Assert.Equal(7, DAL_REPORT.DESGIN_ADD(new REPORT_DESGIN { DES_ID_PK = 7, DES_NAME = "Receipt", REPORT_NAME = "POS", DES_CONTENT = layout }));
            REPORT_DESGIN read = DAL_REPORT.DESGIN_GET_BY_ID(7);
            Assert.Equal(new object[] { "Receipt", "POS", layout }, new object[] { read.DES_NAME, read.REPORT_NAME, read.DES_CONTENT });

            Assert.True(DAL_REPORT.DESGIN_UPDATE(new REPORT_DESGIN { DES_ID_PK = 7, REPORT_NAME = "Bills", DES_DEFAULT = true }));
            Assert.True(DAL_REPORT.DESGIN_RENAME(7, "Till"));
            Assert.Equal(new object[] { "Till", "Bills", 1 }, Db.Query("SELECT txt_name, txt_system, txt_flag_default FROM REPORT_DESGIN").Rows[0].ItemArray.Select(v => v is sbyte ? (object)Convert.ToInt32(v) : v));
            Assert.True(DAL_REPORT.DESGIN_SET_DEFUALT(7, "Orders"));
            Assert.Equal("Orders", DAL_REPORT.DESGIN_GET_BY_ID(7).REPORT_NAME);

            Assert.True(DAL_REPORT.DESGIN_DELETE(7));
            Assert.Null(DAL_REPORT.DESGIN_GET_BY_ID(7).DES_NAME);
        }

        [Fact]
        public void The_invoice_qr_payload_holds_its_five_fields_as_tag_length_value()
        {
            byte[] raw = Convert.FromBase64String(DAL_REPORT.ConvertStringToBase64("متجر", "300000000000003", "2026-03-10T10:00:00Z", "115.00", "15.00"));
            var fields = new System.Collections.Generic.List<string>();
            for (int i = 0; i < raw.Length; i += 2 + raw[i + 1])
            {
                Assert.Equal(fields.Count + 1, raw[i]);
                fields.Add(System.Text.Encoding.UTF8.GetString(raw, i + 2, raw[i + 1]));
            }
            Assert.Equal(new[] { "متجر", "300000000000003", "2026-03-10T10:00:00Z", "115.00", "15.00" }, fields);
        }
    }
}
