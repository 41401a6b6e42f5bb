/*
 * Checks how Database handles failing SQL and a folder that does not exist yet. A FormDriver
 * records each message box caption, which shows which method reported the error.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using Xunit;

namespace PocketCatalogue.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void Bad_sql_shows_its_DB_Error_message_and_returns_the_empty_result()
        {
            using (FormDriver driver = new FormDriver())
            {
                Database db = driver.Form.myDB;
                Assert.Empty(db.ReturnFilledDataSet(null, "SELECT * FROM Nowhere").Tables);
                Assert.Equal(0, db.ReturnInt32FromDatabaseQuery("SELECT COUNT(*) FROM Nowhere"));
                // A query that runs but finds no row also returns 0, yet it shows no box. The
                // expected captions hold only one from ReturnInt32FromDatabaseQuery, the one for
                // the missing table.
                Assert.Equal(0, db.ReturnInt32FromDatabaseQuery("SELECT AlbumID FROM Albums WHERE AlbumID = 0"));
                Assert.Equal(0, db.ExecuteSqlStatement("DELETE FROM Nowhere"));
                // Calling CreateTables again, when the tables already exist, is reported under the
                // plain "DB Error" caption. The two albums the driver's start put in stay in
                // place.
                db.CreateTables();
                Assert.Equal(new[] { "ReturnFilledDataSet - DB Error", "ReturnInt32FromDatabaseQuery - DB Error", "ExecuteSqlStatement - DB Error", "DB Error" }, driver.Messages);
                Assert.Equal(2, driver.Count("Albums"));
            }
        }

        [Fact]
        public void A_file_that_could_not_be_opened_is_opened_on_the_next_call()
        {
            using (FormDriver driver = new FormDriver())
            {
                string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Database db = new Database(folder, frmMain.DatabaseName);
                // With the folder absent, the error is thrown as SqlCeException rather than shown
                // in a box, as the empty Messages check below confirms.
                Assert.Throws<SqlCeException>(() => db.CreateTables());
                Directory.CreateDirectory(folder);
                // The same Database object now succeeds, so a failed open does not block later
                // calls.
                db.CreateTables();
                Assert.Equal(1, db.ExecuteSqlStatement("INSERT INTO Discs (DiscID) VALUES (1)"));
                Assert.Empty(driver.Messages);
                Directory.Delete(folder, true);
            }
        }
    }
}
