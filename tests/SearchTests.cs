/*
 * Runs searches through the keyword box and the Go button. It compares the grid's Artist|Album
 * lines with the two albums a new database holds.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PocketCatalogue.Tests
{
    public class SearchTests
    {
        [Fact]
        public void Go_lists_the_matching_albums_or_every_album_for_a_blank_keyword()
        {
            using (FormDriver driver = new FormDriver())
            {
                // Part of an album name is enough: "CC" finds album CCC by artist BBB, and not
                // album BBB.
                Assert.Equal(new[] { "BBB|CCC" }, driver.Search("CC"));
                Assert.Equal(new[] { "AAA|BBB", "BBB|CCC" }, driver.Search(""));
                DataGridTableStyle style = driver.Get<DataGrid>("dgMusic").TableStyles[0];
                Assert.Equal(new[] { 36, 102, 102 }, style.GridColumnStyles.Cast<DataGridColumnStyle>().Select(c => c.Width));
            }
        }

        [Fact]
        public void A_keyword_with_a_quote_and_spaces_is_cleaned_before_the_search()
        {
            using (FormDriver driver = new FormDriver())
            {
                // A keyword with a quote finds nothing on the starting rows and raises no error
                // box. Spaces around a keyword are trimmed, so "  CCC " still finds CCC.
                Assert.Empty(driver.Search(" O'Brien "));
                Assert.Equal(new[] { "BBB|CCC" }, driver.Search("  CCC "));
                Assert.Empty(driver.Messages);
            }
        }
    }
}
