/*
 * Tests DAL_TRANSPORT on headers in transport and their lines in transport_details. Company 606
 * marks this class's rows, and the constructor deletes their details before the headers that the
 * details point to.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using Xunit;

namespace Tests
{
    public class TransportTests
    {
        const int Company = 606;

        public TransportTests()
        {
            Db.Use();
            Db.Scalar("DELETE FROM transport_details WHERE TRSD_trs_id_fk IN (SELECT TRS_id_pk FROM transport WHERE TRS_cmpny_id_fk = 606);" +
                "DELETE FROM transport WHERE TRS_cmpny_id_fk = 606");
        }

        /// <summary>
        /// Builds a details table with object columns, so DBNull and values of any type, wrong ones
        /// included, reach the DAL unchanged.
        /// </summary>
        static DataTable Details(params object[][] rows)
        {
            var dt = new DataTable();
            foreach (var c in new[] { "TRSD_grweh_id_fk", "TRSD_trs_id_fk", "TRSD_truck", "TRSD_trailer_id", "TRSD_state_id_from", "TRSD_qty", "TRSD_flow" })
                dt.Columns.Add(c, typeof(object));
            foreach (var r in rows) dt.Rows.Add(r);
            return dt;
        }

        [Fact]
        public void New_number_is_taken_by_the_next_transport_and_checked_against_others()
        {
            // TRANSPORT_NEW_NO gives the number that the next add takes, and afterwards moves on
            // by one.
            int no = DAL.DAL_TRANSPORT.TRANSPORT_NEW_NO();
            int id = DAL.DAL_TRANSPORT.TRANSPORT_ADD(new TRANSPORT { CMPNY_ID_FK = Company, TRS_NOTE = "n", DT_DETAILS = Details() });
            Assert.Equal(no, DAL.DAL_TRANSPORT.TRANSPORT_GET_BY_ID(id).TRS_NUMBER);
            Assert.Equal(no + 1, DAL.DAL_TRANSPORT.TRANSPORT_NEW_NO());
            // CHECK_BILL_NO_EXIT is true when another transport holds the number. It is true with
            // no exclusion, false when the holder's own id is excluded, and false for the unused
            // no + 1.
            Assert.True(DAL.DAL_TRANSPORT.CHECK_BILL_NO_EXIT(no, 0));
            Assert.False(DAL.DAL_TRANSPORT.CHECK_BILL_NO_EXIT(no, id));
            Assert.False(DAL.DAL_TRANSPORT.CHECK_BILL_NO_EXIT(no + 1, 0));
        }

        [Fact]
        public void Add_update_get_and_delete_a_transport_with_its_details()
        {
            int id = DAL.DAL_TRANSPORT.TRANSPORT_ADD(new TRANSPORT
            {
                CMPNY_ID_FK = Company, TRS_FLOW = 2, TRS_NOTE = "first", TRS_USER = 1,
                DT_DETAILS = Details(new object[] { 11, DBNull.Value, "T1", 5, 1, 2.5m, 1 }, new object[] { 12, DBNull.Value, "T2", 6, 1, 4m, 1 })
            });
            Assert.True(id > 0);
            TRANSPORT got = DAL.DAL_TRANSPORT.TRANSPORT_GET_BY_ID(id);
            Assert.Equal(id, got.TRS_ID);
            Assert.Equal(Company, got.CMPNY_ID_FK);
            Assert.Equal(2, got.TRS_FLOW);
            Assert.Equal("first", got.TRS_NOTE);
            Assert.Equal(2, got.DT_DETAILS.Rows.Count);
            // The details were given a DBNull header id, yet their sum under the new id is 2.5 + 4
            // = 6.5, so the add fills the id in.
            Assert.Equal(6.5m, Convert.ToDecimal(Db.Scalar("SELECT SUM(TRSD_qty) FROM transport_details WHERE TRSD_trs_id_fk = " + id)));

            got.TRS_NOTE = "second";
            got.DT_DETAILS = Details(new object[] { 13, id, "T3", 7, 2, 1m, 3 });
            Assert.True(DAL.DAL_TRANSPORT.TRANSPORT_UPDATE(got));
            got = DAL.DAL_TRANSPORT.TRANSPORT_GET_BY_ID(id);
            Assert.Equal("second", got.TRS_NOTE);
            Assert.Equal(13, Convert.ToInt32(Assert.Single(got.DT_DETAILS.Rows.Cast<DataRow>())["TRSD_grweh_id_fk"]));

            Assert.True(DAL.DAL_TRANSPORT.TRANSPORT_DELETE(id));
            got = DAL.DAL_TRANSPORT.TRANSPORT_GET_BY_ID(id);
            // A deleted transport reads back with TRS_ID int.MinValue and an empty, not null,
            // details table.
            Assert.Equal(int.MinValue, got.TRS_ID);
            Assert.Empty(got.DT_DETAILS.Rows);
        }

        [Fact]
        public void A_failing_detail_rolls_the_whole_add_back()
        {
            // The second line's trailer value "not a number" makes its insert fail. The add
            // returns WESTATE_GENERAL_ERROR and no header for company 606 remains, so the header
            // and the first line go back with it.
            int result = DAL.DAL_TRANSPORT.TRANSPORT_ADD(new TRANSPORT
            {
                CMPNY_ID_FK = Company,
                DT_DETAILS = Details(new object[] { 11, DBNull.Value, "T1", 5, 1, 1m, 1 }, new object[] { 12, DBNull.Value, "T2", "not a number", 1, 1m, 1 })
            });
            Assert.Equal(DAL_GENERAL.WESTATE_GENERAL_ERROR, result);
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM transport WHERE TRS_cmpny_id_fk = 606")));
        }
    }
}
