/*
 * Runs the Sync tab against SyncServer on a free local port, reached as the web proxy. It checks
 * the counts the tab shows and that Start Sync copies the server's discs and albums into the local
 * database. It also checks the tab's state when nothing answers.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace PocketCatalogue.Tests
{
    public class SyncTests
    {
        /// <summary>
        /// Binding to port 0 lets the system pick an unused port. The port is released at once so
        /// that SyncServer, or nothing at all, can take that number; another process could claim it
        /// in between.
        /// </summary>
        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // The program's web requests go to this port through the proxy setting, as with http_proxy.
        static void UseProxy(int port)
        {
            // The setting applies to the whole process and stays after the test, so each test here
            // sets its own before it builds the form.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
        }

        // Selects the Sync tab against a stand-in server and waits for its three replies.
        static void OpenSyncTab(FormDriver driver)
        {
            driver.Get<TabControl>("tabMain").SelectedIndex = 1;
            // The test waits for tmrProgress to stop. If it never stops, WaitFor returns false
            // after 30 seconds and the assert fails.
            Assert.True(FormDriver.WaitFor(() => !driver.Get<Timer>("tmrProgress").Enabled));
        }

        static void WithServer(Action<FormDriver> test)
        {
            int port = FreePort();
            // Start reads catalogue.xml before it listens, so the server counts below come from
            // that file.
            HttpListener server = SyncServer.Program.Start(port);
            try
            {
                UseProxy(port);
                using (FormDriver driver = new FormDriver())
                {
                    test(driver);
                    // Any message box shown while the test ran makes it fail here.
                    Assert.Empty(driver.Messages);
                }
            }
            finally
            {
                // Stopping the listener makes SyncServer's pending GetContext throw while
                // IsListening is false, which ends its serving thread.
                server.Stop();
            }
        }

        [Fact]
        public void Sync_tab_shows_the_local_and_the_server_counts()
        {
            WithServer(driver =>
            {
                OpenSyncTab(driver);
                string[] counts = Array.ConvertAll(new[] { "lblDiscsLocal", "lblAlbumsLocal", "lblDiscsServer", "lblAlbumsServer", "lblTracksServer" }, name => driver.Get<Label>(name).Text);
                // The local 1 disc and 2 albums are the new database's starting rows. The server's
                // 2, 3 and 4 are the rows of the Discs, Albums and Tracks tables in catalogue.xml.
                Assert.Equal(new[] { "1", "2", "2", "3", "4" }, counts);
                Assert.True(driver.Get<Button>("cmdSync").Enabled);
                // Each check frees its connection to the server, so the next one gets an answer.
                for (int i = 0; i < 2; i++)
                {
                    Assert.True(new ConnectivityTest().IsWebAccessible());
                }
            });
        }

        [Fact]
        public void Start_Sync_replaces_the_local_discs_and_albums_with_the_server_ones()
        {
            WithServer(driver =>
            {
                OpenSyncTab(driver);
                Button sync = driver.Get<Button>("cmdSync");
                sync.PerformClick();
                // The button is enabled again once the sync has ended, so the test polls for that.
                Assert.True(FormDriver.WaitFor(() => sync.Enabled));
                // These match the server's 2 discs and 3 albums, so the local rows were replaced.
                // Adding to them would give 3 and 5.
                Assert.Equal(new[] { 2, 3 }, new[] { driver.Count("Discs"), driver.Count("Albums") });
                Assert.Equal("", driver.Get<Label>("lblStatusMessage").Text);

                driver.Get<TabControl>("tabMain").SelectedIndex = 0;
                // The quoted name that found nothing on the starting rows now matches a synced
                // album, so a keyword with a quote is still searched for.
                Assert.Equal(new[] { "Fiona O'Brien|Harbour Lights" }, driver.Search("O'Brien"));
            });
        }

        [Fact]
        public void Without_a_server_the_Sync_tab_reads_No_Network_Connectivity()
        {
            // The proxy points at a port with nothing listening, so every web request from the
            // form fails.
            UseProxy(FreePort());
            using (FormDriver driver = new FormDriver())
            {
                driver.Get<TabControl>("tabMain").SelectedIndex = 1;
                // The status is read straight after the tab is selected, with no wait, so it has
                // to be set by the time the selection returns.
                Assert.Equal("No Network Connectivity", driver.Get<Label>("lblStatusMessage").Text);
                Assert.False(driver.Get<Button>("cmdSync").Enabled);
                Assert.False(driver.Get<OpenNETCF.Windows.Forms.GroupBox>("gbServerStats").Enabled);
            }
        }
    }
}
