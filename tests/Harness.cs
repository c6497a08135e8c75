using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Calranex.Unity.Connection.MessageShuttle;
using Calranex.UnityConnection.OdbcSdk;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConnectionMessageShuttle.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does, on its own UI thread, and drives its windows the way a
    /// user would: clicks, typed text and answers to dialogs and message boxes.
    /// </summary>
    public class ProgramUnderTest : IDisposable
    {
        public static readonly string SourceAddress = Environment.GetEnvironmentVariable("CMS_SOURCE_ADDRESS") ?? "127.0.0.1";
        public static readonly string TargetAddress = Environment.GetEnvironmentVariable("CMS_TARGET_ADDRESS") ?? "127.0.0.2";
        public static readonly string Login = Environment.GetEnvironmentVariable("CMS_LOGIN") ?? "cmsadmin";
        public static readonly string Password = Environment.GetEnvironmentVariable("CMS_PASSWORD") ?? "cmspassword";
        private readonly Thread _uiThread;

        public ProgramUnderTest(bool pResetData = true)
        {
            if (pResetData) RunScript("stubs/servers.sh reset");
            GlobalItems.SourceConnectionServer = null;
            GlobalItems.TargetConnectionServer = null;
            GlobalItems.UserCancelationRequested = false;
            GlobalItems.RemoteDropFolderFull = false;
            // Application.Exit under Mono raises no FormClosed, so the last run's form is dropped here.
            typeof(FormMain).GetField("_defaultInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            _postedError = null;
            _uiThread = new Thread(() => typeof(FormMain).Assembly.EntryPoint.Invoke(null, null));
            _uiThread.SetApartmentState(ApartmentState.STA);
            _uiThread.Start();
            WaitFor(() => Main != null && Main.IsHandleCreated && OnUi(() => Main.Visible));
        }

        public FormMain Main { get { return Application.OpenForms.OfType<FormMain>().FirstOrDefault(); } }

        public bool Exited { get { return _uiThread.Join(10000); } }

        public static void RunScript(string pCommand)
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!System.IO.File.Exists(System.IO.Path.Combine(root, "stubs", "servers.sh"))) root = System.IO.Path.GetDirectoryName(root);
            var process = Process.Start(new ProcessStartInfo("bash", pCommand) { WorkingDirectory = root, UseShellExecute = false });
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        public static void WaitFor(Func<bool> pCondition, int pSeconds = 60)
        {
            var watch = Stopwatch.StartNew();
            while (!pCondition())
            {
                if (_postedError != null) throw new Exception("the program failed", _postedError);
                if (watch.Elapsed.TotalSeconds > pSeconds)
                    throw new TimeoutException("condition not met in time; open windows: " +
                        string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " [" + f.Text + "]")));
                Thread.Sleep(100);
            }
        }

        public T OnUi<T>(Func<T> pWork)
        {
            var form = Application.OpenForms.Cast<Form>().First();
            return (T)form.Invoke(pWork);
        }

        public void OnUi(Action pWork) { OnUi(() => { pWork(); return true; }); }

        /// <summary>Starts the work on the UI thread without waiting, for work that opens a modal window.</summary>
        public void Post(Action pWork)
        {
            Main.BeginInvoke((Action)(() =>
            {
                try { pWork(); }
                catch (Exception e) { _postedError = e; }
            }));
        }

        private static Exception _postedError;

        public T Field<T>(object pOwner, string pName)
        {
            return OnUi(() => (T)pOwner.GetType().GetField(pName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(pOwner));
        }

        public void Click(object pOwner, string pName)
        {
            var item = Field<object>(pOwner, pName);
            Post(() => { if (item is Button) ((Button)item).PerformClick(); else ((ToolStripItem)item).PerformClick(); });
        }

        public bool Enabled(string pButton) { return OnUi(() => Field<Button>(Main, pButton).Enabled); }

        public string Text(object pOwner, string pName) { return OnUi(() => Field<Control>(pOwner, pName).Text); }

        public T WaitForForm<T>(Func<T, bool> pCondition = null) where T : Form
        {
            T found = null;
            WaitFor(() => (found = OnUi(() => Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (pCondition == null || pCondition(f))))) != null);
            return found;
        }

        /// <summary>Waits until the window is gone and the handler that showed it has gone on.</summary>
        public void WaitClosed(Form pForm)
        {
            WaitFor(() => OnUi(() => !Application.OpenForms.Cast<Form>().Contains(pForm)));
            Thread.Sleep(200);
            OnUi(() => { });
        }

        /// <summary>Waits for a message box, answers it and returns its text.</summary>
        public string AnswerMessageBox(DialogResult pAnswer = DialogResult.OK)
        {
            var box = WaitForForm<Form>(f => f.GetType().Name == "MessageBoxForm");
            var text = OnUi(() => (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
            OnUi(() => box.DialogResult = pAnswer);
            WaitClosed(box);
            return text;
        }

        public void Type(Form pForm, string pControl, string pText) { OnUi(() => pForm.Controls.Find(pControl, true)[0].Text = pText); }

        public void Press(Form pForm, string pButton) { pForm.BeginInvoke((Action)(() => ((Button)pForm.Controls.Find(pButton, true)[0]).PerformClick())); }

        /// <summary>Clicks a login button and answers the login dialog.</summary>
        public void LogIn(string pButton, string pAddress, string pPassword = null)
        {
            Click(Main, pButton);
            var login = WaitForForm<FormRemoteLoginForm>();
            Type(login, "textServer", pAddress);
            Type(login, "textLogin", Login);
            Type(login, "textPassword", pPassword ?? Password);
            Press(login, "buttonOK");
        }

        public void LogInToSource()
        {
            LogIn("buttonLoginToSource", SourceAddress);
            WaitFor(() => Enabled("buttonLoginToTarget"));
        }

        public void LogInToBoth()
        {
            LogInToSource();
            LogIn("buttonLoginToTarget", TargetAddress);
            WaitFor(() => Enabled("ButtonStartMessageCopy"));
        }

        /// <summary>
        /// Gives dave pMessages more source messages, logs in, runs pAfterLogin, starts the copy behind the
        /// licence check and waits for the start handler's last step, with the copy still running.
        /// </summary>
        public void StartLongCopy(int pMessages, Action pAfterLogin = null)
        {
            Server(SourceAddress).ExecuteNonQuery("INSERT INTO unitymbxdb2.vw_message (messageobjectid, mailboxobjectid, messagetext) " +
                "SELECT ? || n, ?, ? FROM generate_series(1, ?) n", new object[] { "bulk-", "mb-src-dave", "Subject: bulk\r\n\r\nbody\r\n", pMessages });
            LogInToBoth();
            if (pAfterLogin != null) pAfterLogin();
            Chilkat.Imap.UnlockedByTest = true;
            Click(Main, "ButtonStartMessageCopy");
            WaitFor(() => Text(Main, "labelCurrentState") == "Re storing Gsuite mapping entries for selected messages...");
        }

        /// <summary>Runs the copy behind the licence check to its end; returns the summary, declining the log.</summary>
        public string CopyToTheEnd()
        {
            Chilkat.Imap.UnlockedByTest = true;
            Click(Main, "ButtonStartMessageCopy");
            return AnswerMessageBox(DialogResult.No);
        }

        /// <summary>The rows of a query on the target, each as its values joined by spaces.</summary>
        public static string[] TargetRows(string pSql)
        {
            System.Data.DataTable table;
            var result = Server(TargetAddress).FillDataTableBlocking(pSql, out table);
            Assert.True(result.Successful, result.ToString());
            return table.Rows.Cast<System.Data.DataRow>().Select(r => string.Join(" ", r.ItemArray)).ToArray();
        }

        public static UnityConnectionServerOdbcSdk Server(string pAddress)
        {
            var server = new UnityConnectionServerOdbcSdk();
            string error;
            Assert.True(server.Login(pAddress, Login, Password, out error), error);
            return server;
        }

        public void Dispose()
        {
            Chilkat.Imap.UnlockedByTest = false;
            GlobalItems.UserCancelationRequested = true;
            // Open dialogs are closed first, last opened first, so every modal loop ends.
            for (var open = 0; _uiThread.IsAlive && (open = OnUi(() => Application.OpenForms.Count)) > 1;)
            {
                OnUi(() => Application.OpenForms[open - 1].Close());
                Thread.Sleep(100);
            }
            // An Exit that a handler's own DoEvents takes is lost, so it is asked again until the thread ends.
            for (var tries = 0; tries < 20 && _uiThread.IsAlive; tries++)
            {
                try { OnUi(() => Application.Exit()); }
                catch (Exception) { }
                _uiThread.Join(1000);
            }
        }
    }
}
