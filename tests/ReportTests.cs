/*
 * Checks the report data layer against one known month of data: March 2026. The constructor runs
 * before each test. It empties every table the tests touch, then seeds three bills, two vouchers,
 * two accounts and two materials. It also sets the static signed-in user and settings in
 * DAL_GENERAL that the report code reads. Most tests build a Parm through Range(), call one
 * DAL_REPORT method and compare columns with totals traced by hand from the seed. Some tests
 * insert extra rows of their own, such as teacher groups, transfers or a hundred bills. Clearing
 * every table first keeps one test's rows out of the next.
 */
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
        /// <summary>
        /// From and To bound March 2026, and Range() passes them to the reports. The expected
        /// expiry days and the "up to the date" balances are counted from To.
        /// </summary>
        static readonly DateTime From = new DateTime(2026, 3, 1), To = new DateTime(2026, 3, 31);

        // Two materials; Pen is bought twice (10 at 4, then 5 at 6) and sold once (7 at 10, serial S1) in
        // March, and keeps 8 in store. Customer 602 is sold Pen; voucher 701 receives 50 from 602 into
        // cash 601, and voucher 702 is a journal entry that charges 602 with 70.
        public ReportTests()
        {
            Db.Use();
            // These static fields are set before any DAL call reads them. The user name matches
            // the entered-by name on the seeded bills.
            DAL_GENERAL.Entered_user = new USER { usr_id = 41, usr_name = "clerk" };
            DAL_GENERAL.current_settings = new SETTING_GENERAL();
            // With these rows, account 601 is debited 50 by voucher 701 and credited 70 by voucher
            // 702, so its balance is 50 - 70 = -20. Account 602 mirrors this: 70 - 50 = 20. Store
            // 1 holds 8 Pen (501) and 2 Ink (502). Bill 803 carries a discount of 5, a balance of
            // 65 and tax of 9.75, which the POS, tax and debtor tests read back.
            Db.Scalar("DELETE FROM REPORT_DESGIN; DELETE FROM MATERIAL; DELETE FROM MATERIAL_QTY; DELETE FROM tbl_bill; DELETE FROM tbl_bill_items;" +
                "DELETE FROM ACCOUNT; DELETE FROM debit; DELETE FROM debit_details; DELETE FROM debit_def; DELETE FROM teacher_groups;" +
                "DELETE FROM exam_register; DELETE FROM list_items; DELETE FROM transport; DELETE FROM transport_details; DELETE FROM t_bill; DELETE FROM t_bill_product; DELETE FROM t_manfactory;" +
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
                " (701, '2026-03-12', 3, 5, 602, 1, 1, 'paid', 50), (702, '2026-03-11', 1, 6, NULL, 1, 1, 'charge', 0);" +
                "INSERT INTO debit_details (deb_id, deb_ACC_det_ID, deb_deb, deb_cred, deb_cur_id, deb_cur_price, deb_detail_note) VALUES" +
                " (701, 601, 50, 0, 1, 1, 'cash in'), (701, 602, 0, 50, 1, 1, 'from A'), (702, 602, 70, 0, 1, 1, 'sale'), (702, 601, 0, 70, 1, 1, 'sale')");
            // Pen is priced 10, with a minimum of 5 and an expiry date. Ink is priced 30, with a
            // minimum of 1 and no expiry. The Goods_Price_Card and low-stock tests depend on these
            // numbers.
            Material(501, "11", "Pen", 10, 5, "'2026-07-01'");
            Material(502, "12", "Ink", 30, 1, "NULL");
        }

        // Made as the material back end makes them, then given the ids the bills name.
        static void Material(int id, string number, string name, decimal price, decimal min, string expire)
        {
            // A one-row store table for store 1, the same store as the seeded MATERIAL_QTY rows.
            var stores = new DataTable();
            stores.Columns.Add("STORE_ID");
            stores.Rows.Add(1);
            // Material_Add generates its own key, and the new id is read from its result.
            int made = DAL_MYSQL.DAL_MATERIAL.Material_Add(new MATERIAL
            {
                mat_number = number, mat_name = name, DTSTORE = stores, MAT_CONVERTION = 1, MAT_CURRENCY = 1, MAT_QTY_EACH_UNIT = 1,
                MAT_ACTIVE = "1", DOS_MAT_ID_FK = 0, mat_discount1 = 0, mat_discount2 = 0, mat_discount3 = 0, mat_price1 = price,
                mat_price2 = 0, mat_price3 = 0, mat_price4 = 0, MAT_COST_PRICE_DATE = From, MAT_DATA_INSERT = From, MAT_DATE_EDIT = From
            }).Value;
            // Rewrites the generated key to the id the seeded bill lines use. The expire argument
            // is pasted into the SQL as written, so callers pass a quoted date literal or NULL.
            Db.Scalar("UPDATE MATERIAL SET MAT_ID_PK = " + id + ", MAT_QTY_MIN = " + min + ", MAT_EXPIRE = " + expire + " WHERE MAT_ID_PK = " + made);
        }

        /// <summary>
        /// Shared report parameters: all of March, currency 1 at price 1, both materials and both
        /// accounts. Empty strings leave the other filters unset. TO_DATE_S is a ready-quoted SQL
        /// date literal, and the debit and credit column names are passed as text.
        /// </summary>
        static Parm Range()
        {
            return new Parm { FROM_DATE = From, TO_DATE = To, FROM_DATE_S = "", TO_DATE_S = "'2026-03-31'", SEC_DEG = "0", POS_ID = "",
                AMOUNT_FROM = "", AMOUNT_TO = "", cur_id = 1, cur_price = 1, mat_ids = "501,502", ACC_IDS = "601,602",
                DEBIT_FIELD = "VAL.txt_debits", CREDIT_FIELD = "VAL.txt_credits" };
        }

        /// <summary>
        /// Report columns come back in whatever numeric type the query gives, so each is converted
        /// to decimal before it is compared with decimal literals.
        /// </summary>
        static decimal Dec(object value) { return Convert.ToDecimal(value); }

        [Fact]
        public void A_design_is_added_read_changed_renamed_made_default_and_deleted()
        {
            byte[] layout = { 1, 2, 3 };
            // DESGIN_ADD is expected to return the id the design was given, 7.
            Assert.Equal(7, DAL_REPORT.DESGIN_ADD(new REPORT_DESGIN { DES_ID_PK = 7, DES_NAME = "Receipt", REPORT_NAME = "POS", DES_CONTENT = layout }));
            REPORT_DESGIN read = DAL_REPORT.DESGIN_GET_BY_ID(7);
            Assert.Equal(new object[] { "Receipt", "POS", layout }, new object[] { read.DES_NAME, read.REPORT_NAME, read.DES_CONTENT });

            // The update passes only REPORT_NAME and DES_DEFAULT. The rename then changes the name
            // on its own.
            Assert.True(DAL_REPORT.DESGIN_UPDATE(new REPORT_DESGIN { DES_ID_PK = 7, REPORT_NAME = "Bills", DES_DEFAULT = true }));
            Assert.True(DAL_REPORT.DESGIN_RENAME(7, "Till"));
            // The default flag comes back as sbyte, so it is turned into an int before it is
            // compared with 1.
            Assert.Equal(new object[] { "Till", "Bills", 1 }, Db.Query("SELECT txt_name, txt_system, txt_flag_default FROM REPORT_DESGIN").Rows[0].ItemArray.Select(v => v is sbyte ? (object)Convert.ToInt32(v) : v));
            // DESGIN_SET_DEFUALT also writes the report name it is given, which the next line
            // reads back.
            Assert.True(DAL_REPORT.DESGIN_SET_DEFUALT(7, "Orders"));
            Assert.Equal("Orders", DAL_REPORT.DESGIN_GET_BY_ID(7).REPORT_NAME);

            Assert.True(DAL_REPORT.DESGIN_DELETE(7));
            // After a delete, DESGIN_GET_BY_ID returns an object with a null name rather than null
            // itself.
            Assert.Null(DAL_REPORT.DESGIN_GET_BY_ID(7).DES_NAME);
        }

        [Fact]
        public void The_invoice_qr_payload_holds_its_five_fields_as_tag_length_value()
        {
            // The five strings come back Base64-encoded. The decoded bytes are read as repeated
            // tag byte, length byte, then that many UTF-8 bytes.
            byte[] raw = Convert.FromBase64String(DAL_REPORT.ConvertStringToBase64("متجر", "300000000000003", "2026-03-10T10:00:00Z", "115.00", "15.00"));
            var fields = new System.Collections.Generic.List<string>();
            // Each step skips the two header bytes plus the value's length. For example, the
            // 15-byte tax number moves the index on by 17.
            for (int i = 0; i < raw.Length; i += 2 + raw[i + 1])
            {
                // Tags must run 1 to 5 in field order.
                Assert.Equal(fields.Count + 1, raw[i]);
                fields.Add(System.Text.Encoding.UTF8.GetString(raw, i + 2, raw[i + 1]));
            }
            Assert.Equal(new[] { "متجر", "300000000000003", "2026-03-10T10:00:00Z", "115.00", "15.00" }, fields);
        }

        /// <summary>
        /// Builds an untyped table whose columns are named by a space-separated list. Each row
        /// array must match the column count.
        /// </summary>
        static DataTable Table(string columns, params object[][] rows)
        {
            var dt = new DataTable();
            foreach (string c in columns.Split(' ')) dt.Columns.Add(c);
            foreach (object[] r in rows) dt.Rows.Add(r);
            return dt;
        }

        [Fact]
        public void The_pos_prints_carry_the_bill_header_its_lines_sold_as_negative_and_its_totals()
        {
            DataSet bill = DAL_REPORT.Print_POS_Bill(803);
            // Print_POS_Bill returns its three tables under these names, in this order.
            Assert.Equal(new[] { "Details", "Master", "Summary" }, bill.Tables.Cast<DataTable>().Select(t => t.TableName));
            // The header row of sale 803 carries the bill number as text, the customer's account
            // name and the entering user.
            Assert.Equal(new object[] { 803, "3", "Customer A", "clerk" },
                new[] { "Id", "Number", "Account", "EnterdBy" }.Select(c => bill.Tables["Details"].Rows[0][c]));
            // The sold quantity of 7 is printed as -7.
            Assert.Equal(-7m, Dec(bill.Tables["Master"].Rows[0][DAL_GENERAL.col_BIL_DET_Material_Quantity]));
            // The Summary rows hold bill 803's tax (9.75), discount (5) and balance (65), in that
            // order.
            Assert.Equal(new[] { 9.75m, 5m, 65m }, bill.Tables["Summary"].Rows.Cast<DataRow>().Select(r => Dec(r[DAL_GENERAL.Col_VAT_Total])));

            // The caller-supplied line table has string columns, so the negated quantity comes
            // back as the text "-2". No Summary rows are built for an item print.
            DataSet items = DAL_REPORT.Print_POS_Items(803, Table("MAT_NAME Mat_quantity", new object[] { "Tea", 2 }), "4");
            Assert.Equal("-2", items.Tables["Master"].Rows[0][DAL_GENERAL.col_BIL_DET_Material_Quantity]);
            Assert.Equal(0, items.Tables["Summary"].Rows.Count);
        }

        [Fact]
        public void The_teacher_print_takes_the_teachers_share_or_the_registered_exams_from_the_total()
        {
            // Links account 601 to group 3 with a share of 10, and registers one exam worth 120
            // inside March.
            Db.Scalar("INSERT INTO teacher_groups VALUES (601, 3, 10); INSERT INTO exam_register (exm_date, exm_type, exm_exam_value) VALUES ('2026-03-15', 'A', 120)");
            var p = new Parm { ACC_ID = 601, FROM_DATE = From, TO_DATE = To };
            // A local function makes a fresh table on each call, because the second use renames
            // its table.
            DataTable Lines() { return Table("student_LIST_Group_Code DEB_OPERATIN_Value", new object[] { 3, 100 }, new object[] { 3, 233 }); }

            DataRow master = DAL_REPORT.Print_Teacher(Lines(), p).Tables["Master"].Rows[0];
            // The teacher name is account 601's name. The total is 100 + 233 = 333, and the
            // remainder after the share of 10 is expected to be 300.
            Assert.Equal(new object[] { "Cash", 333m, 10m, 300m }, new[] { "Teacher_Name", "Total_Title", "Ratio_Title", "Remainder_Title" }.Select(c => master[c]));

            DataTable exams = Lines();
            // Naming the table ExaminAndAdmin switches the deduction to the registered exams: 333
            // - 120 = 213.
            exams.TableName = "ExaminAndAdmin";
            Assert.Equal(213m, DAL_REPORT.Print_Teacher(exams, p).Tables["Master"].Rows[0]["Remainder_Title"]);
        }

        [Fact]
        public void The_balance_print_names_each_accounts_balance_up_to_the_date()
        {
            Parm p = Range();
            // The balances from Account_Balance(p) feed Print_Balance.
            DataSet ds = DAL_REPORT.Print_Balance(DAL_REPORT.Account_Balance(p), p);
            DataTable accounts = ds.Tables["Details"];
            Assert.Equal(new[] { "Cash", "Customer A" }, accounts.Rows.Cast<DataRow>().Select(r => (string)r[DAL_GENERAL.Col_Account_title]));
            // Cash is 50 - 70 = -20 and Customer A is 70 - 50 = 20, matching the seeded voucher
            // lines.
            Assert.Equal(new[] { -20m, 20m }, accounts.Rows.Cast<DataRow>().Select(r => Dec(r[DAL_GENERAL.Col_Account_Balance])));
            Assert.Equal(To, ds.Tables["Master"].Rows[0][DAL_GENERAL.Col_Date]);
        }

        [Fact]
        public void The_voucher_prints_carry_its_number_text_lines_and_totals()
        {
            DataSet one = DAL_REPORT.Print_Debits("701");
            // Voucher 701's number is 5 and its notes are "paid". Num1 is 100, the two 50 lines
            // added together.
            Assert.Equal(new object[] { "5", "paid", 100m }, new[] { "Number", "Text", "Num1" }.Select(c => one.Tables["Master"].Rows[0][c]));
            // For this receipt-type voucher, the date cell ends with DAL_GENERAL.pay_STRING.
            Assert.EndsWith(DAL_GENERAL.pay_STRING, (string)one.Tables["Details"].Rows[0][DAL_GENERAL.Col_Date]);

            DataSet both = DAL_REPORT.Print_Debits("701,702");
            // With a comma list of two vouchers, each of their two lines is tagged with its
            // voucher's position, 1 or 2.
            Assert.Equal(new[] { 1, 1, 2, 2 }, both.Tables["Details"].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[DAL_GENERAL.Col_FID])));
            // Each master row reaches its own two lines through the detail-to-master relation.
            Assert.Equal(new[] { 2, 2 }, both.Tables["Master"].Rows.Cast<DataRow>().Select(r => r.GetChildRows(DAL_GENERAL.REPORT_Detail_to_Master_REL).Length));

            DataRow voucher = DAL_REPORT.Print_Voucher(701).Tables["Master"].Rows[0];
            // The voucher's total is 100, the same sum as Num1 above.
            Assert.Equal(new object[] { "Main", 100m }, new object[] { voucher[DAL_GENERAL.Col_Current_Title], voucher[DAL_GENERAL.Col_Total_Bill_Service_For_Value] });

            DataTable command = DAL_REPORT.Print_Command(701).Tables["Details"];
            // The second command line is 602's credit of 50.
            Assert.Equal(new object[] { "Customer A", 50m }, new[] { DAL_GENERAL.Col_DEBIT_OPERATION_Account_Name_All, DAL_GENERAL.Col_DEBIT_OPERATION_Account_test_value }.Select(c => command.Rows[1][c]));
        }

        [Fact]
        public void The_transfer_material_and_manufacturing_prints_carry_their_headers_and_lines()
        {
            // Manufacturing order 961 (number 12) belongs to list item code 1, "Factory". Bill 951
            // points at 961 and has one product line.
            Db.Scalar("INSERT INTO transport (TRS_id_pk, TRS_cmpny_id_fk, TRS_NO, TRS_DATE, TRS_notes, TRS_flow) VALUES (901, 1, 3, '2026-03-02', 'move', 1);" +
                "INSERT INTO list_items (rel_code, rep_name) VALUES ('1', 'Factory');" +
                "INSERT INTO t_manfactory (ID_MAN, ID_MA, ID_NV, ID_CUST, MAN_NO, DATE_MAN, FINAL_PAYMENT_DATE) VALUES (961, 1, 0, 0, 12, '2026-03-02', '2026-04-02');" +
                "INSERT INTO t_bill (ID_BILL, ID_MA, BIL_NO, ID_MAN, BIL_DATE) VALUES (951, 1, 4, 961, '2026-03-03');" +
                "INSERT INTO t_bill_product (ID_BILL, PRODUCT_NAME, QTY, UNIT_PRICE) VALUES (951, 'Shirt', 2, 15)");
            DataSet transfer = DAL_REPORT.Print_Transport(901);
            // The transfer id comes back as text.
            Assert.Equal(new object[] { "901", "move" }, new[] { "Id", "Text" }.Select(c => transfer.Tables["Master"].Rows[0][c]));
            Assert.Equal(1, transfer.Tables["Details"].Rows[0][DAL_GENERAL.Col_Ser]);

            // The title goes to the head table and each NAME row goes to the material table.
            DataSet material = DAL_REPORT.Print_Material(Table("NAME", new object[] { "Pen" }), "Stock");
            Assert.Equal("Stock", material.Tables[DAL_REPORT_DESIGN.report_head_Material_TableName].Rows[0][DAL_GENERAL.Col_Title]);
            Assert.Equal("Pen", material.Tables[DAL_REPORT_DESIGN.REPORT_Material_TABLENAME].Rows[0][DAL_GENERAL.col_Material_Name]);

            DataSet bill = DAL_REPORT.Print_Man_Bill(951);
            // The bill's header takes its number from manufacturing order 961 and its account name
            // from the list item whose code matches ID_MA.
            Assert.Equal(new object[] { "12", "Factory", "التطريز" }, new[] { "Number", "Account", "Name_Field" }.Select(c => bill.Tables["Details"].Rows[0][c]));
            Assert.Equal(1, bill.Tables["Master"].Rows.Count);
            // Print_Man_Patern is keyed by the manufacturing order itself, not by the bill.
            Assert.Equal("12", DAL_REPORT.Print_Man_Patern(961).Tables["Details"].Rows[0]["Number"]);
        }

        [Fact]
        public void The_material_reports_follow_its_movements_serials_and_expiry()
        {
            Parm p = Range();
            // Incoming quantities per line: 10 and 5 from the two purchases, and 0 for the sale
            // line.
            Assert.Equal(new[] { 10m, 5m, 0m }, DAL_REPORT.Material_Movment(p, false).Rows.Cast<DataRow>().Select(r => Dec(r["txt_in"])));

            // For the serial report, ACC_ID carries material 501's id.
            p.ACC_ID = 501;
            p.CAL_WAST = false;
            DataTable serials = DAL_REPORT.Material_SERIAL(p);
            // The first row carries the material name in txt_serial, followed by the sold serial
            // S1.
            Assert.Equal(new object[] { "Pen", "S1" }, serials.Rows.Cast<DataRow>().Select(r => r["txt_serial"]));

            // December to April: Pen moved in March, the fourth month, and Ink not at all.
            DataTable monthly = DAL_REPORT.Material_Monthly(new Parm { QUERY_TYPE = 1, SHOW_WAY = 1, type = 1, cur_id = 1, FROM_DATE = new DateTime(2025, 12, 1), TO_DATE = new DateTime(2026, 4, 30), mat_ids = "501,502" });
            // Only Pen appears. Its December-to-April month columns are indexed from 0, so March
            // is index 3: in 10 + 5 = 15, out 7.
            Assert.Equal(new object[] { 501, 15m, 7m }, new[] { "id_pk", "txt_in_3", "txt_out_3" }.Select(c => c == "id_pk" ? (object)Convert.ToInt32(monthly.Rows[0][c]) : Dec(monthly.Rows[0][c])));
            Assert.Equal(1, monthly.Rows.Count);

            DataTable stasis = DAL_REPORT.Material_Stasis(new Parm { QUERY_TYPE = 1, cur_id = 1, SEC_DEG = "0", mat_ids = "501,502" });
            // The stasis report returns a single row, Pen with its 8 in store.
            Assert.Equal(8m, Dec(stasis.Rows.Cast<DataRow>().Single()["txt_quantity"]));
            // With type 1 and MAT_QTY 5, only Ink's 2 is below the limit. Pen's 8 is not.
            DataTable low_stock = DAL_REPORT.Material_Stasis(new Parm { QUERY_TYPE = 1, cur_id = 1, SEC_DEG = "0", mat_ids = "501,502", type = 1, MAT_QTY = 5 });
            Assert.Equal(new[] { 502 }, low_stock.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["id_pk"])));

            // Pen's 8 in store are counted off its lines, which all expire with it on 2026-07-01.
            DataTable expiry = DAL_REPORT.EndDate_Report(new Parm { TO_DATE = To, type = 2 });
            Assert.Equal(8m, expiry.Rows.Cast<DataRow>().Sum(r => Dec(r["txt_p_price"])));
            // Each row's day count is 2026-07-01 minus 2026-03-31, which is 92 days.
            Assert.All(expiry.Rows.Cast<DataRow>(), r => Assert.Equal((new DateTime(2026, 7, 1) - To).Days, r["txt_del_count"]));
            // With type 1, nothing is reported for this seed.
            Assert.Equal(0, DAL_REPORT.EndDate_Report(new Parm { TO_DATE = To, type = 1 }).Rows.Count);

            // Pen's minimum is raised to 10 so that it falls under it. Ink, at 2 against a minimum
            // of 1, stays off the report.
            Db.Scalar("UPDATE MATERIAL SET MAT_QTY_MIN = 10 WHERE MAT_ID_PK = 501");
            DataRow low = DAL_REPORT.Min_Quntity_Report().Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { 501, 7m }, new object[] { Convert.ToInt32(low["id_pk"]), Dec(low["txt_quantity"]) });

            // The filter text is passed to Recycle_Report as written. The prices for serial S1
            // come back as 10, 6, 4: the sale price, then both purchase prices.
            DataTable recycled = DAL_REPORT.Recycle_Report(new Parm { SEC_DEG = "" }, "txt_serial = 'S1'", "");
            Assert.Equal(new[] { 10m, 6m, 4m }, recycled.Rows.Cast<DataRow>().Select(r => Dec(r["txt_p_price"])));
        }

        [Fact]
        public void Goods_are_valued_at_average_last_first_in_first_out_or_card_price()
        {
            Parm p = Range();
            p.SHOW_ZERO = true;
            p.SHOW_STOP = true;
            p.price_type = 1;
            decimal value;
            DataTable avg = DAL_REPORT.Goods_Price_AVG(p, out value);
            // The average cost is 70 spent on 15 units, so the 8 in store are worth 8 × 70 / 15 ≈
            // 37.33.
            Assert.Equal(Math.Round(8 * 70m / 15, 2), Math.Round(value, 2));
            DAL_REPORT.Goods_Price_Last(p, out value);
            // At the last purchase price of 6, the 8 in store are worth 48.
            Assert.Equal(48m, value);
            DAL_REPORT.Goods_Price_FIFO(p, out value);
            // FIFO keeps the newest stock: 5 at 6 plus 3 at 4 = 42.
            Assert.Equal(5 * 6m + 3 * 4m, value);
            DAL_REPORT.Goods_Price_Card(p, out value);
            // The card price uses each material's price1: (8 × 10 + 2 × 30) / 100 = 1.4.
            Assert.Equal((8 * 10m + 2 * 30m) / 100, value);

            // The FIFO and AVG material reports must agree with the totals computed above.
            Assert.Equal(42m, Dec(DAL_REPORT.Material_Report_FIFO(p).Rows[0]["txt_total_value"]));
            Assert.Equal(Dec(avg.Rows[0]["txt_total_value"]), Dec(DAL_REPORT.Material_Report_AVG(p).Rows[0]["txt_total_value"]));
        }

        [Fact]
        public void An_accounts_balance_is_its_debits_less_its_credits_up_to_the_date()
        {
            // Both overloads give account 601's balance of -20 at the end of March.
            Assert.Equal(-20m, DAL_REPORT.Account_Balance(601, 1, To, 1));
            Assert.Equal(-20m, DAL_REPORT.Account_Balance(601, 1, 1));
            Parm p = Range();
            p.ACC_IDS = "601";
            // Up to March 11, only 702's credit of 70 to 601 counts, because 701 is dated March
            // 12.
            Assert.Equal(-70m, DAL_REPORT.Account_Balance(p, new DateTime(2026, 3, 11)));
        }

        [Fact]
        public void The_debit_reports_list_vouchers_commands_definitions_ages_and_top_debtors()
        {
            Parm p = Range();
            // Only the set of debit values is checked, so the rows are sorted before comparing.
            Assert.Equal(new[] { 0m, 50m }, DAL_REPORT.Debit_Voucher(p).Rows.Cast<DataRow>().Select(r => Dec(r["txt_debits"])).OrderBy(d => d));
            // Only journal voucher 702's two lines are listed, and both carry the note "sale".
            Assert.Equal(new[] { "sale", "sale" }, DAL_REPORT.Debit_Command(p).Rows.Cast<DataRow>().Select(r => (string)r["txt_desc"]));
            Db.Scalar("INSERT INTO debit_def (def_name, def_ACC_ID) VALUES ('rent', 601)");
            Assert.Equal(601, DAL_REPORT.Debit_Def_All_Get().Rows[0]["txt_acc_no"]);

            // Customer 602 owes 20, which the 65 left of its sale covers.
            p.type = 2;
            // Bill total 70, less the 50 received, leaves 20 owed.
            DataRow age = DAL_REPORT.Debit_Age(p).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { 602, 70m, 20m }, new[] { "txt_acc_no", "txt_bill_total", "txt_remain" }.Select(c => c == "txt_acc_no" ? (object)Convert.ToInt32(age[c]) : Dec(age[c])));

            p.type = 0;
            DataRow top = DAL_REPORT.Debit_Top(p).Rows[0];
            // For customer 602, the account total is 65 and txt_paid is 9.75. These are bill 803's
            // balance and tax values.
            Assert.Equal(new object[] { 602, 65m, 9.75m }, new[] { "txt_acc_no", "txt_account_total", "txt_paid" }.Select(c => c == "txt_acc_no" ? (object)Convert.ToInt32(top[c]) : Dec(top[c])));

            // A hundred larger debtors push 602, which has paid, out of the top hundred.
            Db.Scalar("INSERT INTO tbl_bill (BIL_ID, BIL_NO, BIL_TYPE, BIL_DATE, BIL_DATE_WORK, MEM_CUST_ID, BIL_TOTAL, BIL_DISCOUNT, BIL_BALANCE, BIL_TOTAL_REALIZED," +
                " BIL_TAX_VALUE, BIL_DESC, BIL_ENTERED_USER_NAME) SELECT 1000 + seq, seq, 'SLE', '2026-03-10', '2026-03-10', 1000 + seq, 100, 0, 100, 0, 0, 'sale', 'clerk' FROM seq_1_to_100");
            Assert.DoesNotContain(602, DAL_REPORT.Debit_Top(p).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["txt_acc_no"])));
        }

        [Fact]
        public void The_bill_inventory_and_tax_reports_total_the_accounts_bills()
        {
            DataSet inventory = DAL_REPORT.Bill_Inventory(Range(), 0);
            // The first table totals 70 of debits and 70 of credits.
            Assert.Equal(new[] { 70m, 70m }, new[] { "txt_debits", "txt_credits" }.Select(c => Dec(inventory.Tables[0].Rows[0][c])));
            // The third table holds one row per account. Account 602's debits are 70.
            Assert.Equal(70m, Dec(inventory.Tables[2].Select("txt_acc_no = 602")[0]["txt_debits"]));

            // One tax row per bill. Only sale 803 carries tax.
            Assert.Equal(new[] { 0m, 0m, 9.75m }, DAL_REPORT.Tax_Report(Range(), 0).Rows.Cast<DataRow>().Select(r => Dec(r["txt_tax"])));
            DataRow totals = DAL_REPORT.Tax_Report_Syr(Range(), 0).Tables[1].Rows[0];
            // The second table's totals: price 40 + 30 + 70 = 140, discount 5, tax 9.75.
            Assert.Equal(new[] { 140m, 5m, 9.75m }, new[] { "txt_price", "txt_discount", "txt_tax" }.Select(c => Dec(totals[c])));
        }

        [Fact]
        public void The_teacher_statements_run_their_balance_over_the_accounts_lines()
        {
            Parm p = Range();
            p.ACC_IDS = "601";
            p.HEADER = true;
            DataTable details = DAL_REPORT.Account_Teacher_Details(p).Tables[0];
            // The running balance starts at 0, drops to -70 after 702 on March 11, then rises to
            // -20 after 701 on March 12.
            Assert.Equal(new[] { 0m, -70m, -20m }, details.Rows.Cast<DataRow>().Select(r => Dec(r["txt_balance"])));
            // With HEADER set, a second table lists the reported account.
            Assert.Equal(601, Convert.ToInt32(Assert.Single(DAL_REPORT.Account_Teacher_Details(p).Tables[1].Rows.Cast<DataRow>())["id_pk"]));

            p.QUERY_TYPE = 1;
            DataTable total = DAL_REPORT.Account_Teacher_Total(p);
            Assert.Equal(new[] { 0m, -70m, -20m }, total.Rows.Cast<DataRow>().Select(r => Dec(r["txt_balance"])));
            // The first total row is the opening balance, so it has no date.
            Assert.Equal(DBNull.Value, total.Rows[0]["txt_date"]);
            p.HEADER = false;
            // Line by line, 702 gives -70 and 701 gives +50.
            Assert.Equal(new[] { -70m, 50m }, DAL_REPORT.Account_Teacher_Parent_Details(p).Rows.Cast<DataRow>().Select(r => Dec(r["txt_debits"]) - Dec(r["txt_credits"])));
            // The net -20 is shown as 20 in the credits column.
            Assert.Equal(20m, Dec(DAL_REPORT.Account_Teacher_Parent_Total(p).Rows[0]["txt_credits"]));
            DataRow month = DAL_REPORT.Account_Teacher_Parent_Total_Monthly(p).Rows[0];
            // March's single row sums 601's debits of 50 and credits of 70.
            Assert.Equal(new[] { 50m, 70m }, new[] { "txt_debits", "txt_credits" }.Select(c => Dec(month[c])));

            p.ACC_IDS = "601,602";
            p.SHOW_DETAILS = true;
            // Cash's row holds its 50 of debits and 70 of credits.
            DataRow cash = DAL_REPORT.Salmane_Teacher(p).Select("id_pk = 601")[0];
            Assert.Equal(new[] { 50m, 70m }, new[] { "txt_debits", "txt_credits" }.Select(c => Dec(cash[c])));
            DataSet lines = DAL_REPORT.Salmane_Teacher_Details(p);
            // Four voucher lines in all, two per voucher.
            Assert.Equal(4, lines.Tables[0].Rows.Count);
            // The account table's row order is not checked, so the ids are sorted before
            // comparing.
            Assert.Equal(new[] { 601, 602 }, lines.Tables[1].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["id_pk"])).OrderBy(i => i));
        }
    }
}
