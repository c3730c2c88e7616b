/*
 * Tests item functions, mostly through the back-end class aliased as Back; the category list, one
 * price update and the refused writes go through the front DAL.DAL_MATERIAL. The constructor
 * deletes the rows of every table it touches, so each test sees only its own items. DELETE leaves
 * the auto-increment counters running, so tests use the ids that the adds return. Item builds an
 * unsaved item with one store and prices 10, 9, 8 and 7, and Children builds one child barcode
 * row.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using MySql.Data.MySqlClient;
using Xunit;
using Back = DAL_MYSQL.DAL_MATERIAL;

namespace Tests
{
    public class MaterialTests
    {
        public MaterialTests()
        {
            Db.Use();
            Db.Scalar("DELETE FROM MATERIAL; DELETE FROM mat_holder; DELETE FROM mat_ingradent; DELETE FROM mat_puch; DELETE FROM mat_sale;" +
                "DELETE FROM mat_trans; DELETE FROM stores; DELETE FROM Bill_Sales; DELETE FROM store_trans");
        }

        /// <summary>
        /// Only the number, name, parent and barcode vary, and nothing is written until Add is
        /// called.
        /// </summary>
        static MATERIAL Item(string number, string name, int parent = 0, string barcode = null)
        {
            var stores = new DataTable();
            stores.Columns.Add("STORE_ID");
            stores.Rows.Add(1);
            return new MATERIAL
            {
                mat_number = number, mat_name = name, MAT_PRENT_ID = parent, MAT_BARCODE = barcode, DTSTORE = stores,
                MAT_CONVERTION = 1, MAT_CURRENCY = 1, MAT_QTY_EACH_UNIT = 10, MAT_ACTIVE = "1", DOS_MAT_ID_FK = 0,
                mat_discount1 = 0, mat_discount2 = 0, mat_discount3 = 0, mat_price1 = 10, mat_price2 = 9, mat_price3 = 8, mat_price4 = 7,
                MAT_COST_PRICE_DATE = DateTime.Today, MAT_DATA_INSERT = DateTime.Today, MAT_DATE_EDIT = DateTime.Today
            };
        }

        static DataTable Children(string barcode)
        {
            var child = new DataTable();
            // MAT_EXPIRE is the only typed column; the others take strings.
            child.Columns.Add("MAT_BARCODE"); child.Columns.Add("MAT_BATCH_NO"); child.Columns.Add("MAT_EXPIRE", typeof(DateTime)); child.Columns.Add("MAT_MANUFACT");
            child.Rows.Add(barcode, "B1", DateTime.Today, "Acme");
            return child;
        }

        /// <summary>
        /// Material_Add returns a nullable id, and .Value throws InvalidOperationException when it
        /// is null, so a refused add fails the test here.
        /// </summary>
        static int Add(MATERIAL m) { return Back.Material_Add(m).Value; }

        [Fact]
        public void The_category_tree_lists_each_item_after_its_parent()
        {
            int root = Add(Item("1000", "Drugs"));
            int child = Add(Item("100001", "Tablets", root));
            Add(Item("10000101", "Aspirin", child));
            DataTable numbered = new DAL.DAL_MATERIAL().CATAGORY_ALL_GET(true);
            // SHOWN_NAME is the parent number, a dash and the item's own number, with an empty
            // parent part for the root, and rows come in tree order. Without numbering, the item
            // name and a dash go in front, as in Tablets-1000-100001.
            Assert.Equal(new[] { "-1000", "1000-100001", "100001-10000101" }, numbered.Rows.Cast<DataRow>().Select(r => (string)r["SHOWN_NAME"]));
            Assert.Equal("Tablets-1000-100001", new DAL.DAL_MATERIAL().CATAGORY_ALL_GET(false).Rows[1]["SHOWN_NAME"]);
        }

        [Fact]
        public void New_numbers_start_at_1000_at_the_top_and_follow_the_parent_below_it()
        {
            Assert.Equal("1000", Back.Generate_New_Number(0));
            int root = Add(Item("1000", "Drugs"));
            Assert.Equal("1001", Back.Generate_New_Number(0));
            // Top-level numbers count up from 1000. Below a parent, a number is the parent number
            // followed by two digits, so the first child of 1000 is 100001 and the next is 100002.
            Assert.Equal("100001", Back.Generate_New_Number(root));
            Add(Item("100001", "Tablets", root));
            Assert.Equal("100002", Back.Generate_New_Number(root));
        }

        [Fact]
        public void An_item_is_added_with_its_child_barcodes_updated_read_and_deleted_unless_used()
        {
            // An item with no fields and an empty store table is refused with null rather than an
            // exception.
            Assert.Null(Back.Material_Add(new MATERIAL { DTSTORE = new DataTable() }));
            MATERIAL m = Item("2000", "Syrup", 0, "111");
            m.DT_CHILD = Children("222");
            m.Child_Count = 1;
            int id = Add(m);

            int count;
            // Material_Get takes a barcode, a number and an id, and each call here gives only one
            // of them; count reports how many items matched.
            MATERIAL got = Back.Material_Get("111", null, null, out count);
            Assert.Equal(1, count);
            Assert.Equal(id, got.MAT_ID_PK);
            Assert.Equal("222", got.DT_CHILD.Rows[0]["MAT_BARCODE"]);
            got.mat_name = "Syrup 2";
            // The update gets the same one-store table that was used when the item was added.
            got.DTSTORE = m.DTSTORE;
            Assert.True(Back.Material_Update(got));
            Assert.Equal("Syrup 2", Back.Material_Get(null, "2000", null, out count).mat_name);
            // This overload changes only the number of the item with the given id.
            Assert.True(Back.Material_Update(id, "2001"));
            Assert.Equal("2001", Back.Material_Get(null, null, id, out count).mat_number);
            MATERIAL bare = Item("2100", "Drops");
            bare.MAT_ID_PK = Add(Item("2100", "Drops"));
            bare.DT_CHILD = Children("333");
            bare.Child_Count = 1;
            // An item saved without child barcodes gains one through a full update.
            Assert.True(Back.Material_Update(bare));
            Assert.Equal("333", Back.Material_Get(null, "2100", null, out count).DT_CHILD.Rows[0]["MAT_BARCODE"]);

            Db.Scalar("INSERT INTO mat_sale (MAT_ID_FK, BILL_ID_FK, MAT_QTY_SMALL) VALUES (" + id + ", 1, 1)");
            // A sale row naming the item makes the delete return null and keep the item. An unused
            // item is deleted, and a later lookup returns an object with id 0 and count 0.
            Assert.Null(Back.Material_Delete(id));
            int unused = Add(Item("3000", "Spare"));
            Assert.True(Back.Material_Delete(unused));
            Assert.Equal(0, Back.Material_Get(null, null, unused, out count).MAT_ID_PK);
            Assert.Equal(0, count);
        }

        [Fact]
        public void A_taken_number_throws_on_add()
        {
            Add(Item("4000", "One"));
            // 1062 is the MySQL duplicate-key error, so a taken number reaches the caller as an
            // exception, not as null.
            Assert.Equal(1062, Assert.Throws<MySqlException>(() => Add(Item("4000", "Two"))).Number);
        }

        [Fact]
        public void Lists_filters_and_checks_find_items_by_name_number_and_barcode()
        {
            MATERIAL m = Item("5000", "Panadol", 0, "555");
            m.DT_CHILD = Children("556");
            m.Child_Count = 1;
            int id = Add(m);
            Add(Item("5001", "Brufen"));
            Db.Scalar("INSERT INTO mat_ingradent VALUES (" + id + ", 'Paracetamol')");

            DataTable menu = Back.Medicin_For_Menu();
            // The menu holds one row per barcode, main and child, and each row carries the
            // ingredient text stored in mat_ingradent.
            Assert.Equal(new[] { "555", "556" }, menu.Select("MAT_ID_PK = " + id).Select(r => r["MAT_BARCODE"].ToString()).OrderBy(b => b));
            Assert.Equal("Paracetamol", menu.Select("MAT_ID_PK = " + id)[0]["INGRADENT"]);

            DataTable all = Back.Material_All_Get("");
            Assert.Equal(2, all.Rows.Count);
            Assert.Equal(10m, Convert.ToDecimal(all.Select("MAT_ID_PK = " + id)[0]["PRICE"]));
            Assert.Equal("Brufen", Assert.Single(Back.Filter("bruf", all).Cast<DataRowView>())["MAT_NAME"]);
            // Filter matches part of the name regardless of case; a text containing [ gives no
            // rows instead of an exception.
            Assert.Empty(Back.Filter("bruf [", all).Cast<DataRowView>());

            Assert.Equal(id, Convert.ToInt32(Assert.Single(Back.MATERIAL_BARCODE_CHECK("556").Rows.Cast<DataRow>())["MAT_ID_PK"]));
            Assert.Equal("Panadol", Back.Medicin_Get_by_code("555").Rows[0]["MAT_NAME"]);
            // The exists checks leave out the given id, so an item's own name or number does not
            // count as taken.
            Assert.True(Back.Material_Name_Exisit("Brufen", id, 0));
            Assert.False(Back.Material_Name_Exisit("Panadol", id, 0));
            Assert.True(Back.Material_Number_Exisit("5001", id));
            Assert.False(Back.Material_Number_Exisit("5000", id));
        }

        [Fact]
        public void Balances_count_what_was_bought_less_what_was_sold()
        {
            int id = Add(Item("6000", "Gauze"));
            Db.Scalar("INSERT INTO stores VALUES (1, 'Main', 0), (2, 'Shop', 1);" +
                "INSERT INTO mat_puch (MAT_ID_FK, BILL_ID_FK, STORE_ID_FK, STORE_ID_PK, MAT_QTY_SMALL, BILL_DATE) VALUES (" + id + ", 1, 1, 1, 10, '2026-01-01'), (" + id + ", 2, 1, 1, 5, '2026-03-01');" +
                "INSERT INTO mat_sale (MAT_ID_FK, BILL_ID_FK, STORE_ID_FK, MAT_QTY_SMALL, MAT_QTY_SMALL_RETURN, BILL_DATE) VALUES (" + id + ", 3, 1, 4, 0, '2026-02-01')");
            // Up to 2026-02-15 the item was bought 10 and sold 4, giving 6; the current balance is
            // all 15 bought less the 4 sold, giving 11.
            Assert.Equal(6m, Back.Material_Balance_In_Date(id, new DateTime(2026, 2, 15)));
            Assert.Equal(10m, Back.Material_Balance_In_STORE(id, 1, 2));
            Assert.Equal(11m, Back.Material_Balance_NOW(id, 3));
            Assert.Equal(15m, Back.Material_Balance_In_STORES(id, "1", DateTime.Today));
            Assert.Equal(15m, Back.Material_Balance_In_STORES_Link(id, "", DateTime.Today));
        }

        [Fact]
        public void Merging_moves_the_purchases_of_the_period_and_prices_are_read_and_set()
        {
            int from = Add(Item("7000", "Old"));
            int to = Add(Item("7001", "New"));
            Db.Scalar("INSERT INTO mat_puch (MAT_ID_FK, BILL_ID_FK, MAT_QTY_SMALL, BILL_DATE) VALUES (" + from + ", 1, 1, '2026-01-10'), (" + from + ", 2, 1, '2025-01-10')");
            // The merge moves the purchases selected by the filter fragment to the target item,
            // but only those dated within the period, so the 2025 row stays with the old item.
            Assert.True(Back.Material_Merg(to, " AND MAT_ID_FK = " + from, null, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31)));
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM mat_puch WHERE MAT_ID_FK = " + to)));

            MATERIAL m = Item("7002", "Priced");
            m.MAT_CURRENCY = 2;
            // With MAT_CURRENCY 2 and the 2m argument, the four prices 10, 9, 8 and 7 come out
            // halved; the second call instead expects them divided by the 10 pieces per unit.
            Assert.Equal(new decimal?[] { 5m, 4.5m, 4m, 3.5m }, Back.MATERIAL_Prices_Get(m, 1, 1, 2m, 0));
            Assert.Equal(new decimal?[] { 1m, 0.9m, 0.8m, 0.7m }, Back.MATERIAL_Prices_Get(Item("7003", "Piece"), 2, 1, 1m, 0));

            Assert.True(Back.Material_Prices_Update(from + "," + to, 1, "MAT_PRICE1 * 2", 0));
            // The id list is comma-separated. Price index 1 writes MAT_PRICE2, here 10 times 2,
            // and index 0 below writes MAT_PRICE1.
            Assert.Equal(20m, Convert.ToDecimal(Db.Scalar("SELECT MAT_PRICE2 FROM MATERIAL WHERE MAT_ID_PK = " + to)));

            // A formula may name a price in braces; rounding 1 takes the last digit of the new price to 0 or 10.
            Db.Scalar("UPDATE MATERIAL SET MAT_PRICE1 = IF(MAT_ID_PK = " + from + ", 2500, 3300)");
            Assert.True(DAL.DAL_MATERIAL.Material_Prices_Update(from + "," + to, 0, "{" + DAL_GENERAL.PRICE1 + "} * 0.8", 0));
            // Only the two items added in this test exist, in id order: 2500 and 3300 times 0.8
            // give 2000 and 2640, unrounded because rounding is 0.
            Assert.Equal(new[] { 2000m, 2640m }, Db.Query("SELECT MAT_PRICE1 FROM MATERIAL ORDER BY MAT_ID_PK").Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r[0])));
            Db.Scalar("UPDATE MATERIAL SET MAT_PRICE1 = IF(MAT_ID_PK = " + from + ", 2500, 3300)");
            Assert.True(DAL.DAL_MATERIAL.Material_Prices_Update(from + "," + to, 0, "MAT_PRICE1 * 0.798", 1));
            // With rounding 1, 2500 times 0.798 is 1995, whose last digit 5 goes up to 2000, and
            // 3300 times 0.798 is 2633.4, which goes down to 2630.
            Assert.Equal(new[] { 2000m, 2630m }, Db.Query("SELECT MAT_PRICE1 FROM MATERIAL ORDER BY MAT_ID_PK").Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r[0])));
        }

        [Fact]
        public void The_front_refuses_item_writes_while_the_licence_check_refuses()
        {
            // The front returns null for every item write here, and nothing reaches the MATERIAL
            // table.
            Assert.Null(DAL.DAL_MATERIAL.Material_Add(Item("8000", "Refused")));
            Assert.Null(DAL.DAL_MATERIAL.Material_Update(Item("8000", "Refused")));
            Assert.Null(DAL.DAL_MATERIAL.Material_Update(1, "8001"));
            Assert.Null(DAL.DAL_MATERIAL.Material_Delete(1));
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM MATERIAL")));
        }
    }
}
