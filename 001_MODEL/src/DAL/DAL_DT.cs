/*
 * Dispatches the lookup-list operations to the SQL Server or MySQL DAL_DT class. The test on
 * DAL_GENERAL.connection_type is made inside each method, so a change to that shared value takes
 * effect on the very next call. The generic methods Generate_New_NO, ADD, UPDATE, DELETE, GET_ALL
 * and IS_USEDD take one MODEL.GENERAL_DT and leave it to the chosen class to tell which list is
 * meant. The methods in the regions each name their own list. Adds return a plain int and updates
 * and deletes a plain bool, so there is no null result for a refusal as in the account and bill
 * classes.
 */
using System.Data;
using MySql.Data.MySqlClient;
using DAL_DT_SQL = DAL_SQL.DAL_DT;
using DAL_DT_MYSQL = DAL_MYSQL.DAL_DT;

namespace DAL
{
    /// <summary>
    /// Front for lookup lists such as salesmen, stores, categories, points, tables, kitchens,
    /// taxes, groups, materials, currencies and paths. None of these methods is guarded by A5.a100,
    /// so every add, update and delete here reaches the store directly. Each method picks the class
    /// by the same connection_type test.
    /// </summary>
    public class DAL_DT
    {
        /// <summary>
        /// The constructor is empty, because callers use the static members only.
        /// </summary>
        public DAL_DT()
        {

        }

        /// <summary>
        /// This class adds no locking or caching around the number; it comes from the chosen class
        /// on every call.
        /// </summary>
        public static int Generate_New_NO(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.Generate_New_NO(gen);
            else
                return DAL_DT_MYSQL.Generate_New_NO(gen);
        }

        /// <summary>
        /// The int from the chosen class is returned unchanged.
        /// </summary>
        public static int ADD(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.ADD(gen);
            else
                return DAL_DT_MYSQL.ADD(gen);
        }

        public static bool UPDATE(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.UPDATE(gen);
            else
                return DAL_DT_MYSQL.UPDATE(gen);
        }

        /// <summary>
        /// DELETE does not call IS_USEDD itself. A caller that needs that test must make it first
        /// with the same GENERAL_DT.
        /// </summary>
        public static bool DELETE(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.DELETE(gen);
            else
                return DAL_DT_MYSQL.DELETE(gen);
        }

        /// <summary>
        /// The GENERAL_DT passed in is the only input, so the chosen class decides from it which
        /// table and which rows come back.
        /// </summary>
        public static DataTable GET_ALL(MODEL.GENERAL_DT GEN)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.GET_ALL(GEN);
            else
                return DAL_DT_MYSQL.GET_ALL(GEN);
        }

        /// <summary>
        /// IS_USEDD takes the same GENERAL_DT as DELETE, so one model object can be checked and
        /// then deleted.
        /// </summary>
        public static bool IS_USEDD(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.IS_USEDD(gen);
            else
                return DAL_DT_MYSQL.IS_USEDD(gen);
        }

        #region salman

        /// <summary>
        /// There is no filter argument, so the whole list comes back.
        /// </summary>
        public static DataTable Salman_All_Get()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.Salman_All_Get();
            else
                return DAL_DT_MYSQL.Salman_All_Get();
        }

        #endregion

        #region store

        /// <summary>
        /// Like the other list methods here, this takes no argument and returns the DataTable from
        /// the chosen class as is.
        /// </summary>
        public static DataTable Store_All_Get()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.Store_All_Get();
            else
                return DAL_DT_MYSQL.Store_All_Get();
        }

        #endregion

        #region account category

        public static DataTable Category_Account_All_Get()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.Category_Account_All_Get();
            else
                return DAL_DT_MYSQL.Category_Account_All_Get();
        }

        #endregion

        #region work place

        public static DataTable Point_All_Get()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.Point_All_Get();
            else
                return DAL_DT_MYSQL.Point_All_Get();
        }

        #endregion

        #region save man

        /// <summary>
        /// Salesman rows use their own add, update and delete methods rather than the generic ones,
        /// even though they take the same GENERAL_DT type.
        /// </summary>
        public static int ADD_SALEMAN(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.ADD_SALEMAN(gen);
            else
                return DAL_DT_MYSQL.ADD_SALEMAN(gen);
        }

        public static bool UPDATE_SALEMAN(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.UPDATE_SALEMAN(gen);
            else
                return DAL_DT_MYSQL.UPDATE_SALEMAN(gen);
        }

        public static bool DELETE_SALEMAN(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.DELETE_SALEMAN(gen);
            else
                return DAL_DT_MYSQL.DELETE_SALEMAN(gen);
        }

        /// <summary>
        /// GET_SALMAN is the only method in this class that returns a model instead of a DataTable
        /// or a number. The chosen class builds it from sal_id.
        /// </summary>
        public static MODEL.GENERAL_DT GET_SALMAN(int sal_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.GET_SALMAN(sal_id);
            else
                return DAL_DT_MYSQL.GET_SALMAN(sal_id);
        }
        #endregion

        #region table

        /// <summary>
        /// ADD_TABLE returns the int from the chosen class unchanged, like every add here.
        /// </summary>
        public static int ADD_TABLE(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.ADD_TABLE(gen);
            else
                return DAL_DT_MYSQL.ADD_TABLE(gen);
        }

        public static bool UPDATE_TABLE(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.UPDATE_TABLE(gen);
            else
                return DAL_DT_MYSQL.UPDATE_TABLE(gen);
        }

        #endregion

        #region kit

        /// <summary>
        /// The kitchen pair mirrors the table pair: an int from add, a bool from update, and no
        /// gate.
        /// </summary>
        public static int ADD_KITCHEN(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.ADD_KITCHEN(gen);
            else
                return DAL_DT_MYSQL.ADD_KITCHEN(gen);
        }

        public static bool UPDATE_KITCHEN(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.UPDATE_KITCHEN(gen);
            else
                return DAL_DT_MYSQL.UPDATE_KITCHEN(gen);
        }

        #endregion

        #region tax

        /// <summary>
        /// Tax rows are added and updated through their own pair of methods rather than the generic
        /// ADD and UPDATE.
        /// </summary>
        public static int ADD_TAX(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.ADD_TAX(gen);
            else
                return DAL_DT_MYSQL.ADD_TAX(gen);
        }

        public static bool UPDATE_TAX(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.UPDATE_TAX(gen);
            else
                return DAL_DT_MYSQL.UPDATE_TAX(gen);
        }

        #endregion

        #region group material

        /// <summary>
        /// Group_Add and Group_update use a different letter case from the other pairs. Call sites
        /// must match it, since C# names are case-sensitive.
        /// </summary>
        public static int Group_Add(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.Group_Add(gen);
            else
                return DAL_DT_MYSQL.Group_Add(gen);
        }

        public static bool Group_update(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.Group_update(gen);
            else
                return DAL_DT_MYSQL.Group_update(gen);
        }

        #endregion

        #region material

        /// <summary>
        /// Material_Update takes the whole GENERAL_DT, so the chosen class reads the key from the
        /// model and not from a separate argument.
        /// </summary>
        public static bool Material_Update(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.Material_Update(gen);
            else
                return DAL_DT_MYSQL.Material_Update(gen);
        }

        public static int Material_Add(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.Material_Add(gen);
            else
                return DAL_DT_MYSQL.Material_Add(gen);
        }

        #endregion

        #region currency

        /// <summary>
        /// The currency add and update follow the same int and bool pattern as the other lists.
        /// </summary>
        public static int CURRENCY_ADD(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.CURRENCY_ADD(gen);
            else
                return DAL_DT_MYSQL.CURRENCY_ADD(gen);
        }

        public static bool CURRENCY_UPDATE(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.CURRENCY_UPDATE(gen);
            else
                return DAL_DT_MYSQL.CURRENCY_UPDATE(gen);
        }



        /// <summary>
        /// The method name begins with a lowercase c, and callers must write it exactly that way.
        /// </summary>
        public static DataTable currency_All_Get()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.currency_All_Get();
            else
                return DAL_DT_MYSQL.currency_All_Get();
        }

        #endregion

        #region catrgory path

        /// <summary>
        /// PATH_ADD and PATH_UPDATE send path rows through their own methods in the chosen class.
        /// </summary>
        public static int PATH_ADD(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.PATH_ADD(gen);
            else
                return DAL_DT_MYSQL.PATH_ADD(gen);
        }

        public static bool PATH_UPDATE(MODEL.GENERAL_DT gen)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.PATH_UPDATE(gen);
            else
                return DAL_DT_MYSQL.PATH_UPDATE(gen);
        }

        /// <summary>
        /// With no argument, the full path list comes back from the chosen class.
        /// </summary>
        public static DataTable PATH_All_Get()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DT_SQL.PATH_All_Get();
            else
                return DAL_DT_MYSQL.PATH_All_Get();
        }

        #endregion
    }
}
