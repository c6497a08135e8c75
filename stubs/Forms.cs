// Stand-in for the dialogs and helpers of the Calranex.UnityConnection.OdbcSdk library: the login
// dialog, the object picker and the combo box helper.
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Calranex.UnityConnection.OdbcSdk
{
    public enum SearchObjectType { DistributionList }

    /// <summary>An item of a combo box or list: shows its text and carries its object id.</summary>
    public class ObjectItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public override string ToString() { return Text; }
    }

    public static class ComboBoxHelper
    {
        /// <summary>Fills the combo box with the rows of the view, showing one column and keeping the id of each.</summary>
        public static bool FillComboBoxWithObjects(UnityConnectionServerOdbcSdk pServer, ComboBox pComboBox, string pViewName, string pDisplayColumn, string pIdColumn, bool pSort)
        {
            pComboBox.Items.Clear();
            DataTable table;
            var result = pServer.FillDataTableBlocking("SELECT " + pIdColumn + ", " + pDisplayColumn + " FROM " + pViewName + (pSort ? " ORDER BY " + pDisplayColumn : ""), out table);
            if (!result.Successful) return false;
            foreach (DataRow row in table.Rows) pComboBox.Items.Add(new ObjectItem { Id = row[0].ToString(), Text = row[1].ToString() });
            if (pComboBox.Items.Count > 0) pComboBox.SelectedIndex = 0;
            return true;
        }

        public static string GetIdFromCurrentComboBoxItem(ComboBox pComboBox)
        {
            var item = pComboBox.SelectedItem as ObjectItem;
            return item == null ? "" : item.Id;
        }
    }

    /// <summary>Asks for a server, login and password; OK signs in and closes only when that works.</summary>
    public class FormRemoteLoginForm : Form
    {
        private readonly UnityConnectionServerOdbcSdk _server;
        private readonly TextBox textServer = new TextBox { Name = "textServer" };
        private readonly TextBox textLogin = new TextBox { Name = "textLogin" };
        private readonly TextBox textPassword = new TextBox { Name = "textPassword", UseSystemPasswordChar = true };

        public FormRemoteLoginForm(ref UnityConnectionServerOdbcSdk pServer, string pServerName)
        {
            if (pServer == null) pServer = new UnityConnectionServerOdbcSdk();
            _server = pServer;
            textServer.Text = pServerName;
            Text = "Login to Connection server";
            ClientSize = new Size(320, 150);
            StartPosition = FormStartPosition.CenterParent;
            var top = 12;
            foreach (var field in new[] { Tuple.Create("Server:", textServer), Tuple.Create("Login:", textLogin), Tuple.Create("Password:", textPassword) })
            {
                Controls.Add(new Label { Text = field.Item1, Location = new Point(12, top + 3), AutoSize = true });
                field.Item2.Location = new Point(100, top);
                field.Item2.Width = 200;
                Controls.Add(field.Item2);
                top += 30;
            }
            var ok = new Button { Name = "buttonOK", Text = "OK", Location = new Point(144, top + 10) };
            var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(225, top + 10) };
            ok.Click += ButtonOK_Click;
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            string error;
            if (!_server.Login(textServer.Text.Trim(), textLogin.Text.Trim(), textPassword.Text, out error))
            {
                MessageBox.Show(this, error, "Login failed");
                return;
            }
            if (UnityConnectionServerOdbcSdk.PrimaryServer == null) UnityConnectionServerOdbcSdk.PrimaryServer = _server;
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>Finds objects of one type by name on the primary server and lets the user pick one.</summary>
    public class FrmSelectObjectFromConnection : Form
    {
        private readonly SearchObjectType _type;
        private readonly TextBox textSearch = new TextBox { Name = "textSearch", Location = new Point(12, 12), Width = 250 };
        private readonly ListBox listResults = new ListBox { Name = "listResults", Location = new Point(12, 42), Size = new Size(336, 160) };

        public string TargetObjectId { get; private set; }
        public string TargetDisplayName { get; private set; }

        public FrmSelectObjectFromConnection(SearchObjectType pType, string pSearchText)
        {
            _type = pType;
            textSearch.Text = pSearchText;
            Text = "Select " + pType;
            ClientSize = new Size(360, 250);
            StartPosition = FormStartPosition.CenterParent;
            var search = new Button { Name = "buttonSearch", Text = "Search", Location = new Point(272, 10) };
            var ok = new Button { Name = "buttonOK", Text = "OK", Location = new Point(192, 212) };
            var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 212) };
            search.Click += (s, e) => Search();
            ok.Click += ButtonOK_Click;
            listResults.DoubleClick += ButtonOK_Click;
            Controls.AddRange(new Control[] { textSearch, search, listResults, ok, cancel });
            AcceptButton = search;
            CancelButton = cancel;
            Load += (s, e) => Search();
        }

        private void Search()
        {
            listResults.Items.Clear();
            DataTable table;
            var result = UnityConnectionServerOdbcSdk.PrimaryServer.FillDataTableBlocking(
                "SELECT objectid, displayname FROM vw_distributionlist WHERE fn_tolower(displayname) LIKE ? ORDER BY displayname",
                out table, false, "%" + textSearch.Text.Trim().ToLowerInvariant() + "%");
            if (!result.Successful)
            {
                MessageBox.Show(this, result.ToString(), "Search failed");
                return;
            }
            listResults.Items.AddRange(table.Rows.Cast<DataRow>().Select(r => (object)new ObjectItem { Id = r[0].ToString(), Text = r[1].ToString() }).ToArray());
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            var item = listResults.SelectedItem as ObjectItem;
            if (item == null)
            {
                MessageBox.Show(this, "Select a " + _type + " first");
                return;
            }
            TargetObjectId = item.Id;
            TargetDisplayName = item.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
