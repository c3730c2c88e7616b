/*
 * Builds a hierarchical material category list from the MATERIAL table and routes every other
 * material operation to a backend chosen by DAL_GENERAL.connection_type: 1 selects
 * DAL_MYSQL.DAL_MATERIAL, and any other value selects DAL_SQL.DAL_MATERIAL. The category list is
 * the only logic done here. CATAGORY_ALL_GET resets the instance table DT_CATAGORY, reads
 * undeleted rows through DAL_GENERAL.select, and has PopulateTreeView fill the table depth first,
 * starting from parent id 0. The add, update and delete methods first call MAIN.check_valid with
 * Constants.PROJECT_CODE; if that fails they return null without touching either backend. The read
 * and balance methods skip that check.
 */
using MODEL;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DAL_MySql = DAL_MYSQL.DAL_MATERIAL;
using DAL_SqlServer = DAL_SQL.DAL_MATERIAL;

namespace DAL
{
    public class DAL_MATERIAL
    {
        /// <summary>
        /// This result table is shared by CATAGORY_ALL_GET and the recursive PopulateTreeView. It
        /// is per instance, so the category list needs an object, while the other members are
        /// static.
        /// </summary>
        DataTable DT_CATAGORY = new DataTable();

        #region MENU

        /// <summary>
        /// show_number chooses the SHOWN_NAME layout described at the SHOWN_NAME assignment in
        /// PopulateTreeView. The returned table is the same object held in DT_CATAGORY until the
        /// next call replaces it.
        /// </summary>
        public DataTable CATAGORY_ALL_GET(bool show_number)
        {

            // A new table on each call keeps rows from an earlier call from being returned again.
            DT_CATAGORY = new DataTable();
            DataColumn _name1 = DT_CATAGORY.Columns.Add("MAT_ID_PK", typeof(int));
            DataColumn _name2 = DT_CATAGORY.Columns.Add("MAT_NAME", typeof(string));
            DataColumn _name3 = DT_CATAGORY.Columns.Add("SHOWN_NAME", typeof(string));

            // Only rows with MAT_DELETE_YN=0 are loaded. A child whose parent is excluded is never
            // reached by the walk unless its own PARENT_ID is 0.
            string mat_select = "select * from MATERIAL where MAT_DELETE_YN=0";
            DataTable folders =DAL_GENERAL.select(mat_select);
            // Starting from parent 0 with an empty parent name makes the top level those rows
            // whose PARENT_ID converts to 0 through DAL_GENERAL.To_Int.
            PopulateTreeView(0, folders, show_number, "");

            return DT_CATAGORY;
        }
        /// <summary>
        /// This is a depth-first walk. Each row whose PARENT_ID matches parentID is added, and its
        /// children follow right after it, so every node comes before its subtree, in query row
        /// order. Each call scans all of folders, so the work grows with the row count times the
        /// number of nodes visited.
        /// </summary>
        protected void PopulateTreeView( int parentID, DataTable folders, bool show_number , string parent_name)
        {
          
            foreach (DataRow folder in folders.Rows)
            {
                if (DAL_GENERAL.To_Int(folder["PARENT_ID"]) == parentID)
                {
                    
                    DataRow childNode = DT_CATAGORY.NewRow();
                    childNode["MAT_ID_PK"] = DAL_GENERAL.To_String(folder["MAT_ID_PK"]);
                    // With show_number, the name is the parent's SHOWN_NAME, a dash and the row's
                    // own SHOWN_NAME, with trailing spaces trimmed: parent "01" and row "03" give
                    // "01-03", and a top-level "01" gives "-01". Otherwise the format joins
                    // MAT_NAME, the parent name and SHOWN_NAME with dashes, e.g. "Bolt-01-03", or
                    // "Bolt--01" at the top level.
                    if( show_number)
                    childNode["SHOWN_NAME"] = (parent_name + "-" + DAL_GENERAL.To_String(folder["SHOWN_NAME"])).TrimEnd();
                    else
                    childNode["SHOWN_NAME"] = string.Format("{0}-{1}-{2}", DAL_GENERAL.To_String(folder["MAT_NAME"]), parent_name, DAL_GENERAL.To_String(folder["SHOWN_NAME"]));
                    childNode["MAT_NAME"] = folder["MAT_NAME"];
                    this.DT_CATAGORY.Rows.Add(childNode);
                    // The child receives only this row's own SHOWN_NAME, not the built-up path, so
                    // a grandchild's name shows only its immediate parent's part.
                    this.PopulateTreeView( DAL_GENERAL.To_Int(folder["MAT_ID_PK"]), folders,   show_number, DAL_GENERAL.To_String(folder["SHOWN_NAME"]));
                }
            }
        }

        #endregion

        #region Material

        public static string Generate_New_Number(int parent_id)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Generate_New_Number(parent_id);
            return DAL_SqlServer.Generate_New_Number(parent_id);
        }
        public static int? Material_Add(MATERIAL m)
        {
            // Returning null rather than false tells the caller that the check failed and no
            // backend was called.
            if (!MAIN.check_valid(Constants.PROJECT_CODE)) return null;
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Add(m);
            return DAL_SqlServer.Material_Add(m);
        }
        public static bool? Material_Update(MATERIAL m)
        {
            if (!MAIN.check_valid(Constants.PROJECT_CODE)) return null;
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Update(m);
            return DAL_SqlServer.Material_Update(m);
        }
        /// <summary>
        /// This overload sends only mat_id and new_number to the backend, behind the same check as
        /// the other writes.
        /// </summary>
        public static bool? Material_Update(int mat_id, string new_number)
        {
            if (!MAIN.check_valid(Constants.PROJECT_CODE)) return null;
            
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Update(mat_id, new_number);
            return DAL_SqlServer.Material_Update(mat_id, new_number);
        }
        public static bool? Material_Delete(int id)
        {
            if (!MAIN.check_valid(Constants.PROJECT_CODE)) return null;
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Delete(id);
            return DAL_SqlServer.Material_Delete(id);
        }
        /// <summary>
        /// barcode, number and id are all passed through, and count is set by whichever backend
        /// runs.
        /// </summary>
        public static MATERIAL Material_Get(string barcode, string number, int? id, out int count)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Get(barcode, number, id, out count);
            else return DAL_SqlServer.Material_Get(barcode, number, id, out count);
        }
        public static DataTable Medicin_For_Menu()
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Medicin_For_Menu();
            return DAL_SqlServer.Medicin_For_Menu();
        }
        public static DataTable Material_All_Get(string cond)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_All_Get(cond);
            return DAL_SqlServer.Material_All_Get(cond);
        }
        public static DataView Filter(string search, DataTable dt)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Filter(search, dt);
            return DAL_SqlServer.Filter(search, dt);
        }
        public static DataTable MATERIAL_BARCODE_CHECK(string MAT_BARCODE)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.MATERIAL_BARCODE_CHECK(MAT_BARCODE);
            return DAL_SqlServer.MATERIAL_BARCODE_CHECK(MAT_BARCODE);
        }
        public static DataTable Medicin_Get_by_code(string MAT_BARCODE)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Medicin_Get_by_code(MAT_BARCODE);
            return DAL_SqlServer.Medicin_Get_by_code(MAT_BARCODE);
        }
        public static bool Material_Name_Exisit(string MAT_NAME, int MAT_ID_PK, int PARENT_ID)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Name_Exisit(MAT_NAME, MAT_ID_PK, PARENT_ID);
            return DAL_SqlServer.Material_Name_Exisit(MAT_NAME, MAT_ID_PK, PARENT_ID);
        }
        public static bool Material_Number_Exisit(string MAT_NUMBER, int mat_id_pk)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Number_Exisit(MAT_NUMBER, mat_id_pk);
            return DAL_SqlServer.Material_Number_Exisit(MAT_NUMBER, mat_id_pk);
        }
        /// <summary>
        /// The balance queries below are relayed without the MAIN.check_valid gate that the write
        /// methods use.
        /// </summary>
        public static decimal Material_Balance_In_Date(int med_id, DateTime to_date)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Balance_In_Date(med_id, to_date);
            return DAL_SqlServer.Material_Balance_In_Date(med_id, to_date);
        }
        public static decimal Material_Balance_In_STORE(int med_id, int str_id_pk, int BIL_ID)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Balance_In_STORE(med_id, str_id_pk, BIL_ID);
            return DAL_SqlServer.Material_Balance_In_STORE(med_id, str_id_pk, BIL_ID);
        }
        public static decimal Material_Balance_NOW(int med_id, int bil_id)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Balance_NOW(med_id, bil_id);
            return DAL_SqlServer.Material_Balance_NOW(med_id, bil_id);
        }
        public static decimal Material_Balance_In_STORES(int med_id, string STR_IDS, DateTime TO_DATE)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Balance_In_STORES(med_id, STR_IDS, TO_DATE);
            return DAL_SqlServer.Material_Balance_In_STORES(med_id, STR_IDS, TO_DATE); 
        }
        public static decimal Material_Balance_In_STORES_Link(int med_id, string STR_IDS, DateTime TO_DATE)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Balance_In_STORES_Link(med_id, STR_IDS, TO_DATE);
            return DAL_SqlServer.Material_Balance_In_STORES_Link(med_id, STR_IDS, TO_DATE);
        }
        /// <summary>
        /// Both condition strings and the date range pass straight through. Unlike the add, update
        /// and delete methods, this call is not gated by MAIN.check_valid.
        /// </summary>
        public static bool Material_Merg(int med_id_destination, string cond, string cond_transport, DateTime from_date, DateTime to_date)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Merg(med_id_destination, cond, cond_transport, from_date, to_date);
            return DAL_SqlServer.Material_Merg(med_id_destination, cond, cond_transport,from_date,to_date);
        }
        /// <summary>
        /// The length and meaning of each slot in the returned array of nullable prices are set by
        /// the backend.
        /// </summary>
        public static decimal?[] MATERIAL_Prices_Get(MATERIAL mat, int unit, int bill_cur_id , decimal bill_cur_price, int acc_id)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql. MATERIAL_Prices_Get(mat, unit,bill_cur_id, bill_cur_price, acc_id);
            return DAL_SqlServer.MATERIAL_Prices_Get(mat, unit, bill_cur_id, bill_cur_price, acc_id);
        }
        /// <summary>
        /// mat_ids and equal are strings passed as given, along with price_type and round_type.
        /// </summary>
        public static bool Material_Prices_Update(string mat_ids, int price_type, string equal, int round_type)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Material_Prices_Update(mat_ids, price_type, equal, round_type);
            return DAL_SqlServer.Material_Prices_Update(mat_ids, price_type, equal, round_type);
        }
        #endregion


    }
}
