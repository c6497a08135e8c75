using System.Linq;
using System.Windows.Forms;
using Calranex.Unity.Connection.MessageShuttle;
using Xunit;

namespace ConnectionMessageShuttle.Tests
{
    public class CopyTests : System.IDisposable
    {
        private readonly ProgramUnderTest _program = new ProgramUnderTest();

        public void Dispose() { _program.Dispose(); }

        private static string[] TargetMessages(string pMailstore)
        {
            return ProgramUnderTest.TargetRows("SELECT mailboxobjectid || ':' || messageobjectid FROM " + pMailstore + ".vw_message ORDER BY 1");
        }

        private string StartCopy()
        {
            _program.Click(_program.Main, "ButtonStartMessageCopy");
            return _program.AnswerMessageBox(DialogResult.No);
        }

        [Fact]
        public void StartCopyCopiesEveryMessageOfTheSelectedMailboxesToTheTarget()
        {
            _program.Click(_program.Main, "mnuImapThreads1");
            _program.Click(_program.Main, "mnuSmtpThreads2");
            _program.LogInToBoth();
            Chilkat.Imap.UnlockedByTest = true;
            var summary = StartCopy();
            Assert.StartsWith("Message export complete.", summary);
            // alice's deleted message is skipped, and so is the one already on the target.
            Assert.Equal(new[] { "mb-tgt-alice:msg-alice-1", "mb-tgt-alice:msg-alice-3", "mb-tgt-carol:msg-carol-1", "mb-tgt-carol:msg-carol-2" },
                TargetMessages("unitymbxdb1"));
            Assert.Equal(new[] { "mb-tgt-bob:msg-bob-1" }, TargetMessages("unitymbxdb2"));
            Assert.Equal("4", _program.Text(_program.Main, "labelMessagesImported"));
            Assert.Equal("2", _program.Text(_program.Main, "labelMessagesSkipped"));
            Assert.Equal("Message copy complete.", _program.Text(_program.Main, "labelCurrentState"));
            Assert.StartsWith("00:00:", _program.Text(_program.Main, "labelTimeElapsed"));
            Assert.Equal(_program.OnUi(() => _program.Field<ProgressBar>(_program.Main, "progressBar1").Maximum), _program.OnUi(() => _program.Field<ProgressBar>(_program.Main, "progressBar1").Value));
            var bucket = _program.Main.MessageBucket;
            Assert.Equal(2, _program.Field<System.Collections.IList>(bucket, "_smtpMessageSessions").Count);
            Assert.All(bucket.MailstoreList, m => Assert.Single(m.ImapHandlers));
            var log = System.IO.File.ReadAllText(Calranex.Utility.Logger.CurrentLogFileName);
            Assert.Contains("Reindexing UnityMbxDb1", log);
            Assert.Contains("Messages copied:4", log);
            Assert.Contains("Ending target message count:5", log);
        }

        [Fact]
        public void WithTheLicenceCheckInForceTheCopyDoesNotStart()
        {
            _program.LogInToBoth();
            _program.Click(_program.Main, "ButtonStartMessageCopy");
            Assert.StartsWith("Failed starting IMAP threads", _program.AnswerMessageBox());
            ProgramUnderTest.WaitFor(() => _program.Text(_program.Main, "labelCurrentState") == "SMTP/IMAP startup failed, check log file for details.");
            Assert.True(_program.OnUi(() => _program.Field<Button>(_program.Main, "ButtonExit").Enabled));
            Assert.Empty(TargetMessages("unitymbxdb2"));
        }

        [Fact]
        public void CancelStopsARunningCopy()
        {
            _program.StartLongCopy(3000);
            _program.Click(_program.Main, "ButtonCancel");
            ProgramUnderTest.WaitFor(() => _program.Text(_program.Main, "labelCurrentState") == "Canceled message copy\u2026");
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
            Chilkat.Imap.UnlockedByTest = true;
            StartCopy();
            Assert.Contains("mb-tgt-alice:msg-alice-2", TargetMessages("unitymbxdb1"));
            Assert.Equal("1", _program.Text(_program.Main, "labelMessagesSkipped"));
        }

        [Fact]
        public void AFullDropFolderAnswerIsReportedAndTheNextSendClearsIt()
        {
            // The test's own SMTP server answers the first message 452 (drop folder full), the second 250.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Parse(ProgramUnderTest.TargetAddress), 0);
            listener.Start();
            var answers = new System.Collections.Generic.Queue<string>(new[] { "452 drop folder full", "250 stored" });
            var server = System.Threading.Tasks.Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var reader = new System.IO.StreamReader(client.GetStream()))
                using (var writer = new System.IO.StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 test");
                    var inData = false;
                    for (string line; (line = reader.ReadLine()) != null;)
                    {
                        if (inData) { if (line == ".") { inData = false; writer.WriteLine(answers.Dequeue()); } }
                        else if (line == "DATA") { inData = true; writer.WriteLine("354 go"); }
                        else if (line == "QUIT") { writer.WriteLine("221 bye"); return; }
                        else writer.WriteLine("250 ok");
                    }
                }
            });
            var session = new Calranex.Migrations.SmtpMessageSessionManager(ProgramUnderTest.Server(ProgramUnderTest.TargetAddress), ((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
            var message = new MessageDetails(new Chilkat.Email("From: a@b.example\r\nSubject: s\r\n\r\nbody\r\n"), "alice", "alice@target.example", "tu-alice", "Alice", "UnityMbxDb1", "ms-tgt-1", "mb-tgt-alice", "m1");
            Assert.False(session.SendMailViaSmtp(message));
            Assert.Equal(452, session.LastErrorId);
            Assert.True(GlobalItems.RemoteDropFolderFull);
            Assert.True(session.SendMailViaSmtp(message));
            Assert.False(GlobalItems.RemoteDropFolderFull);
            session.Dispose();
            Assert.True(server.Wait(10000));
            listener.Stop();
        }
    }
}
