/*
 * Holds the loaded vouchers, plus two tables that collect by merge all their line rows and all
 * their summary rows.
 */
using System.Collections.Generic;
using System.Data;
using MODEL;

namespace DAL
{
    public class DebitCollection
    {
        public List<Debit> Items { get; } = new List<Debit>();
        public DataTable TOTAL_DET_SER_DT { get; set; } = new DataTable();
        public DataTable TOTAL_MASTER_SER_DT { get; set; } = new DataTable();
    }
}
