/*
 * Checks that focusing the keyword box raises the InputPanel and fits the tab and grid into the
 * space above it. A later search puts both heights back.
 */
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Xunit;

namespace PocketCatalogue.Tests
{
    public class KeyboardTests
    {
        [Fact]
        public void Focus_on_the_keyword_box_fits_the_tab_above_the_panel_and_Go_puts_the_heights_back()
        {
            using (FormDriver driver = new FormDriver())
            {
                TabControl tab = driver.Get<TabControl>("tabMain");
                DataGrid grid = driver.Get<DataGrid>("dgMusic");
                InputPanel panel = driver.Get<InputPanel>("ipMainPanel");

                driver.Search("");
                Assert.False(panel.Enabled);
                driver.Get<TextBox>("txtKeyword").Focus();
                Assert.True(FormDriver.WaitFor(() => panel.Enabled));
                // 188 is 320 less the 26 pixel title bar, the 26 pixel menu bar and the 80 pixel
                // panel.
                Assert.Equal(188, panel.VisibleDesktop.Height);
                Assert.Equal(new[] { 188, 188 }, new[] { tab.Height, grid.Height });

                driver.Search("");
                // With the panel down, the tab gets 268 pixels back, which is 320 less the two
                // bars.
                Assert.Equal(new[] { 268, 216 }, new[] { tab.Height, grid.Height });
            }
        }
    }
}
