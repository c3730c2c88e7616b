namespace DAL_SQL
{
    /// <summary>
    /// The signed-in branch's settings that SQL Server bills post with: its company, user, box
    /// and tree node, and the accounts of its account tree. The program sets them at sign-in.
    /// </summary>
    public static class Global_Data
    {
        public static int user_id = 0;
        public static int BOX_ID = 0;
        public static int TREE_BRANCHS_NOD = 0;

        public static class Branch_Accounts_Tree_Const
        {
            public static int COM = 0;
            public static int ACC_ID_CUST = 0;
            public static int ACC_ID_SUPPS = 0;
            public static int ACC_ID_COST_CUST_DESC = 0;
            public static int ACC_ID_COST_SUPPS_DESC = 0;
            public static int ACC_ID_COST_FORMS = 0;
            public static int ACC_ID_ReceptionMoney = 0;
            public static int ACC_ID_DeliverMoney = 0;
        }
    }
}
