using System;
using System.Drawing;
using System.Windows.Forms;

namespace PocketCatalogue
{
	/// <summary>
	/// The window shown on its own thread while frmMain is built; frmMain closes it by invoking
	/// KillMe on that thread.
	/// </summary>
	public class frmSplash : Form
	{
		private System.Windows.Forms.Label lblLoading;
		private System.Windows.Forms.Timer tmrUpdate;

		public frmSplash(int iUpdateInterval_ms)
		{
			this.lblLoading = new System.Windows.Forms.Label();
			this.lblLoading.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lblLoading.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblLoading.Text = "PocketCatalogue\nLoading";

			// Every update adds a dot to show that the program is still being built.
			this.tmrUpdate = new System.Windows.Forms.Timer();
			this.tmrUpdate.Interval = iUpdateInterval_ms;
			this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
			this.tmrUpdate.Enabled = true;

			this.Controls.Add(this.lblLoading);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Size = new System.Drawing.Size(200, 120);
			this.Text = "PocketCatalogue";
		}

		private void tmrUpdate_Tick(object sender, System.EventArgs e)
		{
			this.lblLoading.Text += ".";
		}

		/// <summary>
		/// Closes the splash, which ends the Application.Run of its thread.
		/// </summary>
		public void KillMe(object o, EventArgs e)
		{
			this.tmrUpdate.Enabled = false;
			this.Close();
		}
	}
}
