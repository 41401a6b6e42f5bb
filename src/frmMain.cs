/*
 * Shows a splash screen on a second thread while the form builds its controls, then creates the
 * local database and closes the splash. The form has two tabs: a keyword search that binds results
 * to a grid, and a sync tab. Opening the sync tab tests connectivity, shows local counts and
 * starts three asynchronous web service count calls; each callback sets its own flag, and the one
 * that finds all three flags set enables the sync button and stops the timer. The sync button
 * starts one asynchronous download whose callback replaces the local Discs and Albums rows. A
 * timer bounces the progress bar while calls run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using OpenNETCF.Windows.Forms;
using OpenNETCF.Drawing;
using PocketCatalogue.SyncService;

namespace PocketCatalogue
{
	public class frmMain : Form
	{
		/// <summary>
		/// The assembly's CodeBase is a URI; LocalPath turns it into a file path, and
		/// GetDirectoryName removes the executable's name, leaving its folder.
		/// </summary>
		public static string PathToDatabase = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
		/// <summary>
		/// Starts with the separator character, so no separator needs adding when it follows a
		/// directory path.
		/// </summary>
		public static string DatabaseName = System.IO.Path.DirectorySeparatorChar + "CatalogueDB.sdf";

		/// <summary>
		/// Passed to the splash form's constructor.
		/// </summary>
		const int  kSplashUpdateInterval_ms  = 200;  // Polling rate
		const int  kMinAmountOfSplashTime_ms = 2000; // Least amount of time splash will be displayed.

		public Database myDB;
		
		//Track if return values are returned from Web Service call.
		bool bDiscCountReturned = false;
		bool bAlbumCountReturned = false;
		bool bTrackCountReturned = false;

		/// <summary>
		/// Cleared by cmdSync_Click before the download starts and set once EndGetDiscsAndAlbums
		/// returns.
		/// </summary>
		bool bDiscAndAlbumsReturned = false;
		/// <summary>
		/// Direction of the progress bar bounce in tmrProgress_Tick: true counts up, false counts
		/// down.
		/// </summary>
		bool progressForward = true;
		/// <summary>
		/// A true result is kept and stops later connectivity tests; a false result means the test
		/// runs again on the next visit to the sync tab.
		/// </summary>
		bool bConnectivityStatus = false;

		/// <summary>
		/// Static so the static thread entry StartSplashScreen can set it. Null means no splash is
		/// showing, which OnPaint and CloseSplash both check.
		/// </summary>
		static frmSplash fSplash = null;

		private System.Windows.Forms.MainMenu mnuMainMenu;
		private Microsoft.WindowsCE.Forms.InputPanel ipMainPanel;
		private System.Windows.Forms.Label lblSearch;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabSearch;
		private System.Windows.Forms.TabPage tabSync;
		private OpenNETCF.Windows.Forms.TextBoxEx txtKeyword;
		private OpenNETCF.Windows.Forms.ButtonEx cmdSearch;
		private System.Windows.Forms.PictureBox pbDisc;
		private System.Windows.Forms.DataGrid dgMusic;
		private OpenNETCF.Windows.Forms.GroupBox gbLocalStats;
		private System.Windows.Forms.Label lblAlbumsLocal;
		private System.Windows.Forms.Label lblAlbumCountLocal;
		private System.Windows.Forms.Label lblDiscsLocal;
		private System.Windows.Forms.Label lblDiscCountLocal;
		private OpenNETCF.Windows.Forms.GroupBox gbServerStats;
		private System.Windows.Forms.Label lblDiscsServer;
		private System.Windows.Forms.Label lblDiscCountServer;
		private System.Windows.Forms.Label lblAlbumsServer;
		private System.Windows.Forms.Label lblAlbumCountServer;
		private System.Windows.Forms.Label lblTracksServer;
		private System.Windows.Forms.Label lblTrackCountServer;
		private System.Windows.Forms.PictureBox pbComputer;
		private OpenNETCF.Windows.Forms.ProgressBarEx prbTransferProgressBar;
		private System.Windows.Forms.Timer tmrProgress;
		private System.Windows.Forms.PictureBox pbPDA;
		private System.Windows.Forms.Label lblStatusMessage;
		private System.Windows.Forms.Button cmdSync;

		/// <summary>
		/// Heights restored by ipMainPanel_EnabledChanged when the input panel is disabled.
		/// </summary>
		private int TabOriginalHeight;
		private int DataGridOriginalHeight;
		private System.Drawing.Rectangle VisibleRect;
		private System.Drawing.Rectangle BoundsRect;
		
		public frmMain()
		{
			// Started before InitializeComponent so the splash is visible while the controls are
			// built.
			Thread th = new Thread(new ThreadStart(StartSplashScreen));
			th.Start();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//Catch startup values
			TabOriginalHeight = this.tabMain.Height;
			// Read after InitializeComponent because the sizes are set there: 268 for the tab
			// control and 216 for the grid.
			DataGridOriginalHeight = this.dgMusic.Height;

			//Catch InputPanel Relationships
			VisibleRect = ipMainPanel.VisibleDesktop; 
			BoundsRect = ipMainPanel.Bounds; 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.lblSearch = new System.Windows.Forms.Label();
			this.txtKeyword = new OpenNETCF.Windows.Forms.TextBoxEx();
			this.cmdSearch = new OpenNETCF.Windows.Forms.ButtonEx();
			this.dgMusic = new System.Windows.Forms.DataGrid();
			this.mnuMainMenu = new System.Windows.Forms.MainMenu();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabSearch = new System.Windows.Forms.TabPage();
			this.pbDisc = new System.Windows.Forms.PictureBox();
			this.tabSync = new System.Windows.Forms.TabPage();
			this.prbTransferProgressBar = new OpenNETCF.Windows.Forms.ProgressBarEx();
			this.pbComputer = new System.Windows.Forms.PictureBox();
			this.pbPDA = new System.Windows.Forms.PictureBox();
			this.gbLocalStats = new OpenNETCF.Windows.Forms.GroupBox();
			this.lblAlbumCountLocal = new System.Windows.Forms.Label();
			this.lblAlbumsLocal = new System.Windows.Forms.Label();
			this.lblDiscsLocal = new System.Windows.Forms.Label();
			this.lblDiscCountLocal = new System.Windows.Forms.Label();
			this.gbServerStats = new OpenNETCF.Windows.Forms.GroupBox();
			this.lblTrackCountServer = new System.Windows.Forms.Label();
			this.lblAlbumCountServer = new System.Windows.Forms.Label();
			this.lblAlbumsServer = new System.Windows.Forms.Label();
			this.lblTracksServer = new System.Windows.Forms.Label();
			this.lblDiscsServer = new System.Windows.Forms.Label();
			this.lblDiscCountServer = new System.Windows.Forms.Label();
			this.lblStatusMessage = new System.Windows.Forms.Label();
			this.cmdSync = new System.Windows.Forms.Button();
			this.ipMainPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.tmrProgress = new System.Windows.Forms.Timer();
			// 
			// lblSearch
			// 
			this.lblSearch.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblSearch.Location = new System.Drawing.Point(4, 4);
			this.lblSearch.Size = new System.Drawing.Size(44, 20);
			this.lblSearch.Text = "Search";
			// 
			// txtKeyword
			// 
			this.txtKeyword.Location = new System.Drawing.Point(48, 4);
			this.txtKeyword.MaxLength = 50;
			this.txtKeyword.Size = new System.Drawing.Size(148, 20);
			this.txtKeyword.Style = OpenNETCF.Windows.Forms.TextBoxStyle.Normal;
			this.txtKeyword.Text = "";
			this.txtKeyword.GotFocus += new System.EventHandler(this.txtKeyword_GotFocus);
			// 
			// cmdSearch
			// 
			this.cmdSearch.Location = new System.Drawing.Point(200, 4);
			this.cmdSearch.Size = new System.Drawing.Size(28, 20);
			this.cmdSearch.Text = "Go";
			this.cmdSearch.TextAlign = OpenNETCF.Drawing.ContentAlignment.MiddleCenter;
			this.cmdSearch.Click += new System.EventHandler(this.cmdSearch_Click);
			// 
			// dgMusic
			// 
			this.dgMusic.Location = new System.Drawing.Point(0, 28);
			this.dgMusic.Size = new System.Drawing.Size(240, 216);
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tabSearch);
			this.tabMain.Controls.Add(this.tabSync);
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(240, 268);
			this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
			// 
			// tabSearch
			// 
			this.tabSearch.Controls.Add(this.cmdSearch);
			this.tabSearch.Controls.Add(this.txtKeyword);
			this.tabSearch.Controls.Add(this.lblSearch);
			this.tabSearch.Controls.Add(this.dgMusic);
			this.tabSearch.Controls.Add(this.pbDisc);
			this.tabSearch.Location = new System.Drawing.Point(4, 4);
			this.tabSearch.Size = new System.Drawing.Size(232, 242);
			this.tabSearch.Text = "Search";
			// 
			// pbDisc
			// 
			this.pbDisc.Image = ((System.Drawing.Image)(resources.GetObject("pbDisc.Image")));
			this.pbDisc.Location = new System.Drawing.Point(60, 52);
			this.pbDisc.Size = new System.Drawing.Size(124, 116);
			// 
			// tabSync
			// 
			this.tabSync.Controls.Add(this.prbTransferProgressBar);
			this.tabSync.Controls.Add(this.pbComputer);
			this.tabSync.Controls.Add(this.pbPDA);
			this.tabSync.Controls.Add(this.gbLocalStats);
			this.tabSync.Controls.Add(this.gbServerStats);
			this.tabSync.Controls.Add(this.lblStatusMessage);
			this.tabSync.Controls.Add(this.cmdSync);
			this.tabSync.Location = new System.Drawing.Point(4, 4);
			this.tabSync.Size = new System.Drawing.Size(232, 242);
			this.tabSync.Text = "Sync";
			// 
			// prbTransferProgressBar
			// 
			this.prbTransferProgressBar.BackColor = System.Drawing.SystemColors.Control;
			this.prbTransferProgressBar.BarColor = System.Drawing.SystemColors.Highlight;
			this.prbTransferProgressBar.BarGradientColor = System.Drawing.Color.White;
			this.prbTransferProgressBar.BorderColor = System.Drawing.Color.Black;
			this.prbTransferProgressBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.prbTransferProgressBar.ForeColor = System.Drawing.SystemColors.ControlText;
			this.prbTransferProgressBar.GradiantDrawmode = OpenNETCF.Windows.Forms.GradiantDrawMode.None;
			this.prbTransferProgressBar.Location = new System.Drawing.Point(60, 180);
			this.prbTransferProgressBar.Maximum = 50;
			this.prbTransferProgressBar.Minimum = 0;
			this.prbTransferProgressBar.ProgressBarExStyle = OpenNETCF.Windows.Forms.ProgressBarExStyle.Blocks;
			this.prbTransferProgressBar.ShowPercentValueText = false;
			this.prbTransferProgressBar.ShowValueText = false;
			this.prbTransferProgressBar.Size = new System.Drawing.Size(112, 20);
			this.prbTransferProgressBar.Step = 0;
			this.prbTransferProgressBar.Text = "0%";
			this.prbTransferProgressBar.Value = 0;
			// 
			// pbComputer
			// 
			this.pbComputer.Image = ((System.Drawing.Image)(resources.GetObject("pbComputer.Image")));
			this.pbComputer.Location = new System.Drawing.Point(8, 168);
			this.pbComputer.Size = new System.Drawing.Size(48, 48);
			// 
			// pbPDA
			// 
			this.pbPDA.Image = ((System.Drawing.Image)(resources.GetObject("pbPDA.Image")));
			this.pbPDA.Location = new System.Drawing.Point(180, 168);
			this.pbPDA.Size = new System.Drawing.Size(44, 48);
			// 
			// gbLocalStats
			// 
			this.gbLocalStats.Controls.Add(this.lblAlbumCountLocal);
			this.gbLocalStats.Controls.Add(this.lblAlbumsLocal);
			this.gbLocalStats.Controls.Add(this.lblDiscsLocal);
			this.gbLocalStats.Controls.Add(this.lblDiscCountLocal);
			this.gbLocalStats.Location = new System.Drawing.Point(4, 4);
			this.gbLocalStats.Size = new System.Drawing.Size(108, 120);
			this.gbLocalStats.Text = "Local Stats";
			// 
			// lblAlbumCountLocal
			// 
			this.lblAlbumCountLocal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblAlbumCountLocal.Location = new System.Drawing.Point(8, 68);
			this.lblAlbumCountLocal.Size = new System.Drawing.Size(72, 16);
			this.lblAlbumCountLocal.Text = "Album Count:";
			// 
			// lblAlbumsLocal
			// 
			this.lblAlbumsLocal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblAlbumsLocal.Location = new System.Drawing.Point(8, 88);
			this.lblAlbumsLocal.Size = new System.Drawing.Size(44, 20);
			// 
			// lblDiscsLocal
			// 
			this.lblDiscsLocal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblDiscsLocal.Location = new System.Drawing.Point(8, 40);
			this.lblDiscsLocal.Size = new System.Drawing.Size(44, 20);
			// 
			// lblDiscCountLocal
			// 
			this.lblDiscCountLocal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblDiscCountLocal.Location = new System.Drawing.Point(8, 20);
			this.lblDiscCountLocal.Size = new System.Drawing.Size(72, 16);
			this.lblDiscCountLocal.Text = "Disc Count:";
			// 
			// gbServerStats
			// 
			this.gbServerStats.Controls.Add(this.lblTrackCountServer);
			this.gbServerStats.Controls.Add(this.lblAlbumCountServer);
			this.gbServerStats.Controls.Add(this.lblAlbumsServer);
			this.gbServerStats.Controls.Add(this.lblTracksServer);
			this.gbServerStats.Controls.Add(this.lblDiscsServer);
			this.gbServerStats.Controls.Add(this.lblDiscCountServer);
			this.gbServerStats.Location = new System.Drawing.Point(120, 4);
			this.gbServerStats.Size = new System.Drawing.Size(108, 160);
			this.gbServerStats.Text = "Server Stats";
			// 
			// lblTrackCountServer
			// 
			this.lblTrackCountServer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblTrackCountServer.Location = new System.Drawing.Point(8, 116);
			this.lblTrackCountServer.Size = new System.Drawing.Size(72, 16);
			this.lblTrackCountServer.Text = "Track Count:";
			// 
			// lblAlbumCountServer
			// 
			this.lblAlbumCountServer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblAlbumCountServer.Location = new System.Drawing.Point(8, 68);
			this.lblAlbumCountServer.Size = new System.Drawing.Size(72, 16);
			this.lblAlbumCountServer.Text = "Album Count:";
			// 
			// lblAlbumsServer
			// 
			this.lblAlbumsServer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblAlbumsServer.Location = new System.Drawing.Point(8, 88);
			this.lblAlbumsServer.Size = new System.Drawing.Size(44, 20);
			// 
			// lblTracksServer
			// 
			this.lblTracksServer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblTracksServer.Location = new System.Drawing.Point(8, 136);
			this.lblTracksServer.Size = new System.Drawing.Size(44, 20);
			// 
			// lblDiscsServer
			// 
			this.lblDiscsServer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblDiscsServer.Location = new System.Drawing.Point(8, 40);
			this.lblDiscsServer.Size = new System.Drawing.Size(44, 20);
			// 
			// lblDiscCountServer
			// 
			this.lblDiscCountServer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblDiscCountServer.Location = new System.Drawing.Point(8, 20);
			this.lblDiscCountServer.Size = new System.Drawing.Size(72, 16);
			this.lblDiscCountServer.Text = "Disc Count:";
			// 
			// lblStatusMessage
			// 
			this.lblStatusMessage.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblStatusMessage.Location = new System.Drawing.Point(8, 220);
			this.lblStatusMessage.Size = new System.Drawing.Size(220, 20);
			this.lblStatusMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmdSync
			// 
			this.cmdSync.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cmdSync.Location = new System.Drawing.Point(28, 132);
			this.cmdSync.Text = "Start Sync";
			this.cmdSync.Click += new System.EventHandler(this.cmdSync_Click);
			// 
			// ipMainPanel
			// 
			this.ipMainPanel.EnabledChanged += new System.EventHandler(this.ipMainPanel_EnabledChanged);
			// 
			// tmrProgress
			// 
			this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
			// 
			// frmMain
			// 
			this.Controls.Add(this.tabMain);
			this.Menu = this.mnuMainMenu;
			this.Text = "PocketCatalogue";
			this.Load += new System.EventHandler(this.frmMain_Load);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>

		[MTAThread]
		static void Main() 
		{
			// Runs the message loop on this thread with the main form; the splash has its own loop
			// on the other thread.
			OpenNETCF.Windows.Forms.ApplicationEx.Run(new frmMain());
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
						
			// The grid stays hidden until the first search, which leaves pbDisc visible in the
			// area the grid would cover.
			util.ChangeVisibility(false, this.dgMusic);
			
			// The database steps run before CloseSplash, so the splash stays up while they work.
			myDB = new Database(PathToDatabase, DatabaseName);
			myDB.CreateDB();
			myDB.InsertDummyData();
			CloseSplash();
			this.txtKeyword.Focus();
		}

		private void tabMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 1 is tabSync, the second page added to tabMain.
			if (tabMain.SelectedIndex == 1)
			{
				
				if (!bConnectivityStatus)
				{
					ConnectivityTest myConnectivityTest = new ConnectivityTest();
					bConnectivityStatus = myConnectivityTest.IsWebAccessible();

				}

				if (bConnectivityStatus == true)
				{
					gbServerStats.Enabled = true;
					gbLocalStats.Enabled = true;
					cmdSync.Enabled = true;
					prbTransferProgressBar.Enabled = true;
					tmrProgress.Enabled = true;
					lblStatusMessage.Text = "";
				


					try
					{
						this.LoadLocalStats();
						// One proxy is passed as the AsyncState of all three calls, so each
						// callback can cast it back and call the matching End method.
						PocketCatalogue.SyncService.MusicCatalogueSync SyncService = new MusicCatalogueSync();

						AsyncCallback cbServiceCountDiscs = new AsyncCallback(this.ServiceCallback_DiscCount);
						SyncService.BeginGetDiscCount(cbServiceCountDiscs, SyncService);

						AsyncCallback cbServiceCountAlbums = new AsyncCallback(this.ServiceCallback_AlbumCount);
						SyncService.BeginGetAlbumCount(cbServiceCountAlbums, SyncService);

						AsyncCallback cbServiceCountTracks = new AsyncCallback(this.ServiceCallback_TrackCount);
						SyncService.BeginGetTrackCount(cbServiceCountTracks, SyncService);

					}
					catch(Exception)
					{
						// Only exceptions raised while loading local stats or starting the calls
						// land here. Failures in the results reach the callbacks instead.
						MessageBox.Show("Could not call Web Service", this.Text);
						tmrProgress.Enabled = false;
					}
				}
				else
				{
					gbServerStats.Enabled = false;
					gbLocalStats.Enabled = false;
					cmdSync.Enabled = false;
					prbTransferProgressBar.Enabled = false;
					tmrProgress.Enabled = false;
					lblStatusMessage.Text = "No Network Connectivity";
				}
			}


		}

		private void ipMainPanel_EnabledChanged(object sender, System.EventArgs e)
		{
			// Disabled panel: restore the captured heights. Enabled panel: shrink both the tab
			// control and the grid to the height of VisibleDesktop.
			if (!ipMainPanel.Enabled)//The keyboard will SHOW STATUS BAR
			{
				VisibleRect = ipMainPanel.VisibleDesktop; 
				this.tabMain.Height = TabOriginalHeight;
				this.dgMusic.Height = DataGridOriginalHeight;
			}
			else
			{
				VisibleRect = ipMainPanel.VisibleDesktop; 
				this.tabMain.Height = VisibleRect.Height;
				this.dgMusic.Height = VisibleRect.Height;
			}
			// Recorded after each change, as in the constructor.
			BoundsRect = ipMainPanel.Bounds; 
		}

		
		/// <summary>
		/// This is in essence the entry point for the splash screen
		/// thread that was created above where we declare the NEW
		/// thread's creation.
		/// </summary>
		public static void StartSplashScreen()
		{
			// Create the window
			fSplash = new frmSplash(kSplashUpdateInterval_ms); 

			// Show it
			Application.Run(fSplash);
		}

		/// <summary>
		///  Sloppy work:  Painting on the background of the main form
		///  can cause things to flicker or look 'odd' because the splash
		///  is occupying the same basic area.  If it exists, we dont need
		///  background painting for now ... :)  
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// While the splash exists, the form paints nothing at all.
			if (fSplash != null) return;
			base.OnPaintBackground(e);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Closes the splash if the form closes while it is still up; CloseSplash returns at
			// once if it is already gone.
			this.CloseSplash();				// Make sure the splash has closed :)

			base.OnClosing(e);				// Call base for compatibility :)
		}		

		private void CloseSplash()
		{
			// Makes a second call, as from OnClosing after frmMain_Load, do nothing.
			if (fSplash == null) return;	// Avoid multithreaded disasters

			// We cant do a fSplash.Close() because the call will be
			// generated from the WRONG THREAD.  We have to route the
			// request through the thread that owns the splash window.
			// Invoke & its ilk do this routing for us, but the
			// target of the operation must be in the context of the
			// thread in which the window was created.  Thus, we create
			// another event that the target controls and we Invoke it.

			fSplash.Invoke(new EventHandler(fSplash.KillMe));
			fSplash.Dispose();

			// Cleared so OnPaint resumes drawing and later CloseSplash calls return early.
			fSplash = null;
		}

		private void cmdSearch_Click(object sender, System.EventArgs e)
		{
			// Setting Enabled to false raises EnabledChanged, whose handler restores the original
			// tab and grid heights.
			this.ipMainPanel.Enabled = false;
			util.ChangeVisibility(true, this.dgMusic);
			// The keyword goes through util.CleanFields before it is bound, the same helper
			// ParseDownloadedData applies to downloaded text.
			util.BindDataGrid(this.dgMusic, util.CleanFields(this.txtKeyword.Text), this.myDB);
		}

		private void txtKeyword_GotFocus(object sender, System.EventArgs e)
		{
			ipMainPanel.Enabled = true;
		}

		private void cmdSync_Click(object sender, System.EventArgs e)
		{

			tmrProgress.Enabled = true;
			bDiscAndAlbumsReturned = false;
			// Stays disabled until the download callback finishes, or until starting the call
			// fails below.
			cmdSync.Enabled = false;
			try
			{
				MusicCatalogueSync SyncService = new MusicCatalogueSync();

				AsyncCallback cbDownloadData = new AsyncCallback(this.ServiceCallback_DiscsAndAlbums);
				SyncService.BeginGetDiscsAndAlbums(cbDownloadData, SyncService);
			}
			catch(Exception)
			{
				lblStatusMessage.Text = "Failed!";	
				MessageBox.Show("No Connection to WebService", "WebService Error");
				cmdSync.Enabled = true;
				tmrProgress.Enabled = false;

			}

		}

		private void tmrProgress_Tick(object sender, System.EventArgs e)
		{
			// Maximum is 50, so the value rises from 0 to 50 and falls back. At 50 the direction
			// flips and the value becomes 49; at 0 it flips again and the value becomes 1.
			if (prbTransferProgressBar.Value == prbTransferProgressBar.Maximum)
				progressForward = false;
			if (prbTransferProgressBar.Value == 0)
				progressForward = true;

			if (progressForward == true)
				prbTransferProgressBar.Value += 1;
			else
				prbTransferProgressBar.Value -= 1;

			// Repaints the whole form on each tick, not only the bar.
			this.Refresh();
		}

		public void LoadLocalStats()
		{
			int localDiscCount = 0;
			int localAlbumCount = 0;

			// Only discs and albums are counted locally; the track count is shown only for the
			// server.
			localDiscCount = myDB.ReturnInt32FromDatabaseQuery("SELECT COUNT(DiscNumber) as DiscCount FROM discs");
			localAlbumCount = myDB.ReturnInt32FromDatabaseQuery("SELECT COUNT(AlbumID) as AlbumCount FROM Albums");

			this.lblDiscsLocal.Text = localDiscCount.ToString();
			this.lblAlbumsLocal.Text = localAlbumCount.ToString();

		}

		/// <summary>
		/// Expects tables named "Albums" and "Discs" in the DataSet. If one is missing, its lookup
		/// is null and the loop throws into the caller's catch.
		/// </summary>
		private void ParseDownloadedData(DataSet ds)
		{
			string mySql = "";
			
			DataTable albumsDataTable = ds.Tables["Albums"];
			DataTable discsDataTable = ds.Tables["Discs"];

			lblStatusMessage.Text = "Deleting local data ...";

			// Both tables are emptied before any insert, so the local data becomes exactly the
			// downloaded rows.
			myDB.ExecuteSqlStatement("DELETE FROM Discs");
			myDB.ExecuteSqlStatement("DELETE FROM Albums");

			lblStatusMessage.Text = "Inserting downloaded records ...";

			foreach (DataRow myAlbumRow in albumsDataTable.Rows)
			{
				mySql = "INSERT INTO albums (discID, albumid, artistname, albumname, genre) ";
				// Text columns go through util.CleanFields and are wrapped in single quotes; the
				// ID columns are concatenated unquoted.
				mySql = mySql + "VALUES (" + myAlbumRow["discID"] + "," + myAlbumRow["albumid"] + ",'" + util.CleanFields(myAlbumRow["artistname"].ToString()) + "','" + util.CleanFields(myAlbumRow["albumname"].ToString()) + "','" + util.CleanFields(myAlbumRow["genre"].ToString()) + "'); ";
				myDB.ExecuteSqlStatement(mySql);

			}

			foreach (DataRow myDiscRow in discsDataTable.Rows)
			{
				mySql = "INSERT INTO discs (discID, discNumber, discName, HasLabel) ";
				// HasLabel is also concatenated unquoted, as the value's own string form.
				mySql = mySql + "VALUES (" + myDiscRow["discID"] + "," + myDiscRow["discNumber"] + ",'" + util.CleanFields(myDiscRow["discName"].ToString()) + "'," + myDiscRow["HasLabel"] + "); ";
				myDB.ExecuteSqlStatement(mySql);
			}

			lblStatusMessage.Text = "Complete!";
		}

		/// <summary>
		/// Each count callback writes its label, sets its own flag and checks all three. If the
		/// album and disc results arrive first, only the track callback finds every flag set and
		/// enables the button.
		/// </summary>
		private void ServiceCallback_DiscCount(IAsyncResult ar)
		{
			
			try
			{
				PocketCatalogue.SyncService.MusicCatalogueSync SyncService = (PocketCatalogue.SyncService.MusicCatalogueSync)ar.AsyncState;
				lblDiscsServer.Text = SyncService.EndGetDiscCount(ar).ToString();
				bDiscCountReturned = true;

				if (bDiscCountReturned  & bAlbumCountReturned & bTrackCountReturned)
				{
					cmdSync.Enabled = true;
					lblStatusMessage.Text = "";
					tmrProgress.Enabled = false;

				}
			}
			catch(Exception)
			{
				// Thrown by EndGetDiscCount or by the label update. The timer stops, but the flag
				// stays unset, so the other callbacks cannot finish the group.
				MessageBox.Show("Error terminating Web Service call" , this.Text);
				tmrProgress.Enabled = false;
			}

		}

		/// <summary>
		/// Same pattern as ServiceCallback_DiscCount, for the album label and flag.
		/// </summary>
		private void ServiceCallback_AlbumCount(IAsyncResult ar)
		{

			try
			{
				PocketCatalogue.SyncService.MusicCatalogueSync SyncService = (PocketCatalogue.SyncService.MusicCatalogueSync)ar.AsyncState;
				lblAlbumsServer.Text = SyncService.EndGetAlbumCount(ar).ToString();
				bAlbumCountReturned = true;

				if (bDiscCountReturned  & bAlbumCountReturned & bTrackCountReturned)
				{
					cmdSync.Enabled = true;
					lblStatusMessage.Text = "";
					tmrProgress.Enabled = false;

				}
			}
			catch(Exception)
			{
				MessageBox.Show("Error terminating Web Service call" , this.Text);
				tmrProgress.Enabled = false;
			}

		}

		/// <summary>
		/// Same pattern as ServiceCallback_DiscCount, for the track label and flag.
		/// </summary>
		private void ServiceCallback_TrackCount(IAsyncResult ar)
		{

			try
			{
				PocketCatalogue.SyncService.MusicCatalogueSync SyncService = (PocketCatalogue.SyncService.MusicCatalogueSync)ar.AsyncState;
				lblTracksServer.Text = SyncService.EndGetTrackCount(ar).ToString();
				bTrackCountReturned = true;

				if (bDiscCountReturned  & bAlbumCountReturned & bTrackCountReturned)
				{
					cmdSync.Enabled = true;
					lblStatusMessage.Text = "";
					tmrProgress.Enabled = false;

				}
			}
			catch(Exception)
			{
				MessageBox.Show("Error terminating Web Service call", this.Text);
				tmrProgress.Enabled = false;
			}

		}

		private void ServiceCallback_DiscsAndAlbums(IAsyncResult ar)
		{
			//Note: Updates may not be shown on slower handheld until thread is complete.
			
			try
			{
				PocketCatalogue.SyncService.MusicCatalogueSync SyncService = (PocketCatalogue.SyncService.MusicCatalogueSync)ar.AsyncState;
				DataSet returnValue = SyncService.EndGetDiscsAndAlbums(ar);
				// Set before parsing, so whenever ParseDownloadedData returns normally the check
				// below passes.
				bDiscAndAlbumsReturned = true;
				ParseDownloadedData(returnValue);

				if (bDiscAndAlbumsReturned)
				{
					cmdSync.Enabled = true;
					lblStatusMessage.Text = "";
					tmrProgress.Enabled = false;

				}
			}
			catch(Exception)
			{
				// Covers failures from both the End call and parsing. Only a message is shown; the
				// button and timer keep their current state.
				MessageBox.Show("Error terminating Web Service call", this.Text);
			}
		}
	}
}
