/*
 * Tests DAL_DT, which serves many small lists (areas, stores, salesmen, tables, kitchens, taxes,
 * groups, item classes, currencies and points) through the one GENERAL_DT carrier, whose fields
 * each test fills differently. The constructor empties the tables whose counts and single rows the
 * tests assert, so these see only rows made by the running test.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using Xunit;

namespace Tests
{
    public class DtTests
    {
        public DtTests()
        {
            Db.Use();
            Db.Scalar("DELETE FROM Area; DELETE FROM general_four_dt; DELETE FROM stores_four; DELETE FROM salesman_four;" +
                "DELETE FROM currency_four; DELETE FROM pos_points_four; DELETE FROM branches_four; DELETE FROM yearstbl; DELETE FROM journal_voucher_details_four");
        }

        /// <summary>
        /// Converts whatever numeric type the server returns to long, so comparisons with long
        /// literals hold.
        /// </summary>
        static long Count(string sql) { return Convert.ToInt64(Db.Scalar(sql)); }

        /// <summary>
        /// Returns column col of the one row whose idCol equals id. Both sides are converted to int
        /// so a database integer matches a boxed int, and Single throws when no row or several rows
        /// match.
        /// </summary>
        static string Name(DataTable dt, string col, object id, string idCol)
        {
            return dt.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r[idCol]) == Convert.ToInt32(id))[col].ToString();
        }

        [Fact]
        public void A_generic_list_numbers_adds_updates_lists_checks_use_and_deletes()
        {
            // Two rows numbered 4 and 9 sit under different table names, and Generate_New_NO must
            // give 5 for Area and 10 for Zone. So the next number is the highest plus one, counted
            // per table name and not over the whole table.
            Db.Scalar("INSERT INTO general_four_dt VALUES (4, '1', 'Area'), (9, '1', 'Zone')");
            Assert.Equal(5, DAL_DT.Generate_New_NO(new GENERAL_DT { _COMPIRISION = "1", _TABLE_NAME = "Area" }));
            Assert.Equal(10, DAL_DT.Generate_New_NO(new GENERAL_DT { _COMPIRISION = "1", _TABLE_NAME = "Zone" }));

            var gen = new GENERAL_DT { _TABLE_NAME = "Area", _COMPIRISION_NAME = "_type", _COMPIRISION = "1", NAME = "North", YEAR = 2026 };
            int used = DAL_DT.ADD(gen);
            int unused = DAL_DT.ADD(new GENERAL_DT { _TABLE_NAME = "Area", _COMPIRISION_NAME = "_type", _COMPIRISION = "1", NAME = "South", YEAR = 2026 });
            Assert.True(used > 0 && unused > used);
            // UPDATE finds the row by the id the add returned.
            gen.ID = used; gen.NAME = "North 2"; gen._TYPE = 1;
            Assert.True(DAL_DT.UPDATE(gen));
            // GET_ALL returns the id in a column named no and the name in general_name.
            Assert.Equal("North 2", Name(DAL_DT.GET_ALL(gen), "general_name", used, "no"));

            // A store whose group_id holds the area's id counts as a use, so IS_USEDD is true for
            // that area and false for the area that no store points at.
            Db.Scalar("INSERT INTO stores_four (store_name, group_id) VALUES ('s', " + used + ")");
            Assert.True(DAL_DT.IS_USEDD(gen));
            var other = new GENERAL_DT { _TABLE_NAME = "Area", ID = unused, _TYPE = 1 };
            Assert.False(DAL_DT.IS_USEDD(other));
            // For category_account_four the use is looked up in journal_voucher_details_four,
            // whose single column here holds 3.
            Db.Scalar("INSERT INTO journal_voucher_details_four VALUES (3)");
            Assert.True(DAL_DT.IS_USEDD(new GENERAL_DT { _TABLE_NAME = "category_account_four", ID = 3 }));
            Assert.True(DAL_DT.DELETE(other));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM Area"));
        }

        [Fact]
        public void The_fixed_lists_read_their_tables()
        {
            Db.Scalar("INSERT INTO stores_four (store_name, _type) VALUES ('Main', 'Productive'), ('Other', 'Closed');" +
                "INSERT INTO salesman_four (sal_id, sal_name, _state) VALUES (1, 'Sam', '0');" +
                "INSERT INTO pos_points_four (point_name) VALUES ('Till')");
            // Only Main comes back, so the store typed Closed is left out of the list.
            Assert.Equal("Main", Assert.Single(DAL_DT.Store_All_Get().Rows.Cast<DataRow>())["store_name"]);
            // A _state of '0' is shown as the text Disacteive in a state column.
            Assert.Equal("Disacteive", DAL_DT.Salman_All_Get().Rows[0]["state"]);
            Assert.Equal("Till", DAL_DT.Point_All_Get().Rows[0]["point_name"]);
            Assert.Contains("_type", DAL_DT.Category_Account_All_Get().Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        [Fact]
        public void A_salesman_is_added_updated_read_and_deleted_with_his_stores()
        {
            // The later calls address this salesman as 7, the value passed in YEAR.
            int id = DAL_DT.ADD_SALEMAN(new GENERAL_DT { YEAR = 7, NAME = "Sam", SALES_PER = 2.5m });
            Assert.True(id > 0);
            Db.Scalar("INSERT INTO stores_four (store_name) VALUES ('7')");
            // For the update, NAME carries the new store's id as text, and the call must set that
            // store's salesman_id to 7.
            Assert.True(DAL_DT.UPDATE_SALEMAN(new GENERAL_DT { ID = 7, YEAR = 7, NAME = Db.Scalar("SELECT MAX(store_id) FROM stores_four").ToString() }));
            Assert.Equal(7L, Count("SELECT salesman_id FROM stores_four"));
            Assert.Equal(7, DAL_DT.GET_SALMAN(7).ID);
            // An unknown salesman reads back with ID 0 rather than null.
            Assert.Equal(0, DAL_DT.GET_SALMAN(99).ID);

            // Deleting the salesman also clears his id from the store, which leaves NULL there.
            Assert.True(DAL_DT.DELETE_SALEMAN(new GENERAL_DT { ID = 7 }));
            Assert.Equal(0L, Count("SELECT COUNT(*) FROM salesman_four"));
            Assert.Equal(DBNull.Value, Db.Scalar("SELECT salesman_id FROM stores_four"));
        }

        [Fact]
        public void Tables_kitchens_taxes_groups_and_item_classes_are_added_and_updated()
        {
            // Each add returns the new row's id, and each update is checked by reading its column
            // back with raw SQL.
            int t = DAL_DT.ADD_TABLE(new GENERAL_DT { NAME = "T1" });
            Assert.True(DAL_DT.UPDATE_TABLE(new GENERAL_DT { ID = t, NAME = "T2" }));
            Assert.Equal("T2", Db.Scalar("SELECT tbl_name FROM table_four WHERE tbl_id = " + t));

            int k = DAL_DT.ADD_KITCHEN(new GENERAL_DT { NAME = "K1" });
            Assert.True(DAL_DT.UPDATE_KITCHEN(new GENERAL_DT { ID = k, NAME = "K2" }));
            Assert.Equal("K2", Db.Scalar("SELECT kitchen_name FROM kitchen_four WHERE kitchen_id = " + k));

            int x = DAL_DT.ADD_TAX(new GENERAL_DT { NAME = "VAT", FORMUL = "x*0.15", VAL_TYPE = 1 });
            Assert.True(DAL_DT.UPDATE_TAX(new GENERAL_DT { ID = x, NAME = "VAT", FORMUL = "x*0.14", VAL_TYPE = 1 }));
            Assert.Equal("x*0.14", Db.Scalar("SELECT formula FROM taxes_four WHERE tax_id = " + x));

            int g = DAL_DT.Group_Add(new GENERAL_DT { NAME = "G1", PARENT_ID = 0 });
            Assert.True(DAL_DT.Group_update(new GENERAL_DT { ID = g, NAME = "G2", PARENT_ID = 0 }));
            Assert.Equal("G2", Db.Scalar("SELECT main_group_name FROM main_group_four WHERE main_group_id = " + g));

            int c = DAL_DT.Material_Add(new GENERAL_DT { NAME = "C1", SERIAL_NUM = 3, USE_STATE = 1 });
            Assert.True(DAL_DT.Material_Update(new GENERAL_DT { ID = c, NAME = "C2", SERIAL_NUM = 4, USE_STATE = 1 }));
            Assert.Equal(4L, Count("SELECT serial_num FROM item_class_four WHERE class_id = " + c));
        }

        [Fact]
        public void Currencies_take_the_next_number_and_are_updated_and_listed()
        {
            // The table starts empty, so USD takes currency_no 1 and EUR takes 2.
            DAL_DT.CURRENCY_ADD(new GENERAL_DT { _TABLE_NAME = "currency_four", NAME = "USD" });
            int id = DAL_DT.CURRENCY_ADD(new GENERAL_DT { _TABLE_NAME = "currency_four", NAME = "EUR", CURR_BUY = 1.1m });
            Assert.Equal(2L, Count("SELECT currency_no FROM currency_four WHERE no = " + id));
            // The update writes _COMPIRISION ("Euro") into the column named by _COMPIRISION_NAME,
            // on the row whose no is ID.
            Assert.True(DAL_DT.CURRENCY_UPDATE(new GENERAL_DT { _TABLE_NAME = "currency_four", _COMPIRISION_NAME = "currency_name", _COMPIRISION = "Euro", ID = id, _TYPE = 1 }));
            Assert.Equal("Euro", Name(DAL_DT.currency_All_Get(), "currency_name", id, "no"));
            // Two currencies exist, yet this GET_ALL call must list only Euro.
            Assert.Equal("Euro", Assert.Single(DAL_DT.GET_ALL(new GENERAL_DT { _TABLE_NAME = "currency_four", _COMPIRISION = "1" }).Rows.Cast<DataRow>())["currency_name"]);
        }

        [Fact]
        public void Paths_are_added_updated_and_listed_with_their_branch_and_year()
        {
            // One branch and one year row, both with id 1, the year being 2026. PATH_All_Get is
            // expected to join them in.
            Db.Scalar("INSERT INTO branches_four (branch_id, branch_name) VALUES (1, 'B1'); INSERT INTO yearstbl VALUES (1, 2026)");
            int id = DAL_DT.PATH_ADD(new GENERAL_DT { _TABLE_NAME = "pos_points_four", NAME = "P1", YEAR = 1 });
            Db.Scalar("UPDATE pos_points_four SET branch_id = 1, year = 1");
            Assert.True(DAL_DT.PATH_UPDATE(new GENERAL_DT { _TABLE_NAME = "pos_points_four", _COMPIRISION_NAME = "point_name", NAME = "P2", ID = id, POINT_REC_NO = 5 }));
            DataRow r = Assert.Single(DAL_DT.PATH_All_Get().Rows.Cast<DataRow>());
            Assert.Equal("P2", r["point_name"]);
            // The branch name comes back in a column called store_name, and year shows 2026 from
            // yearstbl rather than the stored id 1.
            Assert.Equal("B1", r["store_name"]);
            Assert.Equal(2026, Convert.ToInt32(r["year"]));
            Assert.Equal(5, Convert.ToInt32(r["point_rec_no"]));
        }
    }
}
