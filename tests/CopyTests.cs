/*
 * xUnit tests drive the shuttle's main form through ProgramUnderTest: they click menu items and
 * buttons, run a copy from the source server to the target, and then check the form's labels, the
 * log file and the target's vw_message rows, read back with SQL. One test kills the target's SMTP
 * service and puts an in-test SMTP server in its place that refuses one message. Its finally block
 * restarts the stub servers with servers.sh.
 */
using System.Linq;
using System.Windows.Forms;
using Calranex.Unity.Connection.MessageShuttle;
using Xunit;

namespace ConnectionMessageShuttle.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so each test starts
    /// its own ProgramUnderTest.
    /// </summary>
    public class CopyTests : System.IDisposable
    {
        private readonly ProgramUnderTest _program = new ProgramUnderTest();

        public void Dispose() { _program.Dispose(); }

        private static string[] TargetMessages(string pMailstore)
        {
            // Rows come back as sorted mailbox:message pairs, such as mb-tgt-alice:msg-alice-1, so
            // each assertion compares the whole ordered list.
            return ProgramUnderTest.TargetRows("SELECT mailboxobjectid || ':' || messageobjectid FROM " + pMailstore + ".vw_message ORDER BY 1");
        }

        [Fact]
        public void StartCopyCopiesEveryMessageOfTheSelectedMailboxesToTheTarget()
        {
            // One IMAP thread and two SMTP threads are chosen here, and the checks on
            // _smtpMessageSessions (2) and on one IMAP handler per mailstore below depend on this.
            _program.Click(_program.Main, "mnuImapThreads1");
            _program.Click(_program.Main, "mnuSmtpThreads2");
            _program.LogInToBoth();
            var summary = _program.CopyToTheEnd();
            Assert.StartsWith("Message export complete.", summary);
            // alice's deleted message is skipped, and so is the one already on the target.
            Assert.Equal(new[] { "mb-tgt-alice:msg-alice-1", "mb-tgt-alice:msg-alice-3", "mb-tgt-carol:msg-carol-1", "mb-tgt-carol:msg-carol-2" },
                TargetMessages("unitymbxdb1"));
            Assert.Equal(new[] { "mb-tgt-bob:msg-bob-1" }, TargetMessages("unitymbxdb2"));
            Assert.Equal("4", _program.Text(_program.Main, "labelMessagesImported"));
            Assert.Equal("2", _program.Text(_program.Main, "labelMessagesSkipped"));
            Assert.Equal("Message copy complete.", _program.Text(_program.Main, "labelCurrentState"));
            Assert.StartsWith("00:00:", _program.Text(_program.Main, "labelTimeElapsed"));
            // Both values are read through OnUi, on the form's own thread; a full bar means Value
            // has reached Maximum.
            Assert.Equal(_program.OnUi(() => _program.Field<ProgressBar>(_program.Main, "progressBar1").Maximum), _program.OnUi(() => _program.Field<ProgressBar>(_program.Main, "progressBar1").Value));
            var bucket = _program.Main.MessageBucket;
            Assert.Equal(2, _program.Field<System.Collections.IList>(bucket, "_smtpMessageSessions").Count);
            Assert.All(bucket.MailstoreList, m => Assert.Single(m.ImapHandlers));
            var log = System.IO.File.ReadAllText(Calranex.Utility.Logger.CurrentLogFileName);
            Assert.Contains("Reindexing UnityMbxDb1", log);
            Assert.Contains("Messages copied:4", log);
            // The 5 counts all target rows: 4 in unitymbxdb1 plus 1 in unitymbxdb2, which is the 4
            // copied plus the 1 that was already on the target.
            Assert.Contains("Ending target message count:5", log);
        }

        [Fact]
        public void WithTheLicenceCheckInForceTheCopyDoesNotStart()
        {
            _program.LogInToBoth();
            _program.Click(_program.Main, "ButtonStartMessageCopy");
            Assert.StartsWith("Failed starting IMAP threads", _program.AnswerMessageBox());
            ProgramUnderTest.WaitFor(() => _program.Text(_program.Main, "labelCurrentState") == "SMTP/IMAP startup failed, check log file for details.");
            Assert.True(_program.Enabled("ButtonExit"));
            Assert.Empty(TargetMessages("unitymbxdb2"));
        }

        [Fact]
        public void CancelStopsARunningCopy()
        {
            // StartLongCopy(3000) is started and then cancelled, so a count between 1 and 2999
            // shows the copy stopped partway through.
            _program.StartLongCopy(3000);
            _program.Click(_program.Main, "ButtonCancel");
            ProgramUnderTest.WaitFor(() => _program.Text(_program.Main, "labelCurrentState") == "Canceled message copy\u2026");
            // The first wait lets sends already under way finish. The second wait checks that no
            // message arrives after that.
            System.Threading.Thread.Sleep(3000);
            var copied = TargetMessages("unitymbxdb2").Length;
            System.Threading.Thread.Sleep(2000);
            Assert.Equal(copied, TargetMessages("unitymbxdb2").Length);
            Assert.InRange(copied, 1, 2999);
        }

        [Fact]
        public void DeletedMessagesAreCopiedWhenIncluded()
        {
            _program.LogInToBoth();
            _program.Click(_program.Main, "chkIncludeDeletedMessages");
            _program.CopyToTheEnd();
            Assert.Contains("mb-tgt-alice:msg-alice-2", TargetMessages("unitymbxdb1"));
            // With deleted messages included, only the message already on the target is still
            // skipped, so the count falls from 2 to 1.
            Assert.Equal("1", _program.Text(_program.Main, "labelMessagesSkipped"));
        }

        [Fact]
        public void AMessageTheTargetRefusesWithAFullDropFolderIsSentAgainEvenFromAFullQueue()
        {
            // One send thread, so the thread that puts the refused message back is the queue's only reader.
            _program.Click(_program.Main, "mnuSmtpThreads1");
            var accepted = new System.Collections.Concurrent.ConcurrentQueue<string>();
            // Interlocked.Decrement takes 1 to 0 on the first message, which is not below zero, so
            // that message is held until the queue holds more than 200 and is then refused. Every
            // later message takes the counter below zero and is accepted.
            var refusals = 1;
            System.Net.Sockets.TcpListener listener = null;
            try
            {
                _program.StartLongCopy(250, () =>
                {
                    // The target's SMTP service is replaced by the test's own, which answers the first
                    // message 452 once more than 200 messages wait in the queue.
                    ProgramUnderTest.RunScript("-c 'kill $(cat \"${CMS_STATE_DIR:-/tmp/cms-servers}/target/service.pid\")'");
                    listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Parse(ProgramUnderTest.TargetAddress), 25);
                    listener.Server.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.ReuseAddress, true);
                    // Start is retried until the killed service's port 25 can be bound again;
                    // ReuseAddress is set first so that a lingering socket does not block it.
                    ProgramUnderTest.WaitFor(() => { try { listener.Start(); return true; } catch (System.Net.Sockets.SocketException) { return false; } });
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        // Accept turns the exception thrown once listener.Stop runs into null,
                        // which ends this loop.
                        for (System.Net.Sockets.TcpClient client; (client = Accept(listener)) != null;)
                            System.Threading.Tasks.Task.Run(() => Serve(client, () =>
                            {
                                if (System.Threading.Interlocked.Decrement(ref refusals) < 0) return true;
                                ProgramUnderTest.WaitFor(() => _program.Field<System.Collections.ICollection>(_program.Main.MessageBucket, "_messageQueue").Count > 200);
                                return false;
                            }, accepted));
                    });
                });
                Assert.StartsWith("Message export complete.", _program.AnswerMessageBox(DialogResult.No));
                Assert.Equal(new[] { "msg-alice-1", "msg-bob-1", "msg-carol-1", "msg-carol-2" }, accepted.Where(i => !i.StartsWith("bulk-")).OrderBy(i => i).ToArray());
                // 254 is the 250 bulk messages plus the 4 named ones. A distinct count equal to
                // the total shows the refused message was stored exactly once.
                Assert.Equal(254, accepted.Distinct().Count());
                Assert.Equal(254, accepted.Count);
                Assert.Equal("254", _program.Text(_program.Main, "labelMessagesImported"));
                Assert.False(GlobalItems.RemoteDropFolderFull);
                Assert.Contains("(warning) message rejected because drop folder was full", System.IO.File.ReadAllText(Calranex.Utility.Logger.CurrentLogFileName));
            }
            finally
            {
                if (listener != null) listener.Stop();
                // This restarts the stub services so that later tests have the target's own SMTP
                // service again.
                ProgramUnderTest.RunScript("stubs/servers.sh start");
            }
        }

        /// <summary>A plain SMTP server's session; pAccept says for each message whether it is stored (250) or refused (452).</summary>
        private static void Serve(System.Net.Sockets.TcpClient pClient, System.Func<bool> pAccept, System.Collections.Concurrent.ConcurrentQueue<string> pAccepted)
        {
            using (pClient)
            using (var reader = new System.IO.StreamReader(pClient.GetStream()))
            using (var writer = new System.IO.StreamWriter(pClient.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
            {
                writer.WriteLine("220 test");
                string id = null;
                // Any line other than DATA or the closing dot gets 250, so HELO, MAIL and RCPT are
                // all accepted without checks.
                for (string line; (line = reader.ReadLine()) != null && line != "QUIT";)
                {
                    // A non-null id means the session is inside DATA. The header value starts at
                    // character 29, the length of "x-CalranexUnity-DbMessageId: ", and every
                    // message line is swallowed unanswered.
                    if (id != null && line != ".") { if (line.StartsWith("x-CalranexUnity-DbMessageId: ")) id = line.Substring(29); continue; }
                    // The empty string switches to data mode, so a message without the header is
                    // recorded with an empty id.
                    if (line == "DATA") { id = ""; writer.WriteLine("354 go"); continue; }
                    // pAccept is called once per finished message, so each message uses up exactly
                    // one decision.
                    if (line == "." && !pAccept()) writer.WriteLine("452 drop folder full");
                    else if (line == ".") { pAccepted.Enqueue(id); writer.WriteLine("250 stored"); }
                    else writer.WriteLine("250 ok");
                    if (line == ".") id = null;
                }
            }
        }

        private static System.Net.Sockets.TcpClient Accept(System.Net.Sockets.TcpListener pListener)
        {
            try { return pListener.AcceptTcpClient(); }
            catch (System.Exception) { return null; }
        }
    }
}
