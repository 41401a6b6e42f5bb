using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PocketCatalogue.Tests
{
    // Starts frmMain on a new database, as Main does, and reaches the controls a user would.
    public sealed class FormDriver : IDisposable
    {
        public readonly frmMain Form;

        // The captions of the message boxes shown, each closed as soon as it is up so that no
        // test waits on one.
        public readonly List<string> Messages = new List<string>();
        private readonly System.Windows.Forms.Timer messageCloser = new System.Windows.Forms.Timer();

        public FormDriver()
        {
            messageCloser.Interval = 100;
            messageCloser.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    Messages.Add(box.Text);
                    box.Close();
                }
            };
            messageCloser.Start();
            new Database(frmMain.PathToDatabase, frmMain.DatabaseName).DeleteDB();
            Form = new frmMain();
            Form.Show();
            Application.DoEvents();
        }

        public T Get<T>(string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public int Count(string table)
        {
            return Form.myDB.ReturnInt32FromDatabaseQuery("SELECT COUNT(*) FROM " + table);
        }

        // Types the keyword, clicks Go, which takes the focus, and reads the grid back as
        // "Artist|Album" lines.
        public string[] Search(string keyword)
        {
            Get<TextBox>("txtKeyword").Text = keyword;
            Button go = Get<Button>("cmdSearch");
            go.Focus();
            go.PerformClick();
            DataTable table = (DataTable)Get<DataGrid>("dgMusic").DataSource;
            return table.Rows.Cast<DataRow>().Select(r => r["ArtistName"] + "|" + r["AlbumName"]).ToArray();
        }

        public static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public void Dispose()
        {
            messageCloser.Dispose();
            Form.Close();
            Form.Dispose();
        }
    }
}
