/*
 * Runs the built ONLINE_TADAWOLE.exe under mono and checks what it copies from the remote app_db
 * into the local config database, the database that the OleDb classes open for config.mdb.
 */
using System;
using System.Diagnostics;
using Xunit;

namespace Tests
{
    public class OnlineTadawoleTests
    {
        const string Remote = Db.Server + ";Database=app_db";
        const string Local = Db.Server + ";Database=config";

        static void Run()
        {
            // The remote connection string goes in as the first argument, which Program.Main hands
            // to the form.
            var psi = new ProcessStartInfo("mono", "\"" + System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ONLINE_TADAWOLE.exe") + "\" \"" + Remote + "\"")
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                // The program must close by itself within 60 seconds, exit with 0 and print
                // nothing that contains Exception.
                Assert.True(p.WaitForExit(60000), "the program did not close by itself");
                var o = p.StandardError.ReadToEnd() + p.StandardOutput.ReadToEnd();
                Assert.True(p.ExitCode == 0 && !o.Contains("Exception"), o);
            }
        }

        [Fact]
        public void Program_copies_new_fixed_rows_and_the_version_once()
        {
            Db.Scalar("DELETE FROM support_files; DELETE FROM support_post; DELETE FROM support_version; DELETE FROM support_price_post;" +
                "INSERT INTO support_files VALUES (5,'old','u5','2024-01-01',1), (11,'draft','u11','2024-01-02',0), (12,'new','u12','2024-01-03',1);" +
                "INSERT INTO support_post VALUES (1,'p1','s1','2024-01-01',1), (2,'p2','s2','2024-01-02',0);" +
                "INSERT INTO support_version VALUES (42); INSERT INTO support_price_post VALUES ('2024-06-01', 7);", Remote);
            // Locally only file 10 exists at the start; the local support_files rows have one
            // column fewer than the remote ones.
            Db.Scalar("DELETE FROM support_files; DELETE FROM support_post; UPDATE support_version SET ver = 0;" +
                "UPDATE support_price_post SET sup_date = NULL, last_update_no = 0;" +
                "INSERT INTO support_files VALUES (10,'local','u10','2023-12-01');", Local);

            Run();
            // Of remote files 5, 11 and 12, only 12 arrives. File 11 has 0 in its last column, and
            // file 5 has 1 there but an id below the local 10. Posts 1 and 2 meet an empty local
            // table, and only post 1, marked 1, comes over.
            Assert.Equal("10,12", Db.Scalar("SELECT GROUP_CONCAT(id_pk ORDER BY id_pk) FROM support_files", Local));
            Assert.Equal("new", Db.Scalar("SELECT name1 FROM support_files WHERE id_pk = 12", Local));
            Assert.Equal("1", Db.Scalar("SELECT GROUP_CONCAT(id_pk) FROM support_post", Local));
            Assert.Equal(42, Convert.ToInt32(Db.Scalar("SELECT ver FROM support_version", Local)));
            Assert.Equal(7, Convert.ToInt32(Db.Scalar("SELECT last_update_no FROM support_price_post", Local)));
            Assert.Equal(new DateTime(2024, 6, 1), Db.Scalar("SELECT sup_date FROM support_price_post", Local));

            // A second run must copy nothing again.
            Run();
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM support_files", Local)));
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM support_post", Local)));
        }
    }
}
