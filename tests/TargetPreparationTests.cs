/*
 * Checks what a copy does to the target's notification devices, message handlers and G Suite rows
 * by querying target tables directly over ODBC before, during and after it. Each test gets a fresh
 * program with reset data. StartLongCopy adds 300 source messages, so the copy is still running
 * when the tables are read, and answering the final message box lets it end. Each helper query is
 * ordered by object id, so arrays from different moments can be compared row by row.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ConnectionMessageShuttle.Tests
{
    public class TargetPreparationTests : System.IDisposable
    {
        private readonly ProgramUnderTest _program = new ProgramUnderTest();

        public void Dispose() { _program.Dispose(); }

        private static string[] Target(string pSql) { return ProgramUnderTest.TargetRows(pSql); }

        /// <summary>
        /// Each row is a device id and its active flag joined by a space, for example "nd-bob-sms
        /// 0".
        /// </summary>
        private static string[] Devices() { return Target("SELECT objectid, active FROM vw_notificationdevice ORDER BY objectid"); }

        private static string[] Handlers()
        {
            return Target("SELECT objectid, voicemailaction, emailaction, faxaction, deliveryreceiptaction FROM vw_messagehandler ORDER BY objectid");
        }

        /// <summary>Starts a copy long enough to look at the target while it runs; returns the devices and handlers then.</summary>
        private System.Tuple<string[], string[]> CopyAndLookDuringIt()
        {
            // StartLongCopy returns once the start handler shows its last status text, and the
            // copy is still running at that point.
            _program.StartLongCopy(300);
            var during = System.Tuple.Create(Devices(), Handlers());
            // The summary must begin with the completion text. No declines the log that is offered
            // with it.
            Assert.StartsWith("Message export complete.", _program.AnswerMessageBox(DialogResult.No));
            return during;
        }

        [Fact]
        public void TargetDevicesAndRelayActionsAreOffDuringTheCopyAndBackAfterIt()
        {
            // The state is taken before any login, so it is what the copy has to put back.
            var before = System.Tuple.Create(Devices(), Handlers());
            var during = CopyAndLookDuringIt();
            // Active devices of the known types are off; alice's inactive pager and carol's device of
            // unknown type 3 are left as they were.
            Assert.Equal(new[] { "nd-alice-mail 0", "nd-alice-pager 0", "nd-alice-phone 0", "nd-bob-html 0", "nd-bob-pager 0",
                "nd-bob-sms 0", "nd-carol-mwi 1", "nd-frank-phone 1" }, during.Item1);
            // Relaying handlers are set to 1; bob's relays nothing and carol's two rows are refused.
            Assert.Equal(new[] { "mh-alice 1 1 1 1", "mh-bob 1 1 1 1", "mh-carol-1 2 2 2 2", "mh-carol-2 3 3 3 3", "mh-dave 1 1 1 1" }, during.Item2);
            // After the copy, every device and handler row matches its value from before the copy
            // again.
            Assert.Equal(before.Item1, Devices());
            Assert.Equal(before.Item2, Handlers());
        }

        [Fact]
        public void DevicesAndRelayActionsTheTargetFailsToRestoreAreRestoredByTheNextCall()
        {
            var before = System.Tuple.Create(Devices(), Handlers());
            _program.StartLongCopy(300);
            // The renames happen after the copy has started, so the disables at the start have
            // already run and only the restores at the end fail.
            var target = ProgramUnderTest.Server(ProgramUnderTest.TargetAddress);
            System.Action<string, string> rename = (from, to) =>
            {
                target.ExecuteNonQuery("ALTER PROCEDURE csp_notificationdevicemodify" + from + " RENAME TO csp_notificationdevicemodify" + to, new object[0]);
                target.ExecuteNonQuery("ALTER PROCEDURE csp_messagehandlermodify" + from + " RENAME TO csp_messagehandlermodify" + to, new object[0]);
            };
            // The target refuses every restore at the end of the copy.
            rename("", "_off");
            Assert.StartsWith("Message export complete.", _program.AnswerMessageBox(DialogResult.No));
            // The failed restores leave the target changed, and the copy still reports completion.
            Assert.NotEqual(before.Item1, Devices());
            Assert.NotEqual(before.Item2, Handlers());
            // With the procedures named back, the two re-enable calls run on the UI thread and
            // restore every row that the failed run left changed.
            rename("_off", "");
            _program.OnUi(() =>
            {
                _program.Main.NotificationDevices.ReEnableAllDisabledNotificationDevices();
                _program.Main.MessageActions.ReEnableAllMessageActions();
            });
            Assert.Equal(before.Item1, Devices());
            Assert.Equal(before.Item2, Handlers());
        }

        [Fact]
        public void WithTheOptionsUncheckedTheTargetIsNotChanged()
        {
            var before = System.Tuple.Create(Devices(), Handlers());
            // Each click toggles one of the two target options, so the copy below is expected to
            // leave devices and handlers as they were.
            _program.Click(_program.Main, "disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem");
            _program.Click(_program.Main, "disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem");
            var during = CopyAndLookDuringIt();
            Assert.Equal(before.Item1, during.Item1);
            Assert.Equal(before.Item2, during.Item2);
        }

        [Fact]
        public void OnAVersion14TargetGSuiteIsDisabledAndTheMappingOfCopiedMessagesRestoredOnce()
        {
            // The first run uses the class's program. The second starts another one without a
            // reset, so the copy repeats on a target that has already been prepared, and the
            // results must be the same.
            for (var run = 0; run < 2; run++)
            {
                // In the first run, using disposes the class's own program. When xUnit disposes it
                // again later, the UI thread has already ended, so both of its loops are skipped.
                using (var program = run == 0 ? _program : new ProgramUnderTest(false))
                {
                    program.LogInToBoth();
                    program.CopyToTheEnd();
                }
                // The G Suite service is turned off and the template service stays enabled.
                Assert.Equal(new[] { "es-gsuite 0", "es-template 1" }, Target("SELECT objectid, isenabled FROM tbl_externalservice ORDER BY objectid"));
                // carol's message moved from the source's second mailstore to the target's first; erin's
                // message is not on the target, so its mapping row is left out.
                Assert.Equal(new[] { "msg-alice-1 mb-tgt-alice gs-alice-1 fo-tgt-alice 1", "msg-carol-1 mb-tgt-carol gs-carol-1 fo-tgt-carol 1" },
                    Target("SELECT messageobjectid, mailboxobjectid, gsuitemessageid, folderobjectid, synchseen FROM unitymbxdb1.tbl_gsuitemap ORDER BY 1"));
                // The mapping rows are written to unitymbxdb1 and unitymbxdb2 holds none. The
                // second run adds no duplicates, so the restore happens once.
                Assert.Empty(Target("SELECT * FROM unitymbxdb2.tbl_gsuitemap"));
            }
        }

        [Fact]
        public void OnAnOlderTargetGSuiteIsLeftAlone()
        {
            // Giving the target the source's version number makes it an older target, so the copy
            // leaves G Suite enabled and writes no mapping rows.
            ProgramUnderTest.Server(ProgramUnderTest.TargetAddress).ExecuteNonQuery("UPDATE vw_version SET version = ?", new object[] { "12.5.1.11900-57" });
            _program.LogInToBoth();
            _program.CopyToTheEnd();
            Assert.Equal(new[] { "es-gsuite 1", "es-template 1" }, Target("SELECT objectid, isenabled FROM tbl_externalservice ORDER BY objectid"));
            Assert.Empty(Target("SELECT * FROM unitymbxdb1.tbl_gsuitemap"));
        }
    }
}
