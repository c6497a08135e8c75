/*
 * Checks the source and target logins through the real main window. Each test starts the program
 * with ProgramUnderTest, clicks a login button, fills the login dialog, then reads labels and
 * button states back on the UI thread. A source login has to succeed before the target login is
 * enabled, and both have to succeed before the copy can start, so the tests log in in that order.
 * Tests that pass false keep the data the previous test left, and none of their assertions depend
 * on message counts. The others reset the data, so the counts they assert start from known rows.
 */
using System.IO;
using System.Windows.Forms;
using Calranex.UnityConnection.OdbcSdk;
using Calranex.Utility;
using Xunit;

namespace ConnectionMessageShuttle.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginToSourceShowsItsDetailsAndEnablesTheTargetLogin()
        {
            using (var program = new ProgramUnderTest())
            {
                // LogInToSource returns only once the target login button is enabled, which is the
                // sign that the source login went through.
                program.LogInToSource();
                Assert.Equal(ProgramUnderTest.SourceAddress, program.Text(program.Main, "labelSourceServerName"));
                Assert.Equal("12.5.1.11900-57", program.Text(program.Main, "labelSourceServerVersion"));
                Assert.Equal("5", program.Text(program.Main, "labelSourceServerUserCount"));
                Assert.Equal("7", program.Text(program.Main, "labelSourceServerMessageCount"));
                Assert.False(program.Enabled("buttonLoginToSource"));
            }
        }

        [Fact]
        public void AWrongPasswordIsRefusedAndTheDialogStaysOpen()
        {
            using (var program = new ProgramUnderTest(false))
            {
                // The wrong password makes the login fail, and the server's own error text is
                // shown in a message box that AnswerMessageBox confirms with OK.
                program.LogIn("buttonLoginToSource", ProgramUnderTest.SourceAddress, "wrong");
                Assert.Contains("password authentication failed", program.AnswerMessageBox());
                // After that box closes, the login dialog is expected to still be open. It is
                // found again and cancelled, so it is not left for Dispose to close.
                var login = program.WaitForForm<FormRemoteLoginForm>();
                program.Press(login, "buttonCancel");
                program.WaitClosed(login);
                // {none} is the label's text while no source is connected. The target login stays
                // off because no source login succeeded.
                Assert.Equal("{none}", program.Text(program.Main, "labelSourceServerName"));
                Assert.False(program.Enabled("buttonLoginToTarget"));
            }
        }

        [Fact]
        public void LoginToTargetWithTheSourceAddressIsRefusedAsTheSameServer()
        {
            using (var program = new ProgramUnderTest(false))
            {
                program.LogInToSource();
                // The source address is given a second time, so the program sees the same server
                // on both sides and refuses it with a message containing "same".
                program.LogIn("buttonLoginToTarget", ProgramUnderTest.SourceAddress);
                Assert.Contains("same", program.AnswerMessageBox());
                // Waiting for the refresh button to be enabled lets the refused login's handler
                // finish before the labels below are read.
                ProgramUnderTest.WaitFor(() => program.Enabled("buttonRefreshTargetConnectionServerDetails"));
                Assert.Equal("{none}", program.Text(program.Main, "labelTargetServerName"));
                Assert.False(program.Enabled("ButtonStartMessageCopy"));
            }
        }

        [Fact]
        public void LoginToTargetShowsItsCountsTheOverlapAndEnablesStart()
        {
            using (var program = new ProgramUnderTest())
            {
                // After the reset the target holds 5 users and 1 message. The overlap is the users
                // found on both servers, and all of them start out selected.
                program.LogInToBoth();
                Assert.Equal("14.0.1.10000-12", program.Text(program.Main, "labelTargetServerVersion"));
                Assert.Equal("5", program.Text(program.Main, "labelTargetServerUserCount"));
                Assert.Equal("1", program.Text(program.Main, "labelTargetServerMessageCount"));
                // alice (Alice on the target), bob, carol and dave are on both servers; erin and frank are not.
                Assert.Equal("4", program.Text(program.Main, "labelOverlappingUsers"));
                Assert.Equal("4", program.Text(program.Main, "labelMailboxesSelected"));
                // The 6 to copy is the source's 7 messages less erin's one, because erin has no
                // mailbox on the target.
                Assert.Equal("6", program.Text(program.Main, "label1TotalMessagesToCopy"));
                Assert.False(program.Enabled("buttonLoginToTarget"));
            }
        }

        [Fact]
        public void RefreshReadsTheTargetCountsAgain()
        {
            using (var program = new ProgramUnderTest())
            {
                program.LogInToBoth();
                // The row is inserted through a separate ODBC session, so the program sees it only
                // when it is asked to read the target again.
                ProgramUnderTest.Server(ProgramUnderTest.TargetAddress).ExecuteNonQuery(
                    "INSERT INTO unitymbxdb2.vw_message (messageobjectid, mailboxobjectid, messagetext) VALUES (?, ?, ?)", new object[] { "new-1", "mb-tgt-frank", "x" });
                program.Click(program.Main, "buttonRefreshTargetConnectionServerDetails");
                // The refresh runs after Click returns, so the label is polled until the count
                // goes from 1 to 2.
                ProgramUnderTest.WaitFor(() => program.Text(program.Main, "labelTargetServerMessageCount") == "2");
            }
        }

        [Fact]
        public void WithDebugOutputCheckedTheSqlReachesTheLogFile()
        {
            using (var program = new ProgramUnderTest(false))
            {
                // The debug option is ticked on the UI thread before any login, so the queries of
                // both logins are written to the log.
                program.OnUi(() => program.Field<ToolStripMenuItem>(program.Main, "mnuIncludeDebugOutputInLogsToolStripMenuItem").Checked = true);
                program.LogInToBoth();
                // FlushLogging is called before the file is read, so the file holds what the
                // logins wrote.
                Logger.FlushLogging();
                var log = File.ReadAllText(Logger.CurrentLogFileName);
                // Each debug line names the side its query ran on, Target or Source, ahead of the
                // SQL text.
                Assert.Contains("[DEBUG] Target:SELECT vw_Subscriber.Alias", log);
                Assert.Contains("[DEBUG] Source:SELECT count(*) from UnityMbxDb1.vw_message", log);
            }
        }
    }
}
