/*
 * Tests manufacturing patterns, manufacturing bills and the order report of DAL_MANFACT against
 * the test database. Before each test, the constructor empties every pattern, bill, input bill,
 * stock, move and order table, so new numbers start at 1 and row counts cover only that test.
 * Pattern builds a full pattern object, which the tests either add directly or turn into a bill by
 * setting bill fields.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using Xunit;

namespace Tests
{
    public class ManfactTests
    {
        static readonly DateTime Day = new DateTime(2026, 4, 2);

        public ManfactTests()
        {
            Db.Use();
            Db.Scalar("TRUNCATE t_manfactory; TRUNCATE t_manfactory_product; TRUNCATE t_manfactory_instance; TRUNCATE t_manfactory_serial;" +
                "TRUNCATE t_manfactory_material; TRUNCATE t_bill; TRUNCATE t_bill_product; TRUNCATE t_bill_instance; TRUNCATE t_bill_serial;" +
                "TRUNCATE t_bill_material; TRUNCATE t_bill_input; TRUNCATE t_bill_input_product; TRUNCATE t_stocke; TRUNCATE t_move; TRUNCATE t_order");
        }

        /// <summary>
        /// Builds a table of untyped string columns from a space-separated list; each row array is
        /// added in column order.
        /// </summary>
        static DataTable Table(string columns, params object[][] rows)
        {
            var dt = new DataTable();
            foreach (string c in columns.Split(' ')) dt.Columns.Add(c);
            foreach (object[] r in rows) dt.Rows.Add(r);
            return dt;
        }

        // One product made of two raw materials.
        static MANFACT Pattern(string notes)
        {
            // MAN_NO takes the next free pattern number when the object is built, so a Pattern
            // call after an add gets the following number. The single order line is 4 chairs at 25
            // for 100, with one instance, one serial and two raw materials, 501 and 502.
            return new MANFACT
            {
                ID_MA = 1, ID_NV = 2, ID_CUST = 3, MAN_NO = DAL_MANFACT.Patern_New_NO(), DATE_MAN = Day, FINAL_PAYMENT_DATE = Day.AddDays(30), NOTES = notes,
                DT_ORDER = Table("ID_ORD ID_ORD_P ORDER_NO ORD_NAME ORD_UNITS ORD_QTY ORD_UNIT_PRICE AMOUNT_LINE TYPE_PRODUCT", new object[] { 1, 10, "P10", "Chair", "pc", 4, 25, 100, 1 }),
                DT_INSTANC = Table("ORD_NO ORD_QTY NOTES", new object[] { 10, 4, "" }),
                DT_SERIAL = Table("PRODUCT_ID ORDER_PRODUCT_ID INSTANCE_ID OPERATION_ID OPERATION_NAME SERIAL_NUMBER BARCODE", new object[] { 10, 1, 1, 1, "cut", "S1", "B1" }),
                DT_MATERIAL = Table("ID_ORD_P PROD_ID MATERIAL_ID", new object[] { 1, 10, 501 }, new object[] { 1, 10, 502 })
            };
        }

        [Fact]
        public void A_pattern_is_numbered_added_updated_read_and_deleted()
        {
            Assert.Equal(1, DAL_MANFACT.Patern_New_NO());
            int id = DAL_MANFACT.PATERN_ADD(Pattern("first")).Value;
            Assert.Equal(2, DAL_MANFACT.Patern_New_NO());
            // Each material row of the pattern becomes one t_manfactory_material row.
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM t_manfactory_material WHERE ID_MAN = " + id)));

            MANFACT changed = Pattern("second");
            changed.ID_MAN = id;
            changed.DT_ORDER.Rows[0]["ORD_QTY"] = 6;
            // The update replaces the pattern's rows: the quantity changes to 6, and the material
            // count stays at 2 instead of doubling.
            Assert.True(DAL_MANFACT.PATERN_UPDATE(changed));
            MANFACT got = DAL_MANFACT.PATERN_GET_BY_ID(id);
            Assert.Equal("second", got.NOTES);
            Assert.Equal(3, got.ID_CUST);
            // The order quantity written as ORD_QTY reads back in a column named QTY.
            Assert.Equal(6m, Convert.ToDecimal(Assert.Single(got.DT_ORDER.Rows.Cast<DataRow>())["QTY"]));
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM t_manfactory_material WHERE ID_MAN = " + id)));

            Assert.True(DAL_MANFACT.PATERN_DELETE(got, ""));
            // A deleted pattern reads back as an object with ID_MAN 0, and its material rows are
            // gone.
            Assert.Equal(0, DAL_MANFACT.PATERN_GET_BY_ID(id).ID_MAN);
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM t_manfactory_material")));
        }

        [Fact]
        public void A_manufacturing_bill_writes_its_input_bill_and_stock_moves_and_is_updated_read_and_deleted()
        {
            int pattern = DAL_MANFACT.PATERN_ADD(Pattern("order")).Value;
            Assert.Equal(1, DAL_MANFACT.Bill_New_NO());
            MANFACT bill = Pattern("bill");
            // The bill is tied to the pattern just added and numbered 1. The input bill is written
            // with it, and output carries the material moves: 8 of 501 at 3 and 4 of 502 at 5.
            bill.ID_MAN = pattern;
            bill.BIL_NUMBER = 1;
            bill.PAY_MONEY = "0";
            var input = new BILL { ID_MA = 1, ID_NV = 2, BIL_NO = 1, DATE_BILL = Day, DATE_USE = Day, PAY_MONEY = 0, NOTES = "in" };
            var output = new BILL { DATE_BILL = Day, ID_NV = 2, NOTES = "out",
                DT_MOVE = Table("PRODUCT_ID QTY PRICE PRODUCT_NO", new object[] { 501, 8, 3, "M501" }, new object[] { 502, 4, 5, "M502" }) };
            // An unrelated input bill is seeded first; the checks below expect it to gain no
            // product rows and to keep its notes through the update.
            Db.Scalar("INSERT INTO t_bill_input (ID_BILL, NOTES) VALUES (100000, 'other')");
            int id = DAL_MANFACT.BILL_ADD(bill, input, output);
            Assert.True(id > 0);
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM t_bill_input_product WHERE ID_BILL = " + id)));
            Assert.Equal(2, DAL_MANFACT.Bill_New_NO());
            // The whole table holds one product row, the one for this bill, and the two output
            // materials give two stock rows and four moves.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM t_bill_input_product")));
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM t_stocke")));
            Assert.Equal(4L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM t_move")));

            bill.ID_BILL = id;
            bill.NOTES = "bill 2";
            Assert.True(DAL_MANFACT.BILL_UPDATE(bill));
            MANFACT got = DAL_MANFACT.BILL_GET_BY_ID(id);
            Assert.Equal("bill 2", got.NOTES);
            Assert.Equal(Day, got.DATE_MAN);
            Assert.Single(got.DT_ORDER.Rows);
            // GROUP_CONCAT skips NULL notes, so after the update the seeded row must be the only
            // input bill with notes.
            Assert.Equal("other", Db.Scalar("SELECT GROUP_CONCAT(NOTES) FROM t_bill_input"));
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM t_bill_material WHERE ID_BILL = " + id)));

            Db.Scalar("DELETE FROM t_manfactory");
            // Reading the bill does not need its pattern row, which was just removed.
            Assert.Equal("bill 2", DAL_MANFACT.BILL_GET_BY_ID(id).NOTES);
            Assert.True(DAL_MANFACT.BILL_DELETE(got, ""));
            // A deleted bill reads back with ID_BILL 0.
            Assert.Equal(0, DAL_MANFACT.BILL_GET_BY_ID(id).ID_BILL);
        }

        [Fact]
        public void The_report_lists_the_orders_of_its_dates_and_factory()
        {
            Db.Scalar("INSERT INTO t_order (DATE_ORD, ORDER_NO, ORD_FACTORY) VALUES ('2026-04-02', 7, 1), ('2026-04-03', 8, 2)");
            // Both orders fall between 2 and 7 April. With ID_FAC left at its default, both
            // factories are listed. ID_FAC 2 keeps only order 8, and a range after both dates
            // lists none.
            Assert.Equal(2, DAL_MANFACT.Manfact_Report(new Parm { DATEMIN = Day, DATEMAX = Day.AddDays(5) }).Rows.Count);
            Assert.Equal(8, Convert.ToInt32(Assert.Single(DAL_MANFACT.Manfact_Report(new Parm { DATEMIN = Day, DATEMAX = Day.AddDays(5), ID_FAC = 2 }).Rows.Cast<DataRow>())["ORDER_NO"]));
            Assert.Empty(DAL_MANFACT.Manfact_Report(new Parm { DATEMIN = Day.AddDays(10), DATEMAX = Day.AddDays(20) }).Rows);
        }
    }
}
