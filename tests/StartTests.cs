/*
 * Checks what starting frmMain leaves behind: the database file beside the program with its
 * starting rows, the splash closed, both tabs and the three pictures. It also checks that closing
 * the window early still closes the splash.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PocketCatalogue.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_makes_the_database_beside_the_program_and_closes_the_splash()
        {
            using (FormDriver driver = new FormDriver())
            {
                Assert.True(File.Exists(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "CatalogueDB.sdf")));
                Assert.Equal(2, driver.Count("Albums"));
                Assert.Equal(1, driver.Count("Discs"));
                // The splash closes from its own thread, so the test polls with WaitFor instead of
                // checking at once.
                Assert.True(FormDriver.WaitFor(() => !Application.OpenForms.OfType<frmSplash>().Any()));
                Assert.Equal(new[] { "Search", "Sync" }, driver.Get<TabControl>("tabMain").TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.All(new[] { "pbDisc", "pbComputer", "pbPDA" }, name => Assert.NotNull(driver.Get<PictureBox>(name).Image));
            }
        }

        [Fact]
        public void Closing_the_window_closes_a_splash_that_is_still_up()
        {
            // No FormDriver is used here, so the form is built but never shown.
            frmMain form = new frmMain();
            Assert.True(FormDriver.WaitFor(() => Application.OpenForms.OfType<frmSplash>().Any(f => f.Visible)));
            Assert.NotEqual(System.IntPtr.Zero, form.Handle);
            // Reading Handle above creates the window, yet myDB is still null. The test therefore
            // closes the form before its database is opened, while the splash is up.
            Assert.Null(form.myDB);
            form.Close();
            Assert.True(FormDriver.WaitFor(() => !Application.OpenForms.OfType<frmSplash>().Any()));
        }
    }
}
