using System.Data;
using System.Linq;

namespace AL_OTHER
{
    /// <summary>
    /// Builds the menu of items from the item list, their child barcodes and their ingredients.
    /// </summary>
    public class AL_OTHER_GENERAL
    {
        public static DataTable Get_Child_MAT_DT_all(string condition)
        {
            return DAL.DAL_GENERAL.select("SELECT * FROM mat_holder WHERE " + condition);
        }
        /// <summary>
        /// Each item's row, then a copy of it for each child barcode it holds (DTHolder). With
        /// SearchType every row also carries the names of its ingredients (DTINGR) in INGRADENT,
        /// so that a search finds an item by them.
        /// </summary>
        public static DataTable makeShift_BarcodChild(DataTable DT, DataTable DTINGR, DataTable DTHolder, bool SearchType)
        {
            DataTable menu = DT.Copy();
            foreach (DataRow holder in DTHolder.Rows)
                foreach (DataRow mother in DT.Select("MAT_ID_PK = " + holder["MAT_ID_MOTHRE_FK"]))
                {
                    DataRow child = menu.Rows.Add(mother.ItemArray);
                    child["MAT_BARCODE"] = holder["MAT_BARCODE"];
                }
            if (SearchType)
            {
                menu.Columns.Add("INGRADENT", typeof(string));
                foreach (DataRow row in menu.Rows)
                    row["INGRADENT"] = string.Join(", ", DTINGR.Select("MAT_ID_FK = " + row["MAT_ID_PK"]).Select(r => r["INGR_NAME"].ToString()));
            }
            return menu;
        }
    }
}
