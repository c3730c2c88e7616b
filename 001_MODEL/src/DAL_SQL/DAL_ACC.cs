namespace DAL_SQL
{
    /// <summary>
    /// The accounts that hold the statements of what customers and suppliers are owed: the
    /// branch's customers and suppliers accounts.
    /// </summary>
    public class DAL_ACC
    {
        public static int GET_ACC_ID_EntIlAtStaMentsCust(int acc_id)
        {
            return Global_Data.Branch_Accounts_Tree_Const.ACC_ID_CUST;
        }
        public static int GET_ACC_ID_EntIlAtStaMentsSupp(int acc_id)
        {
            return Global_Data.Branch_Accounts_Tree_Const.ACC_ID_SUPPS;
        }
    }
}
