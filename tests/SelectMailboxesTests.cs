/*
 * Drives the mailbox selection dialog and checks what it changes in the main window and in the
 * main form's message bucket. xUnit makes a new instance of this class for each test and disposes
 * it afterwards. So each test gets a fresh program with reset data, logged into both servers, with
 * the dialog opened by the constructor. The helpers choose a selection type and an object in the
 * dialog's combo boxes, press Add and read the grid back as aliases marked when unchecked. Save
 * presses the exit button and waits for the dialog to close. After that, the main form's counts
 * and each mailbox's SkipMailboxMove flag follow the checked rows.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calranex.Unity.Connection.MessageShuttle;
using Calranex.UnityConnection.OdbcSdk;
using Xunit;

namespace ConnectionMessageShuttle.Tests
{
    public class SelectMailboxesTests : System.IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the program has started by the
        /// time the constructor logs in.
        /// </summary>
        private readonly ProgramUnderTest _program = new ProgramUnderTest();
        private readonly FormSelectMailboxes _dialog;

        public SelectMailboxesTests()
        {
            _program.LogInToBoth();
            _program.Click(_program.Main, "LimitWhichMailboxesAreCopiedToolStripMenuItem");
            // Click only posts the menu item's handler, which shows the dialog modally, so the
            // dialog is found by waiting for it rather than from a return value.
            _dialog = _program.WaitForForm<FormSelectMailboxes>();
        }

        public void Dispose() { _program.Dispose(); }

        private void Choose(string pSelectionType, string pObject = null)
        {
            _program.OnUi(() => _program.Field<ComboBox>(_dialog, "comboObjectSelectionType").SelectedItem = pSelectionType);
            // Types that need a particular object take a second choice. The item is matched by its
            // ToString text, and First throws when no item has that text, which fails the test.
            if (pObject != null)
                _program.OnUi(() =>
                {
                    var combo = _program.Field<ComboBox>(_dialog, "comboObjectList");
                    combo.SelectedItem = combo.Items.Cast<object>().First(i => i.ToString() == pObject);
                });
        }

        /// <summary>Presses Add and returns the grid's rows as "alias" or "alias (unchecked)", in grid order.</summary>
        private string[] Add()
        {
            _program.Click(_dialog, "buttonAddRowsToGrid");
            // Add is finished when its button is enabled again and no splash screen is visible.
            // Both are checked in one UI call, so they describe the same moment.
            ProgramUnderTest.WaitFor(() => _program.OnUi(() => _program.Field<Button>(_dialog, "buttonAddRowsToGrid").Enabled &&
                !Application.OpenForms.OfType<FrmSplashScreen>().Any(f => f.Visible)));
            return Rows();
        }

        private string[] Rows()
        {
            // Equals(true) compares the boxed cell value, so any value other than true reads as
            // unchecked.
            return _program.OnUi(() => _program.Field<DataGridView>(_dialog, "dataGridView").Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells["alias"].Value + (r.Cells["selected"].Value.Equals(true) ? "" : " (unchecked)")).ToArray());
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control pControl)
        {
            // Yields the control itself and then, depth first, every control nested in it, so a
            // button inside a panel of the file dialog is found too.
            return new[] { pControl }.Concat(pControl.Controls.Cast<Control>().SelectMany(Descendants));
        }

        private void Save()
        {
            _program.Click(_dialog, "ButtonExit");
            // WaitClosed also lets the handler that opened the dialog carry on, so the main form's
            // labels are updated before the caller reads them.
            _program.WaitClosed(_dialog);
        }

        [Fact]
        public void ChosenMailboxesSetTheMainFormsCountsAndTheCopySkipsTheOthers()
        {
            Choose("All users");
            Assert.Equal(new[] { "alice", "bob", "carol", "dave" }, Add());
            // Clicking bob's box takes him out of the copy.
            _program.OnUi(() => _dialog.GetType().GetMethod("DataGridView_CellClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(_dialog, new object[] { null, new DataGridViewCellEventArgs(0, 1) }));
            // The event args name column 0, row 1, which is bob's row in the order Add just
            // returned, so only that row should now read unchecked.
            Assert.Equal(new[] { "alice", "bob (unchecked)", "carol", "dave" }, Rows());
            Save();
            // Three of the four mailboxes remain, and the total drops from 6 to 5, so bob's one
            // source message is left out.
            Assert.Equal("3", _program.Text(_program.Main, "labelMailboxesSelected"));
            Assert.Equal("5", _program.Text(_program.Main, "label1TotalMessagesToCopy"));
            var bucket = _program.Main.MessageBucket;
            // An unchecked mailbox stays in the bucket with SkipMailboxMove set, rather than being
            // removed. Both users are looked up by their object id.
            Assert.True(bucket.GetMailboxInQueueByObjectId("su-bob").SkipMailboxMove);
            Assert.False(bucket.GetMailboxInQueueByObjectId("su-alice").SkipMailboxMove);
        }

        [Fact]
        public void SelectionTypesFillTheGridWithTheMatchingUsersInTheCopy()
        {
            Choose("Users in this class of service", "Executive COS");
            Assert.Equal(new[] { "carol", "dave" }, Add());
            // Each Add replaces the grid with the new type's matches. The class of service gave
            // carol and dave, and the partition leaves only dave.
            Choose("Users associated with this search partition", "Branch partition");
            Assert.Equal(new[] { "dave" }, Add());
            Choose("Users with this string in their display name");
            _program.OnUi(() => _program.Field<TextBox>(_dialog, "textGeneric").Text = "CO");
            Assert.Equal(new[] { "carol" }, Add());
        }

        [Fact]
        public void ADistributionListIsPickedWithTheObjectPicker()
        {
            Choose("Users in this public distribution list");
            // Pressing Add before a list is picked is refused with a message box, and the dialog
            // stays open for the next step.
            _program.Click(_dialog, "buttonAddRowsToGrid");
            Assert.Equal("You must first select a public distribution list", _program.AnswerMessageBox());
            // buttonSelect opens the object picker. A search is typed and run there, and the
            // result list is polled until its single match appears.
            _program.Click(_dialog, "buttonSelect");
            var picker = _program.WaitForForm<FrmSelectObjectFromConnection>();
            _program.Type(picker, "textSearch", "sales");
            _program.Press(picker, "buttonSearch");
            ProgramUnderTest.WaitFor(() => _program.OnUi(() => ((ListBox)picker.Controls.Find("listResults", true)[0]).Items.Count == 1));
            _program.OnUi(() => ((ListBox)picker.Controls.Find("listResults", true)[0]).SelectedIndex = 0);
            _program.Press(picker, "buttonOK");
            // Waiting until the picker's choice shows in textGeneric keeps Add from running before
            // the selection has landed.
            ProgramUnderTest.WaitFor(() => _program.Text(_dialog, "textGeneric") == "Sales Team");
            Assert.Equal(new[] { "bob", "carol" }, Add());
        }

        [Theory]
        [InlineData("", "1003", "You must enter a number for the low extension value")]
        [InlineData("1001", "", "You must enter a number for the high extension value")]
        [InlineData("10a1", "1003", "Only numbers are allowed for the low extension range value")]
        [InlineData("1001", "x", "Only numbers are allowed for the high extension range value")]
        [InlineData("1003", "1001", "The low extension value must be lower than the high extension value")]
        public void AnExtensionRangeIsChecked(string pLow, string pHigh, string pMessage)
        {
            // Each data row gives a bad pair of bounds: one missing, one with a non-digit, or low
            // above high. Each case has its own message.
            Choose("Users in this extension range");
            _program.OnUi(() => { _program.Field<TextBox>(_dialog, "textExtLow").Text = pLow; _program.Field<TextBox>(_dialog, "textExtHigh").Text = pHigh; });
            _program.Click(_dialog, "buttonAddRowsToGrid");
            Assert.Equal(pMessage, _program.AnswerMessageBox());
        }

        [Fact]
        public void AnExtensionRangeAddsTheUsersInIt()
        {
            Choose("Users in this extension range");
            // The high bound has a leading zero, and 1001 to 01003 still covers alice, bob and
            // carol, so the bounds are compared as numbers, not as text.
            _program.OnUi(() => { _program.Field<TextBox>(_dialog, "textExtLow").Text = "1001"; _program.Field<TextBox>(_dialog, "textExtHigh").Text = "01003"; });
            Assert.Equal(new[] { "alice", "bob", "carol" }, Add());
        }

        [Fact]
        public void ACsvFileAddsTheUsersItNamesByAliasOrExtension()
        {
            var csv = Path.GetTempFileName();
            // The file has a header, a row with only the alias dave, rows with only the extensions
            // 1002 or 1001, a row matching nobody, and a line with too few fields. The unmatched
            // row and the short line add nothing.
            File.WriteAllLines(csv, new[] { "Extension,Alias,Note", ",dave,x", "1002,,x", "9999,nobody,x", "short", "1001,,x" });
            Choose("Users in this CSV file");
            _program.OnUi(() => _program.Field<OpenFileDialog>(_dialog, "OpenFileDialog1").FileName = csv);
            _program.Click(_dialog, "buttonSelect");
            // The file dialog opens with the file name set beforehand. It is found by its title,
            // and its Open button is matched with any & mnemonic marker stripped.
            var fileDialog = _program.WaitForForm<Form>(f => f.Text == "Select CSV File For Import");
            _program.OnUi(() => fileDialog.Controls.Cast<Control>().SelectMany(Descendants).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick());
            ProgramUnderTest.WaitFor(() => _program.Text(_dialog, "textGeneric") == csv);
            Assert.Equal(new[] { "alice", "bob", "dave" }, Add());
        }

        [Fact]
        public void SelectAllAndSaveWithNothingSelected()
        {
            Choose("All users");
            Add();
            // Clearing Select all unchecks every row in the grid.
            _program.OnUi(() => _program.Field<CheckBox>(_dialog, "checkSelectAll").Checked = false);
            Assert.All(Rows(), r => Assert.EndsWith("(unchecked)", r));
            _program.Click(_dialog, "ButtonExit");
            // The save is refused while nothing is checked and the dialog stays open, so Select
            // all can then check every row again.
            Assert.Equal("You must select at least one mailbox to copy messages for", _program.AnswerMessageBox());
            _program.OnUi(() => _program.Field<CheckBox>(_dialog, "checkSelectAll").Checked = true);
            Assert.Equal(new[] { "alice", "bob", "carol", "dave" }, Rows());
        }

        [Fact]
        public void CancelPutsEveryMailboxBackIntoTheCopy()
        {
            Choose("Users in this class of service", "Executive COS");
            Add();
            Save();
            Assert.Equal("2", _program.Text(_program.Main, "labelMailboxesSelected"));
            _program.Click(_program.Main, "LimitWhichMailboxesAreCopiedToolStripMenuItem");
            var again = _program.WaitForForm<FormSelectMailboxes>();
            // Cancel on the second opening undoes the earlier save, so no mailbox in any mailstore
            // keeps SkipMailboxMove set.
            _program.Click(again, "ButtonCancel");
            _program.WaitClosed(again);
            Assert.Equal(0, _program.OnUi(() => _program.Main.MessageBucket.MailstoreList.SelectMany(m => m.Mailboxes).Count(b => b.SkipMailboxMove)));
        }
    }
}
