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
                Assert.Equal(0, db.ExecuteSqlStatement("DELETE FROM Nowhere"));
                db.CreateTables();
                Assert.Equal(new[] { "ReturnFilledDataSet - DB Error", "ReturnInt32FromDatabaseQuery - DB Error", "ExecuteSqlStatement - DB Error", "DB Error" }, driver.Messages);
                Assert.Equal(2, driver.Count("Albums"));
            }
        }
    }
}
