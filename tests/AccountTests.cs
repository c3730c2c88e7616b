/*
 * Tests of the MySQL account back end (aliased Back) and of DAL_ACCOUNT. The constructor empties
 * the tables before each fact, since xUnit builds a new instance per test. Accounts come from the
 * Account helper. Writes to Back go through Licensed, which lifts the demo check only for that
 * call, while reads go straight to DAL_ACCOUNT. The last fact calls the writes without Licensed
 * and asserts that each returns null and that no row is stored.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using Xunit;
using Back = DAL_MYSQL.DAL_ACCOUNT;

namespace Tests
{
    public class AccountTests
    {
        public AccountTests()
        {
            Db.Use();
            // One call clears accounts, currency balances, definitions, bills and date actions, so
            // counts such as the two left in the delete test depend only on what that test adds.
            Db.Scalar("DELETE FROM ACCOUNT; DELETE FROM ACC_CUR; DELETE FROM ACC_DEF; DELETE FROM BILL; DELETE FROM ACCOUNT_DATE_ACTION");
        }

        /// <summary>
        /// The id and the new id match, so ADD keeps the number. There is one currency-1 row
        /// holding the given amount (0 by default) and one definition row with DAT_DEF_ID 5. The
        /// English name is the name plus " en", which is what the Is_Found checks look up.
        /// </summary>
        static ACCOUNT Account(int id, int parent, string name, decimal amount = 0)
        {
            var cur = new DataTable();
            cur.Columns.Add("CUR_ID"); cur.Columns.Add("AMOUNT");
            cur.Rows.Add(1, amount);
            var defs = new DataTable();
            defs.Columns.Add("DAT_DEF_ID");
            defs.Rows.Add(5);
            return new ACCOUNT { ACC_ID = id, ACC_ID_NEW = id, PARENT_ID = parent, ACC_NAME = name, A_E_NAME = name + " en", O_B_DATE = DateTime.Today, TBL_CUR_AMOUNT = cur, TBL_ACCOUNT_DEFINES = defs };
        }

        // The back end's own demo check is in force unless a test lifts it for its own calls.
        static T Licensed<T>(Func<T> call)
        {
            // The finally block sets the flag back to 1 even when the call throws, so the next
            // unwrapped write meets the demo check again.
            DAL_GENERAL.is_demo_version = 0;
            try { return call(); }
            finally { DAL_GENERAL.is_demo_version = 1; }
        }

        /// <summary>
        /// ADD is expected to return the account's own id, not a status code.
        /// </summary>
        static void Add(ACCOUNT acc) { Assert.Equal(acc.ACC_ID, Licensed(() => Back.ADD(acc))); }

        [Fact]
        public void Accounts_are_numbered_added_updated_moved_and_read()
        {
            Add(Account(1, 0, "Assets"));
            // The one definition row of the helper gives exactly one ACC_DEF row.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM ACC_DEF WHERE ACC_ID = 1")));
            Add(Account(11, 1, "Cash"));
            Assert.Equal(11L, DAL_ACCOUNT.ACCOUNT_ID_GENERATE(1));
            Assert.Equal(11L, DAL_ACCOUNT.ACCOUNT_ID_GENERATE(11));

            ACCOUNT cash = Account(11, 1, "Cash box", 40);
            cash.DESCRIPTION = "till"; cash.TIME = "09:30";
            Assert.Equal(GLOBAL_CONSTS.SQL_VALID, Licensed(() => Back.UPDATE(cash)));
            Add(Account(2, 0, "Liabilities"));
            Assert.True(Licensed(() => Back.UPDATE(11, 2)));

            ACCOUNT got = DAL_ACCOUNT.GET(11);
            Assert.Equal("Cash box", got.ACC_NAME);
            Assert.Equal(2, got.PARENT_ID);
            Assert.Equal("till", got.DESCRIPTION);
            Assert.Equal("09:30", got.TIME);
            Assert.Equal(40m, Convert.ToDecimal(got.TBL_CUR_AMOUNT.Rows[0]["AMOUNT"]));
            // An id with no row reads back as an account whose ACC_ID is SQL_SET (0).
            Assert.Equal(GLOBAL_CONSTS.SQL_SET, DAL_ACCOUNT.GET(99).ACC_ID);

            // Renaming 12 to 13 changes only the leading 12 of the ids below it, and codes their entries under 13.
            ACCOUNT bank = Account(12, 0, "Bank");
            Add(bank);
            // Row 1212 is inserted directly, with an id that starts with 12 and with code E, to be
            // renamed along with account 12.
            Db.Scalar("INSERT INTO ACCOUNT (ACC_ID, PARENT_ID, ACC_CODE) VALUES (1212, 101, 'E')");
            bank.ACC_ID_NEW = 13; bank.ACC_CODE = "K";
            Assert.Equal(GLOBAL_CONSTS.SQL_VALID, Licensed(() => Back.UPDATE(bank)));
            Assert.Equal("K_13", Db.Scalar("SELECT ENT_ACC_CODE FROM ACCOUNT WHERE ACC_ID = 1312"));
        }

        [Fact]
        public void Names_lists_filters_and_lookups_read_the_accounts()
        {
            Add(Account(1, 0, "Assets"));
            ACCOUNT cash = Account(11, 1, "Cash", 50);
            Add(cash);
            Licensed(() => Back.UPDATE(cash));
            // With Cash stored as 11, the check returns true against id 1 and false against 11,
            // its own id.
            Assert.True(DAL_ACCOUNT.ACCOUNT_NAME_CHECK("Cash", 1));
            Assert.False(DAL_ACCOUNT.ACCOUNT_NAME_CHECK("Cash", 11));
            // ID_TO_MODIFY_ALL (-1) compares the English name with every account, so "Cash en" is
            // found. Against 11, the account that owns it, it is not.
            Assert.True(DAL_ACCOUNT.Is_Found(new ACCOUNT { ACC_ID = GLOBAL_CONSTS.ID_TO_MODIFY_ALL }, "Cash en"));
            Assert.False(DAL_ACCOUNT.Is_Found(new ACCOUNT { ACC_ID = 11 }, "Cash en"));
            // The apostrophe in O'Brien checks that both name lookups still match a quoted name.
            Add(Account(13, 0, "O'Brien"));
            Assert.True(DAL_ACCOUNT.ACCOUNT_NAME_CHECK("O'Brien", 1));
            Assert.True(DAL_ACCOUNT.Is_Found(new ACCOUNT { ACC_ID = 11 }, "O'Brien en"));

            // Two decimal places make the DEBIT text of the 50 balance equal 50m formatted as N2
            // in the same culture.
            DAL_GENERAL.current_settings.DECIMAL_PLACES = 2;
            DataRow row = Assert.Single(DAL_ACCOUNT.GetAll("ACCOUNT.PARENT_ID = 1").Rows.Cast<DataRow>());
            Assert.Equal(11, Convert.ToInt32(row["ACC_ID"]));
            Assert.Equal(50m.ToString("N2"), row["DEBIT"]);

            // The substring "ash" matches only Cash among Assets, Cash and O'Brien.
            Assert.Equal("Cash", Assert.Single(DAL_ACCOUNT.Filter("ash", DAL_GENERAL.tbl_ACCOUNT_GET_ALL.Table).Cast<DataRowView>())["ACC_NAME"]);
            Assert.Equal("Cash", DAL_ACCOUNT.Get_By_Number(11).Rows[0]["ACC_NAME"]);
            Assert.Equal(2, DAL_ACCOUNT.ACCOUNTS_IDENTICAL_GET("1,11").Rows.Count);
        }

        [Fact]
        public void Merging_moves_the_bills_of_the_period_to_the_destination()
        {
            // Two bills on account 11 in both columns, one inside the year of the merge and one a
            // year earlier.
            Db.Scalar("INSERT INTO BILL (BILL_DATE, ACCOUNT_ACC_ID, ACCOUNT_ACC_ID_2) VALUES ('2026-03-01', 11, 11), ('2025-03-01', 11, 11)");
            // {0} takes the column name for each of the two conditions, and the dates passed below
            // fill @FROM_DATE and @TO_DATE.
            string cond = "{0} = 11 AND BILL_DATE BETWEEN @FROM_DATE AND @TO_DATE";
            Assert.True(DAL_ACCOUNT.Account_Merg(12, string.Format(cond, "ACCOUNT_ACC_ID"), string.Format(cond, "ACCOUNT_ACC_ID_2"), "0", "", new DateTime(2026, 1, 1), new DateTime(2026, 12, 31)));
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM BILL WHERE ACCOUNT_ACC_ID = 12 AND ACCOUNT_ACC_ID_2 = 12")));
            // The bill outside the range stays on account 11.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM BILL WHERE ACCOUNT_ACC_ID = 11")));
        }

        [Fact]
        public void Delete_removes_a_free_account_and_keeps_one_with_a_balance_or_in_use()
        {
            ACCOUNT free = Account(5, 0, "Free");
            // Clearing the currency row leaves the account with no balance, so DELETE returns
            // SQL_VALID.
            free.TBL_CUR_AMOUNT.Clear();
            Add(free);
            Assert.Equal(GLOBAL_CONSTS.SQL_VALID, Licensed(() => Back.DELETE(free)));
            Assert.Null(DAL_ACCOUNT.GET(5).ACC_NAME);

            ACCOUNT full = Account(6, 0, "Full", 30);
            Add(full);
            Licensed(() => Back.UPDATE(full));
            // The balance of 30 written by UPDATE makes DELETE return SQL_NOTEMPTY and keep the
            // row.
            Assert.Equal(GLOBAL_CONSTS.SQL_NOTEMPTY, Licensed(() => Back.DELETE(full)));

            // Parent ACCOUNT_TYPE_NORMAL (102) gives SQL_RERENCED.
            ACCOUNT used = Account(7, GLOBAL_CONSTS.ACCOUNT_TYPE_NORMAL, "Used");
            Add(used);
            Assert.Equal(GLOBAL_CONSTS.SQL_RERENCED, Licensed(() => Back.DELETE(used)));
            // Full and Used remain.
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM ACCOUNT")));
        }

        [Fact]
        public void Writes_are_refused_while_the_licence_and_demo_checks_are_in_force()
        {
            ACCOUNT acc = Account(8, 0, "Refused");
            // No Licensed wrapper here, so the demo flag is 1 and each write returns null.
            Assert.Null(DAL_ACCOUNT.ADD(acc));
            Assert.Null(DAL_ACCOUNT.UPDATE(acc));
            Assert.Null(DAL_ACCOUNT.UPDATE(8, 1));
            Assert.Null(DAL_ACCOUNT.DELETE(acc));
            Assert.Null(Back.ADD(acc));
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM ACCOUNT")));
        }
    }
}
