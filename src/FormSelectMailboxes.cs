/*
 * Builds the set of mailboxes to copy messages for: the user picks a selection type, supplies the
 * matching criterion, and the matching users are listed in a grid with a checkbox per row. Every
 * source path (SQL query, extension range, CSV file) sends each user ObjectId through
 * AddSubscriberByObjectId, which keeps only users already in the ConnectionMessageFunctions queue
 * and passes their details to AddUserToGrid, the one writer of rows into _dataTableMailboxes. The
 * grid is bound to that table and restyled by UpdateGridDisplay after each rebind. The Add query
 * and the Save pass run on a background task while the shared splash form is shown modally, and
 * CloseSplash ends that modal wait from the worker. Save pushes each row's checked state to its
 * queued mailbox, while Cancel calls SetAllMailboxSkipValues(false) and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calranex.UnityConnection.OdbcSdk;
using Calranex.Utility;
using Calranex.Unity.Connection.MessageShuttle.Properties;
using Microsoft.VisualBasic.FileIO;
using System.Threading;
using System.Threading.Tasks;
using ComboBoxHelper = Calranex.UnityConnection.OdbcSdk.ComboBoxHelper;

namespace Calranex.Unity.Connection.MessageShuttle
{
    public partial class FormSelectMailboxes : Form
    {
        // The MessageFunctions class owns the actual mailbox list.  Only a reference is held here
        private readonly ConnectionMessageFunctions _messageFunctions;
        /// <summary>
        /// This is the single backing table for the grid whatever the source.
        /// The Save path and AtLeastOneMailboxSelected read the checked state from here, not from
        /// the grid.
        /// </summary>
        private readonly DataTable _dataTableMailboxes = new DataTable();
        /// <summary>
        /// ObjectIds already written to _dataTableMailboxes; AddUserToGrid consults it to skip
        /// duplicates, so it has to be emptied whenever the table is, as the Add handler and the
        /// CSV import do.
        /// </summary>
        private readonly List<string> _objectIdList = new List<string>();
        /// <summary>
        /// One splash instance serves every background operation. A form closed after ShowDialog is
        /// hidden rather than disposed, so the same instance can be shown modally again on the next
        /// Add or Save.
        /// </summary>
        private readonly FrmSplashScreen _splashScreen = new FrmSplashScreen();

        /// <summary>
        /// The functions object supplies the queued mailboxes that every grid row is matched
        /// against, and it receives the final selection on Save.
        /// </summary>
        internal FormSelectMailboxes(ConnectionMessageFunctions pMessageFunctions)
        {
            // A null argument throws before InitializeComponent, so no controls are created.
            if (pMessageFunctions == null) throw new ArgumentException("Null MessageFunctions handled passed to FormSelectMailboxes constructor");
            _messageFunctions = pMessageFunctions;
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        /// <summary>
        /// Number of table rows that were checked and whose mailbox was found in the queue during
        /// Save; it stays 0 until Save runs. It is written on the worker task and read after the
        /// dialog returns.
        /// </summary>
        public int SelectedUserCount { get; private set; }

        /// <summary>
        /// Reads the grid's rows rather than _dataTableMailboxes; a row counts only when its
        /// selected cell holds the boolean true, so a grid with no rows gives false.
        /// </summary>
        public bool IsAtLeastOneItemSelectedForRestore()
        {
            return dataGridView.Rows.Cast<DataGridViewRow>().Any(oRow => oRow.Cells["selected"].Value.Equals(true));
        }

        #region Event Handlers

        /// <summary>
        /// ReloadData fills the selection-type list and selects its first entry, which raises
        /// SelectedIndexChanged and so sets up the input controls for All users.
        /// </summary>
        private void FormSelectMailboxes_Load(object sender, EventArgs e)
        {
            Logger.Log("Entering FormChooseSubscribers");
            ReloadData();
        }

        private void ComboObjectSelectionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on every type change, including the first selection made by ReloadData, and
            // clears any criterion entered for the previous type.
            UpdateInputOptions();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Logger.Log("** cancel selected on selective user form - setting all mailboxes for export **");
            // Set all the mailboxes in the queue to the Enabled property based on whether they're in the grid or not.  This prevents "disabled" items from staying disabled
            _messageFunctions.SetAllMailboxSkipValues(false);
            // Cancel applies nothing from the grid; only the reset above reaches the queue.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Rebuilds the grid from scratch for the chosen selection type. Most types only shape a
        /// SQL query that returns ObjectIds, which then runs on a background task behind the
        /// splash; the extension range and CSV types are handled synchronously by their own helpers
        /// and return early.
        /// </summary>
        private void ButtonAddRowsToGrid_Click(object sender, EventArgs e)
        {
            // Both the duplicate list and the table are emptied first, so each Add replaces the
            // grid contents rather than appending to them.
            _objectIdList.Clear();
            _dataTableMailboxes.Clear();
            checkSelectAll.Hide();
            // Base query for All users; most other types append a WHERE clause to it.
            var strSql = "SELECT ObjectId FROM vw_Subscriber";
            // Case labels are lower case because the combo text is lowered before matching, so
            // they must stay in step with the items added in ReloadData.
            switch (comboObjectSelectionType.Text.ToLower())
            {
                case "users in this class of service":
                    strSql += " WHERE vw_subscriber.CosObjectId='" +
                               ComboBoxHelper.GetIdFromCurrentComboBoxItem(comboObjectList) + "'";
                    break;

                case "users in this public distribution list":
                    // textObjectID is hidden and is filled only by ButtonSelect_Click from the
                    // distribution list picker; UpdateInputOptions clears it on every type change,
                    // so the list has to be picked again after switching types.
                    if (textObjectID.Text.Length == 0)
                    {
                        MessageBox.Show("You must first select a public distribution list");
                        return;
                    }
                    // Replaces the base query outright, joining subscribers to the list's
                    // membership rows; doubled single quotes keep the ObjectId inside the SQL
                    // string literal.
                    strSql =
                        "SELECT vw_subscriber.ObjectId FROM vw_subscriber, vw_DistributionListMember WHERE vw_DistributionListMember.MemberGlobalUserObjectID=vw_subscriber.ObjectId AND vw_DistributionListMember.DistributionListObjectId='" +
                        textObjectID.Text.Replace("'", "''") + "'";
                    break;

                case "users in this extension range":
                    // Each check below shows a message and returns before anything is fetched,
                    // leaving the table already cleared above.
                    if (textExtLow.Text.Length == 0)
                    {
                        MessageBox.Show("You must enter a number for the low extension value");
                        return;
                    }
                    if (textExtHigh.Text.Length == 0)
                    {
                        MessageBox.Show("You must enter a number for the high extension value");
                        return;
                    }
                    ulong extStart;
                    // ulong.TryParse rejects letters, decimal points and values outside the ulong
                    // range such as negative numbers, so only whole non-negative extensions reach
                    // the range check.
                    if (ulong.TryParse(textExtLow.Text, out extStart) == false)
                    {
                        MessageBox.Show("Only numbers are allowed for the low extension range value");
                        return;
                    }
                    ulong extEnd;
                    if (ulong.TryParse(textExtHigh.Text, out extEnd) == false)
                    {
                        MessageBox.Show("Only numbers are allowed for the high extension range value");
                        return;
                    }
                    // Equal bounds are allowed and select a single extension, e.g. 1000 to 1000.
                    if (extStart > extEnd)
                    {
                        MessageBox.Show("The low extension value must be lower than the high extension value");
                        return;
                    }
                    // The helper fills, binds and formats the grid itself, so this path skips the
                    // background task and splash.
                    AddUsersByExtensionRange(extStart, extEnd);
                    return;

                case "users in this csv file":
                    // textGeneric is read-only for this type and holds the path chosen in
                    // ButtonSelect_Click.
                    if (textGeneric.Text.Length == 0)
                    {
                        MessageBox.Show("You must first select a CSV file to import from");
                        return;
                    }
                    if (File.Exists(textGeneric.Text) == false)
                    {
                        MessageBox.Show("You must first select a valid CSV file to import from");
                        return;
                    }
                    // Import runs on the UI thread and leaves the grid unbound, so the table is
                    // bound and styled here.
                    AddUsersFromCsv(textGeneric.Text);
                    dataGridView.DataSource = _dataTableMailboxes;
                    UpdateGridDisplay();
                    return;

                case "users associated with this phone system":
                    strSql += " WHERE vw_Subscriber.MediaSwitchObjectId='" +
                               ComboBoxHelper.GetIdFromCurrentComboBoxItem(comboObjectList) + "'";
                    break;

                // Trimmed, lowered input is wrapped in % wildcards for a substring match; for
                // example " Smith " becomes LIKE '%smith%'. An empty box gives '%%', which matches
                // every non-null display name.
                case "users with this string in their display name":
                    // Use fn_tolower to force a case agnostic search
                    strSql += " WHERE fn_tolower(vw_Subscriber.DisplayName)::varchar(64) LIKE '%" +
                               textGeneric.Text.Trim().ToLower().Replace("'", "''") + "%'";
                    break;

                case "users associated with this search partition":
                    strSql += " WHERE PartitionObjectId='" + ComboBoxHelper.GetIdFromCurrentComboBoxItem(comboObjectList) +
                               "'";
                    break;

                case "all users":
                    // do nothing, we set the sql statement at the top of this method
                    break;
                default:
                    Logger.Log("(error) invalid selection passed to buttonAddUsersToGrid:" + comboObjectSelectionType.Text, true, true, false, false, true);
                    break;
            }

            if (strSql.Length == 0)
            {
                if (Debugger.IsAttached) Debugger.Break();
                return;
            }
            // fetch the dataset for all the subscribers
            Cursor = Cursors.WaitCursor;
            // Disabling Add keeps a second query from starting while this one runs; the grid is
            // unbound while the table is refilled.
            buttonAddRowsToGrid.Enabled = false;
            dataGridView.DataSource = null;
            // Changing Checked raises CheckedChanged, which runs SetCheckBoxForAllUsers over the
            // table (empty after the Clear above) and rebinds it; nothing is raised if the box was
            // already checked.
            checkSelectAll.Checked = true;
            // The query runs on a pool thread so the UI can show the splash; every exit from the
            // task has to call CloseSplash, or the ShowDialog below never returns.
            Task.Factory.StartNew(() =>
            {
                // The short pause gives ShowDialog a head start; CloseSplash also waits until the
                // splash is visible.
                Thread.Sleep(10);
                DataTable dataTableSubscribers;
                var fetchResult = GlobalItems.SourceConnectionServer.FillDataTableBlocking(strSql, out dataTableSubscribers, false);
                // On failure the table stays empty, so the grid below is rebound with no rows and
                // shows a count of 0.
                if (fetchResult.Successful == false)
                {
                    Logger.Log("(error) fetching users in ButtonAddUsersToGrid_Click:" + strSql + "\nError=" +
                                         fetchResult.ErrorDetails);
                    CloseSplash();
                    return;
                }
                // Marshalled onto the UI thread, where each ObjectId is looked up and added
                // through AddSubscriberByObjectId.
                BindGridToDataSource(dataTableSubscribers);
                CloseSplash();
            });
            // Blocks this handler in a modal loop until the worker closes the splash; that loop
            // also lets the worker's Invoke calls run on the UI thread. The lines below therefore
            // run only after the worker has reached CloseSplash.
            _splashScreen.ShowDialog(this);
            dataGridView.DataSource = _dataTableMailboxes;
            UpdateGridDisplay();
            Cursor = Cursors.Default;
            buttonAddRowsToGrid.Enabled = true;
        }

        private void CheckSelectAll_CheckedChanged(object sender, EventArgs e)
        {

            // Applies the header checkbox state to every row of the table.
            SetCheckBoxForAllUsers(checkSelectAll.Checked);
        }

        /// <summary>
        /// Validates against the table, then applies the selection to the queue on a worker task
        /// behind the splash before closing with OK.
        /// </summary>
        private void ButtonExit_Click(object sender, EventArgs e)
        {
            if (AtLeastOneMailboxSelected() == false)
            {
                MessageBox.Show("You must select at least one mailbox to copy messages for");
                return;
            }
            Task.Factory.StartNew(() =>
           {
               Thread.Sleep(10);
               // Set all the mailboxes in the queue to the Enabled property based on whether they're in the grid or not.  This prevents "disabled" items from staying disabled
               _messageFunctions.SetAllMailboxSkipValues(true);
               SelectedUserCount = 0;
               // Only mailboxes that have a row in the table are updated below; every other queued
               // mailbox keeps the state set by SetAllMailboxSkipValues(true).
               foreach (DataRow row in _dataTableMailboxes.Rows)
               {
                   // The boolean cell goes through its string form, such as "True", and the ToBool
                   // extension.
                   var blnSelected = row["selected"].ToString().ToBool();
                   var objectId = row["ObjectId"].ToString();
                   var mailbox = _messageFunctions.GetMailboxInQueueByObjectId(objectId);
                   // A row whose ObjectId is not found in the queue is logged and left out of
                   // SelectedUserCount.
                   if (mailbox == null)
                   {
                       Logger.Log("(error) could not find mailbox by objectId in ButtonExit_Click:" + objectId);
                       continue;
                   }
                   if (blnSelected) SelectedUserCount++;
                   mailbox.IncludeMailboxInCopy(blnSelected);
               }
               // Has to be reached on this path as well, or the ShowDialog below stays open.
               CloseSplash();
           });
            _splashScreen.ShowDialog(this);
            // OK tells the caller the queue now reflects the grid selection and SelectedUserCount
            // is set.
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Reads the backing table, so it agrees with what Save will apply; an empty table returns
        /// false.
        /// </summary>
        private bool AtLeastOneMailboxSelected()
        {
            foreach (DataRow row in _dataTableMailboxes.Rows)
            {
                if (row["selected"].ToString().ToBool()) return true;
            }
            return false;
        }

        /// <summary>
        /// The grid is read-only (set in the designer), so the checkbox is toggled in code. Only
        /// column 0, the selected column added first in InitializeMailboxDataTable, reacts to a
        /// single click, and RowIndex -1 is the header row.
        /// </summary>
        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 0 || e.RowIndex < 0) return;
            // Writing the cell updates the bound DataTable row, which is what Save reads; any
            // value other than boolean true becomes true.
            dataGridView.Rows[e.RowIndex].Cells["selected"].Value = !dataGridView.Rows[e.RowIndex].Cells["selected"].Value.Equals(true);
        }

        private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click toggles the row from any column; header double-clicks (RowIndex -1)
            // are ignored.
            if (e == null || e.RowIndex < 0) return;
            dataGridView.Rows[e.RowIndex].Cells["selected"].Value = !dataGridView.Rows[e.RowIndex].Cells["selected"].Value.Equals(true);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Prepares the form for first use: an empty table with its columns, and the list of
        /// selection types.
        /// </summary>
        private void ReloadData()
        {
            InitializeMailboxDataTable();
            lblRowsInGrid.Text = "Users in grid: 0";
            checkSelectAll.Checked = false;
            comboObjectSelectionType.Items.Clear();
            comboObjectSelectionType.Items.Add("All users");
            comboObjectSelectionType.Items.Add("Users in this class of service");
            comboObjectSelectionType.Items.Add("Users in this public distribution list");
            comboObjectSelectionType.Items.Add("Users in this extension range");
            comboObjectSelectionType.Items.Add("Users in this CSV file");
            comboObjectSelectionType.Items.Add("Users with this string in their display name");
            comboObjectSelectionType.Items.Add("Users associated with this search partition");
            // Setting the index raises SelectedIndexChanged, so UpdateInputOptions runs for All
            // users.
            comboObjectSelectionType.SelectedIndex = 0;
            buttonAddRowsToGrid.Visible = true;
            comboObjectSelectionType.Visible = true;
        }
        /// <summary>
        /// Empties the rows on every call but builds the columns only once, using the selected
        /// column as the marker that they already exist.
        /// </summary>
        private void InitializeMailboxDataTable()
        {
            _dataTableMailboxes.Clear();
            if (_dataTableMailboxes.Columns.Contains("selected")) return;
            _dataTableMailboxes.CaseSensitive = false;
            // selected is added first so it becomes column 0, which DataGridView_CellClick relies
            // on.
            _dataTableMailboxes.Columns.Add("selected", typeof(bool), " ");
            _dataTableMailboxes.Columns.Add("Alias", typeof(string));
            _dataTableMailboxes.Columns.Add("DTMFAccessID", typeof(string));
            _dataTableMailboxes.Columns.Add("FirstName", typeof(string));
            _dataTableMailboxes.Columns.Add("LastName", typeof(string));
            _dataTableMailboxes.Columns.Add("DisplayName", typeof(string));
            // Declared in lower case; other code reads it as ObjectId or ObjectID, which
            // DataColumnCollection resolves by falling back to a case-insensitive name match.
            _dataTableMailboxes.Columns.Add("objectid", typeof(string));

        }
        /// <summary>
        /// Hides and clears every criterion control, then shows only those the chosen type needs;
        /// list-based types refill comboObjectList from a server view each time they are chosen.
        /// </summary>
        private void UpdateInputOptions()
        {
            textObjectID.Text = "";
            textGeneric.Text = "";
            comboObjectList.Visible = false;
            // textGeneric stays read-only unless free text is wanted; for distribution lists and
            // CSV it only displays what ButtonSelect_Click picked.
            textGeneric.ReadOnly = true;
            textExtHigh.Visible = false;
            textExtLow.Visible = false;
            labelExtRangeTo.Visible = false;
            textGeneric.Visible = false;
            buttonSelect.Visible = false;
            switch (comboObjectSelectionType.Text.ToLower())
            {
                case "users in this class of service":
                    comboObjectList.Visible = true;
                    ComboBoxHelper.FillComboBoxWithObjects(GlobalItems.SourceConnectionServer, comboObjectList, "vw_COS", "DisplayName", "ObjectID", true);
                    break;

                case "users in this public distribution list":
                    textGeneric.Visible = true;
                    buttonSelect.Visible = true;
                    break;

                case "users in this extension range":
                    textExtHigh.Visible = true;
                    textExtLow.Visible = true;
                    labelExtRangeTo.Visible = true;
                    break;

                case "users in this csv file":
                    textGeneric.Visible = true;
                    buttonSelect.Visible = true;
                    break;

                case "users associated with this phone system":
                    comboObjectList.Visible = true;
                    ComboBoxHelper.FillComboBoxWithObjects(GlobalItems.SourceConnectionServer, comboObjectList, "vw_MediaSwitch", "DisplayName", "ObjectId", true);
                    break;

                case "users with this string in their display name":
                    textGeneric.Visible = true;
                    textGeneric.ReadOnly = false;
                    textGeneric.Enabled = true;
                    break;

                case "users associated with this search partition":
                    comboObjectList.Visible = true;
                    ComboBoxHelper.FillComboBoxWithObjects(GlobalItems.SourceConnectionServer, comboObjectList, "vw_Partition", "Description", "ObjectID", true);
                    break;

                case "all users":
                    // do nothing
                    break;
                default:
                    if (Debugger.IsAttached) Debugger.Break();
                    break;
            }
        }

        /// <summary>
        /// Fetches the ObjectID and extension of every subscriber and filters them here by numeric
        /// value, inclusive at both ends. For 1000 to 1099, extensions 1000, 01050 (read as 1050)
        /// and 1099 match while 999 does not. Runs entirely on the UI thread.
        /// </summary>
        private void AddUsersByExtensionRange(ulong pExtensionStart, ulong pExtensionEnd)
        {
            // Reversed bounds are logged and the grid is left unchanged.
            if (pExtensionEnd < pExtensionStart)
            {
                Logger.Log("(error) invalid extension ranges passed to AddUsersbyExtensionRange on FormChooseSubscribers. Low=" +
                                     pExtensionStart + ", high=" + pExtensionEnd);
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            buttonAddRowsToGrid.Enabled = false;
            dataGridView.DataSource = null;
            // The table is emptied here as well; the caller has already cleared the duplicate
            // list.
            InitializeMailboxDataTable();
            // Raises CheckedChanged when the value changes, as in ButtonAddRowsToGrid_Click,
            // before the table is filled.
            checkSelectAll.Checked = true;
            DataTable dataTable;
            var fetchResult = GlobalItems.SourceConnectionServer.FillDataTableBlocking("SELECT ObjectID, DTMFAccessID FROM vw_Subscriber",
                out dataTable, false);
            // On failure the grid is left unbound and the cursor and Add button are restored.
            if (fetchResult.Successful == false)
            {
                Logger.Log("(error) fetching users for extension check in AddUsersByExtensionRange in FrmChooseSubscribers:" +
                                     fetchResult);
                Cursor.Current = Cursors.Default;
                buttonAddRowsToGrid.Enabled = true;
                return;
            }
            // now evaluate rows for extension matches
            foreach (DataRow row in dataTable.Rows)
            {
                ulong intExt;
                // Extensions that are not whole non-negative numbers, such as ones containing
                // letters, are logged and skipped.
                if (ulong.TryParse(row["DTMFAccessID"].ToString(), out intExt) == false)
                {
                    Logger.Log("(error) converting extension to unsigned long in AddUserByExtensionRange on FormChooseSubscribers:" + row["DTMFAccessId"]);
                    continue;
                }
                if (intExt <= pExtensionEnd && intExt >= pExtensionStart)
                {
                    // Matches still pass through AddSubscriberByObjectId, so only users present in
                    // the queue are added.
                    AddSubscriberByObjectId(row["ObjectId"].ToString());
                }
            }
            dataTable.Dispose();
            Cursor.Current = Cursors.Default;
            buttonAddRowsToGrid.Enabled = true;
            try
            {
                // Binding is wrapped so a failure is logged rather than escaping the click
                // handler.
                dataGridView.DataSource = _dataTableMailboxes;
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached) Debugger.Break();
                Logger.Log("(error) binding dataset to grid in AddUsersByExtensionRange on FormChooseSubscribers:" + ex.Message, true, true, false, false, true);
            }
            UpdateGridDisplay();
        }
        /// <summary>
        /// Adds one user to the table when their ObjectId is in the message queue, taking the
        /// initial checkbox from the queued mailbox's SkipMailboxMove. Called for every ObjectId
        /// from the SQL, extension and CSV paths, each call issuing its own detail query.
        /// </summary>
        private void AddSubscriberByObjectId(string pSubscriberObjectId)
        {
            if (string.IsNullOrEmpty(pSubscriberObjectId))
            {
                if (Debugger.IsAttached) Debugger.Break();
                Logger.Log("Empty SubscriberObjectID passed into AddSubscriberByObjectID on FormChooseSubscribers");
                return;
            }
            Logger.Log("[debug] AddSubscriberByObjectID - Searching for user by ObjectID=" + pSubscriberObjectId, true, true, false, true);
            var mailbox = _messageFunctions.GetMailboxInQueueByObjectId(pSubscriberObjectId);
            // Users not in the queue are dropped silently; this is what limits the grid to queued
            // mailboxes.
            if (mailbox == null) return;
            DataTable dataTable;
            // Quotes are doubled so the ObjectId stays inside the SQL literal.
            var sql =
                "SELECT vw_Subscriber.Alias, vw_Subscriber.FirstName, vw_Subscriber.LastName, vw_Subscriber.DisplayName, vw_Subscriber.DTMFAccessID, vw_Subscriber.ObjectID FROM vw_Subscriber WHERE vw_Subscriber.Objectid='" +
                pSubscriberObjectId.Replace("'", "''") + "'";
            var fetchResult = GlobalItems.SourceConnectionServer.FillDataTableBlocking(sql, out dataTable, false);
            if (fetchResult.Successful == false)
            {
                Logger.Log("(error) Error querying database for user based on ObjectID returned from search in AddSubscriberByObjectID:" + pSubscriberObjectId + "\nError=" + fetchResult.ErrorDetails);
                if (dataTable != null) dataTable.Dispose();
                return;
            }
            // We searched for a subscriber directly on the Connection server... this should always return one match
            if (dataTable.Rows.Count == 1)
            {
                var row = dataTable.Rows[0];
                // Zero or several rows add nothing. A queued mailbox marked to skip appears
                // unchecked, any other appears checked.
                AddUserToGrid(row["Alias"].ToString(), row["DTMFAccessID"].ToString(), row["FirstName"].ToString(), row["LastName"].ToString(), row["DisplayName"].ToString(), row["ObjectID"].ToString(), mailbox.SkipMailboxMove);
            }
            dataTable.Dispose();
        }

        /// <summary>
        /// The only writer of rows into _dataTableMailboxes. The ObjectId is recorded before the
        /// row is added, so a later call with the same ObjectId is skipped even if this add throws.
        /// </summary>
        private void AddUserToGrid(string pAlias, string pExtension, string pFirstName, string pLastName, string pDisplayName, string pObjectId, bool pSkipMailbox = false)
        {
            if (_objectIdList.Contains(pObjectId))
            {
                Logger.Log("Duplicate subscriber encountered in import file, Alias=" + pAlias + ", Display Name=" + pDisplayName + ", OBjectID=" + pObjectId + "\r\nSkipping row");
                return;
            }
            _objectIdList.Add(pObjectId);
            try
            {
                // Rows.Add() with no arguments appends a default row, which is then filled by
                // column name through the same case-insensitive lookup.
                var dataRow = _dataTableMailboxes.Rows.Add();
                dataRow["selected"] = !pSkipMailbox;
                dataRow["alias"] = pAlias;
                dataRow["dtmfaccessid"] = pExtension;
                dataRow["firstname"] = pFirstName;
                dataRow["lastname"] = pLastName;
                dataRow["displayname"] = pDisplayName;
                dataRow["objectid"] = pObjectId;
            }
            catch (Exception ex)
            {
                Logger.Log("(error) adding user to grid, Alias=" + pAlias + ", Display Name=" + pDisplayName + ", OBjectID=" + pObjectId + "\r\nerror=" + ex.Message, true, true, false, false, true);
                if (Debugger.IsAttached) Debugger.Break();
            }
        }

        /// <summary>
        /// Styles the bound grid and refreshes the count label. It has to run after each rebind,
        /// because setting DataSource again regenerates the columns and drops these settings.
        /// </summary>
        private void UpdateGridDisplay()
        {
            // Nothing is styled until the table's columns are bound. The column lookups below use
            // the table's own column names, since DataGridView column name lookup is case-sensitive
            // under Mono.
            if (dataGridView.Columns.Count < 5) return;
            dataGridView.Columns["selected"].HeaderText = " ";
            dataGridView.Columns["selected"].DisplayIndex = 0;
            dataGridView.Columns["Alias"].HeaderText = "Alias";
            dataGridView.Columns["FirstName"].HeaderText = "First Name";
            dataGridView.Columns["LastName"].HeaderText = "Last Name";
            dataGridView.Columns["DisplayName"].HeaderText = "Display Name";
            dataGridView.Columns["DTMFAccessID"].HeaderText = "Extension";
            dataGridView.Columns["objectid"].Visible = false;
            // With no rows the header checkbox is hidden, as there is nothing to select.
            if (dataGridView.Rows.Count < 1)
            {
                lblRowsInGrid.Text = "Users in grid: 0";
                checkSelectAll.Visible = false;
                return;
            }
            // Freezing keeps the checkbox column in view when the grid scrolls sideways.
            dataGridView.Columns["selected"].Frozen = true;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView.ColumnHeadersDefaultCellStyle.Font = new Font(dataGridView.Font, FontStyle.Bold);
            // Sorted by alias each time, so row order does not follow the order in which users
            // were found.
            dataGridView.Sort(dataGridView.Columns["Alias"], ListSortDirection.Ascending);
            // The select-all checkbox is laid over the top-left corner of the grid, above the
            // selected column's blank header.
            checkSelectAll.Top = dataGridView.Top + 5;
            checkSelectAll.Left = dataGridView.Left + 5;
            checkSelectAll.Visible = true;
            checkSelectAll.BringToFront();
            dataGridView.ForceResize();
            lblRowsInGrid.Text = "Users in grid: " + dataGridView.Rows.Count;
        }

        /// <summary>
        /// Writes the flag into every table row while the grid is unbound, then rebinds and
        /// restyles, which also re-sorts by alias.
        /// </summary>
        private void SetCheckBoxForAllUsers(bool pCheck)
        {
            Cursor = Cursors.WaitCursor;
            dataGridView.DataSource = null;
            foreach (DataRow row in _dataTableMailboxes.Rows)
            {
                row["selected"] = pCheck;
            }
            dataGridView.DataSource = _dataTableMailboxes;
            UpdateGridDisplay();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reads a comma-separated file whose first line names an ALIAS and/or EXTENSION column in
        /// any letter case, and looks up one user per following line; other columns are ignored.
        /// The caller binds the grid afterwards.
        /// </summary>
        private void AddUsersFromCsv(string pCsvPath)
        {
            Logger.Log("Adding users from CSV:" + pCsvPath);
            var aliasColumn = -1; var extensionColumn = -1; var skippedRows = 0; var goodRows = 0;
            if (File.Exists(pCsvPath) == false)
            {
                if (Debugger.IsAttached) Debugger.Break();
                Logger.Log("(error) CSV File not found in AddUSersFromCSV on FormChooseSubscribers:" + pCsvPath, true, true, false, false, true);
                return;
            }
            TextFieldParser csvReader;
            try
            {
                csvReader = new TextFieldParser(pCsvPath);
            }
            catch (ArgumentNullException ex)
            {
                if (Debugger.IsAttached) Debugger.Break();
                Logger.Log("(error) reading CSV file in AddUsersFromCSV on FormChooseSubscribers:" + ex.Message, true, true, false, false, true);
                return;
            }
            // The using block disposes the parser on every return below.
            using (csvReader)
            {
                csvReader.TextFieldType = FieldType.Delimited;
                csvReader.SetDelimiters(",");
                // Quoted fields may contain commas, so "Room 1, East" stays one field.
                csvReader.HasFieldsEnclosedInQuotes = true;
                // try to read the fist line, which should contain the column headers
                if (csvReader.EndOfData)
                {
                    // An empty file returns here before the table or grid is touched.
                    Logger.Log("Invalid CSV file format - check the help file for CSV file format details", true, true, false, false, true);
                    return;
                }
                // From here the previous grid contents are discarded, even if the header checks
                // below fail.
                dataGridView.DataSource = null;
                checkSelectAll.Visible = false;
                InitializeMailboxDataTable();
                _objectIdList.Clear();
                var fieldData = csvReader.ReadFields();
                if (fieldData == null)
                {
                    Logger.Log("Invalid CSV format.  Empty row returned fetching first line.  Check the help file for details", true, true, false, false, true);
                    return;
                }
                // Header names are matched ignoring case; if a name repeats, the later column
                // wins.
                for (var iCounter = 0; iCounter <= fieldData.Length - 1; iCounter++)
                {
                    if (fieldData[iCounter].Equals("ALIAS", StringComparison.OrdinalIgnoreCase)) { aliasColumn = iCounter; }
                    else if (fieldData[iCounter].Equals("EXTENSION", StringComparison.OrdinalIgnoreCase)) { extensionColumn = iCounter; }
                }
                // At least one of the two columns is required; a file with only one is searched by
                // that value alone.
                if (aliasColumn < 0 && extensionColumn < 0)
                {
                    Logger.Log("Invalid CSV format.  No ALIAS or EXTENSION column found in the first row of the selected CSV file.  Check the help file for details", true, true, false, false, true);
                    return;
                }
                // Rows with fewer fields than the header are skipped. For the header
                // ALIAS,EXTENSION,NOTES the last index is 2, so a line such as user1,1001 with two
                // fields is counted as skipped.
                var lastCellPosition = fieldData.Length - 1;
                while (!csvReader.EndOfData)
                {
                    try
                    {
                        // A line the parser cannot split raises MalformedLineException, which the
                        // catch counts before moving on to the next line.
                        fieldData = csvReader.ReadFields();
                        if (fieldData == null)
                        {
                            if (Debugger.IsAttached) Debugger.Break();
                            Logger.Log("(error) null row returned from file reader in AddUsersFromCSV on FormChooseSubscribers");
                            continue;
                        }
                        if (fieldData.Length - 1 < lastCellPosition)
                        {
                            skippedRows++;
                            if (Debugger.IsAttached) Debugger.Break();
                            continue;
                        }
                        string strAlias = "", strExt = "";
                        if (aliasColumn > -1)
                            strAlias = fieldData[aliasColumn];
                        if (extensionColumn > -1)
                            strExt = fieldData[extensionColumn];
                        int intMatchCount;
                        // goodRows counts rows whose search succeeded; a user is added only when
                        // that search found exactly one match and the mailbox is in the queue.
                        if (AddSubscriberByAliasOrExtension(strAlias, strExt, out intMatchCount) == false)
                        {
                            skippedRows++;
                            continue;
                        }
                        goodRows++;
                    }
                    catch (MalformedLineException) { skippedRows++; }
                }
                UpdateGridDisplay();
                Logger.Log("CSV parse complete. " + goodRows + " good rows found with matching subscribers and " + skippedRows + " rows that were malformed or did not correspond to any subscribers in the database.", true, true, false, false, true);
            }
        }

        /// <summary>
        /// Searches the server by alias and/or extension and adds the user when exactly one match
        /// is found. Returns false for empty input or a failed search, and true after any
        /// successful search, even one with zero or several matches, which add nothing.
        /// </summary>
        private bool AddSubscriberByAliasOrExtension(string pAlias, string pExtension, out int pMatchCount)
        {
            pMatchCount = 0;
            if (string.IsNullOrEmpty(pAlias) && string.IsNullOrEmpty(pExtension))
            {
                if (Debugger.IsAttached) Debugger.Break();
                Logger.Log("Empty alias and extension passed into AddSubscriberbyAliasOrExtension on FormChooseSubscribers");
                return false;
            }
            Logger.Log("[debug] AddSubscriberByAliasOrExtension - Searching for user by alias=" + pAlias + ", or extension=" + pExtension, true, true, false, true);
            // An extension that fails IsValidExtension is blanked, so the search relies on the
            // alias alone.
            if (UnityConnectionServerOdbcSdk.IsValidExtension(pExtension, 1) == false)
            {
                if (!string.IsNullOrEmpty(pExtension)) Logger.Log("    Invalid extension format:" + pExtension);
                pExtension = "";
            }
            string objectId, error;
            // pMatchCount and objectId come from the search; on failure only the error text is
            // logged.
            if (GlobalItems.SourceConnectionServer.FindUserByAliasOrExtension(pAlias, pExtension, true, out pMatchCount, out objectId, out error) == false)
            {
                Logger.Log("    " + error);
                return false;
            }
            if (pMatchCount == 1)
                AddSubscriberByObjectId(objectId);
            return true;
        }

        /// <summary>
        /// Delegate type used to marshal BindGridToDataSource onto the grid's thread.
        /// </summary>
        private delegate void BindGridToDataSourceDelegate(DataTable pTable);
        // can modify controls owned by parent form, this one owned by main thread      
        private void BindGridToDataSource(DataTable pTable)
        {
            // Called from the background task. Invoke runs the whole method again on the UI thread
            // and blocks the worker until it returns, so the per-user queries below also run on
            // the UI thread while the splash is modal. Rows go into _dataTableMailboxes, and the
            // caller binds the grid once the splash closes.
            if (dataGridView.InvokeRequired)
            {
                dataGridView.Invoke(new BindGridToDataSourceDelegate(BindGridToDataSource), pTable);
                return;
            }
            foreach (DataRow row in pTable.Rows)
            {
                AddSubscriberByObjectId(row["ObjectId"].ToString());
            }
        }

        /// <summary>
        /// Delegate type used to marshal CloseSplash onto the splash's thread.
        /// </summary>
        private delegate void CloseSplashDelegate();
        /// <summary>
        /// May run on the worker thread, so it marshals the Close to the splash's own thread. The
        /// worker can get here before ShowDialog has shown the splash, so it waits for that first.
        /// </summary>
        private void CloseSplash()
        {
            if (_splashScreen == null) return;
            while (!_splashScreen.Visible) Thread.Sleep(10);
            // From the worker, Invoke re-enters this method on the UI thread, where the visibility
            // wait passes at once and Close ends the caller's ShowDialog.
            if (_splashScreen.InvokeRequired)
            {
                _splashScreen.Invoke(new CloseSplashDelegate(CloseSplash));
                return;
            }

            _splashScreen.Close();
        }
        /// <summary>
        /// Opens the picker for the current type and stores the choice where
        /// ButtonAddRowsToGrid_Click reads it.
        /// </summary>
        private void ButtonSelect_Click(object sender, EventArgs e)
        {
            var strSelection = comboObjectSelectionType.Text.ToLower();
            switch (strSelection)
            {
                case "users in this public distribution list":
                    using (var selectForm = new FrmSelectObjectFromConnection(SearchObjectType.DistributionList, ""))
                    {
                        if (selectForm.ShowDialog() == DialogResult.OK)
                        {
                            // The ObjectId goes into the hidden textObjectID used by the query;
                            // the display name is only shown in textGeneric.
                            textObjectID.Text = selectForm.TargetObjectId;
                            textGeneric.Text = selectForm.TargetDisplayName;
                        }
                    }
                    break;

                case "users in this csv file":
                    OpenFileDialog1.ShowDialog();
                    // A chosen path goes into the read-only textGeneric, where the Add handler
                    // checks that the file exists.
                    if (OpenFileDialog1.FileName.Length > 0)
                    {
                        textGeneric.Text = OpenFileDialog1.FileName;
                        return;
                    }
                    break;

                default:
                    if (Debugger.IsAttached) Debugger.Break();
                    break;
            }
        }
        #endregion
    }
}
