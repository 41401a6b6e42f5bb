/*
 * Static helpers for a disc search screen. CleanFields trims a search term and escapes its quotes.
 * BindDataGrid builds an albums-to-discs query, fills the grid through
 * Database.ReturnFilledDataSet, and then passes the result to FormatDataGrid, which rebuilds the
 * grid's table styles with fixed column widths.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace PocketCatalogue
{
	public class util
	{
		public util()
		{
		}

		/// <summary>
		/// This simple procedure clean out any quotes and leading or trailing spaces from the search string
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string CleanFields(string str)
		{
			string sTemp = str.Trim(); // remove trailing and leading spaces first
			// Doubling each single quote keeps the value inside a SQL string literal, so " O'Neil
			// " becomes "O''Neil".
			sTemp = sTemp.Replace("'", "''");
			return sTemp;

		}

		public static void ChangeVisibility(bool bSwitch, Object objToChange)
		{
			// This compares the exact runtime type name, so a subclass of DataGrid is left
			// unchanged.
			if(objToChange.GetType().ToString() == "System.Windows.Forms.DataGrid")
			{
				((System.Windows.Forms.DataGrid)objToChange).Visible = bSwitch;
			}
		}


		public static void BindDataGrid(DataGrid dg, string sSearchValue, Database myDB)
		{
			
			string strSQL = "";
			try
			{
				strSQL = "SELECT d.discnumber as Disc, a.artistname as ArtistName, a.albumname as AlbumName " +
					" FROM albums a INNER JOIN discs d ON d.DiscID = a.DiscID ";
				// An empty search term skips the WHERE clause, so every album is listed.
				if(sSearchValue != "")
				{
					strSQL += " WHERE a.ArtistName LIKE '%" + sSearchValue + "%' OR a.albumname LIKE '%" + sSearchValue + "%'";
				}
				strSQL += " ORDER BY a.artistname, a.albumname ";
				DataSet ds = myDB.ReturnFilledDataSet(dg, strSQL);
				dg.DataSource = ds.Tables[0];
				dg.RowHeadersVisible = false;
				FormatDataGrid(dg, ds);
			}
			catch(SqlCeException e)
			{
				// The generated SQL is shown directly followed by the error text.
				System.Windows.Forms.MessageBox.Show(strSQL + e.Message, "Search Button Click");
			}
		}

		public static void FormatDataGrid(DataGrid dg, DataSet ds)
		{
			dg.Font = new Font("Tahoma", 7, FontStyle.Regular);
			if(ds != null)
			{
				if(dg.TableStyles.Count > 0)
				{
					// Clearing first means a repeated bind does not keep old styles beside the new
					// ones.
					dg.TableStyles.Clear();
				}
				foreach(DataTable dt in ds.Tables)
				{
					DataGridTableStyle ts = new DataGridTableStyle();
					ts.MappingName = dt.TableName;
					ArrayList columnWidths = new ArrayList();
					Graphics grfx = dg.CreateGraphics();
					int iCount = 0;
					foreach(DataColumn dc in dt.Columns)
					{
						grfx.MeasureString("W" + dc.Caption, dg.Font);
						// The first column gets 36 pixels and every other column gets 102, so
						// three columns give 36, 102, 102.
						if(iCount == 0)
						{
							columnWidths.Add(36);
						}
						else
						{
							columnWidths.Add(102);
						}
						iCount += 1;
					}
					grfx.Dispose();
					foreach(DataColumn dc in dt.Columns)
					{
						DataGridTextBoxColumn cs = new DataGridTextBoxColumn();
						cs.MappingName = dc.ColumnName;
						cs.HeaderText = dc.Caption;
						// Widths were added in column order, so each column's Ordinal indexes its
						// own entry.
						cs.Width = (int)columnWidths[dc.Ordinal];
						ts.GridColumnStyles.Add(cs);
					}
					dg.TableStyles.Add(ts);
				}
			} // this bracket is the end of the not null statement
		}
	}
}
