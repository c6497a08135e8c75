/*
 * Drives a copy of voice messages from a source server to a target server from one window. The
 * user logs into the source first, then the target; the target login runs
 * BackgroundServerInfoUpdate behind a splash screen, which fills the server details and calls
 * UpdateMailboxOverlapDetails to match source users to target users by alias and load the matches
 * into MessageBucket. Start Copy reindexes the target mailstores, can disable target notification
 * devices and message actions, and starts MessageBucket. MessageBucket reports back through the
 * StatusUpdate and MessageImportComplete callbacks given to its constructor; both may arrive off
 * the UI thread and re-invoke themselves on it.
 */
#region

using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calranex.UnityConnection.OdbcSdk;
using Calranex.Utility;

#endregion

namespace Calranex.Unity.Connection.MessageShuttle
{
	public partial class FormMain : Form
	{
		#region Members

		/// <summary>
		/// Lazily created instance handed out by Default; it is cleared when that form closes, so
		/// the next access builds a fresh form.
		/// </summary>
		private static FormMain _defaultInstance;

		/// <summary>
		/// Times the copy for the elapsed-time label and for the rate and remaining-time estimates
		/// in StatusUpdate; StartTimer starts it and MessageImportComplete stops it.
		/// </summary>
		private readonly Stopwatch _stopwatch = new Stopwatch();

		#endregion

		#region Default Instance

		/// <summary>
		/// Creates the form and hooks its FormClosed event on first access, or again after the
		/// previous instance has closed.
		/// </summary>
		public static FormMain Default
		{
			get
			{
				if (_defaultInstance == null)
				{
					_defaultInstance = new FormMain();
					_defaultInstance.FormClosed += DefaultInstance_FormClosed;
				}
				return _defaultInstance;
			}
		}

		/// <summary>
		/// Resetting the cache here keeps Default from handing back a form that has already been
		/// closed.
		/// </summary>
		private static void DefaultInstance_FormClosed(object sender, FormClosedEventArgs e)
		{
			_defaultInstance = null;
		}

		#endregion

		#region Constructor

		public FormMain()
		{
			InitializeComponent();
		}

		#endregion

		#region properties

		/// <summary>
		/// Export/import engine built in UpdateMailboxOverlapDetails; it is null until a target
		/// login completes the overlap step, and it is replaced each time that step runs.
		/// </summary>
		internal ConnectionMessageFunctions MessageBucket { get; private set; }

		/// <summary>
		/// Created on first use by DisableNotificationDevicesOnAllTargetMailboxes and kept, so
		/// MessageImportComplete re-enables devices through the same instance.
		/// </summary>
		internal NotificationDevices NotificationDevices { get; private set; }

		/// <summary>
		/// Same lifecycle as NotificationDevices, created on first use by
		/// DisableMessageActionsOnAllTargetMailboxes.
		/// </summary>
		internal MessageActions MessageActions { get; private set; }

		#endregion

		#region Event Handlers

		private void MnuIncludeDebugOutputInLogsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The item has CheckOnClick set, so Checked already holds the new state when this
			// handler runs.
			Logger.DebugMode = mnuIncludeDebugOutputInLogsToolStripMenuItem.Checked;
		}

		private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GlobalItems.LaunchAboutBox();
		}

		private void ButtonLoginToSource_Click(object sender, EventArgs e)
		{
			// The global source connection is passed by ref, so a successful login leaves
			// GlobalItems.SourceConnectionServer filled in; the second argument is empty here,
			// whereas the target login passes the source server name.
			using (var login = new FormRemoteLoginForm(ref GlobalItems.SourceConnectionServer, ""))
			{
				if (login.ShowDialog() == DialogResult.OK)
				{
					labelSourceServerName.Text = GlobalItems.SourceConnectionServer.DatabaseServerName;
					labelSourceServerVersion.Text = GlobalItems.SourceConnectionServer.UnityVersionString;
					// The user count is a single subscriber count; the message count is summed
					// across every mailstore by GetMessageCount.
					labelSourceServerUserCount.Text = GetUserCount(GlobalItems.SourceConnectionServer).ToString();
					labelSourceServerMessageCount.Text = GetMessageCount(GlobalItems.SourceConnectionServer).ToString();
					// Enforces the login order: the target login becomes available only after a
					// source login succeeds, and the source login is locked so the source can no
					// longer change.
					buttonLoginToTarget.Enabled = true;
					buttonLoginToSource.Enabled = false;
					Logger.DebugMode = mnuIncludeDebugOutputInLogsToolStripMenuItem.Checked;
				}
				else
				{
					// Only the name and version labels are reset on a cancelled login; the count
					// labels keep their previous values.
					labelSourceServerName.Text = @"{none}";
					labelSourceServerVersion.Text = @"";
				}
			}
		}

		private void ButtonLoginToTarget_Click(object sender, EventArgs e)
		{
			// The source server name goes to the login form along with the by-ref target
			// connection, which a successful login fills in.
			using (var login = new FormRemoteLoginForm(ref GlobalItems.TargetConnectionServer, GlobalItems.SourceConnectionServer.DatabaseServerName))
			{
				if (login.ShowDialog() == DialogResult.OK)
				{
					// The splash screen's Shown handler runs the refresh on a task and pumps
					// messages until it finishes, so the window keeps painting while the splash is
					// modal.
					var splashScreen = new FrmSplashScreen();

					splashScreen.Shown += delegate
					{
						// BackgroundServerInfoUpdate immediately Invokes itself back onto the UI
						// thread, so its work actually runs during the DoEvents calls below, and
						// the task only waits for that Invoke to return.
						var tRefreshTask = Task.Factory.StartNew(() => BackgroundServerInfoUpdate(splashScreen));

						Refresh();
						splashScreen.Refresh();
						Application.DoEvents();

						// Polls every 100 ms. The DoEvents call is what services the task's
						// pending Invoke; without it the task could not complete and this loop
						// would not end.
						while (!tRefreshTask.IsCompleted)
						{
							Thread.Sleep(100);
							Application.DoEvents();
						}
						// This Close covers the same-server early return in
						// BackgroundServerInfoUpdate, which returns without closing the splash
						// itself.
						splashScreen.Close();
					};

					splashScreen.ShowDialog(this);
					// Enabled after any target login the user confirms with OK, so the target
					// counts can be reread after a copy.
					buttonRefreshTargetConnectionServerDetails.Enabled = true;
				}
				else
				{
					labelTargetServerName.Text = @"{none}";
					labelTargetServerVersion.Text = @"";
				}
			}
		}

		/// <summary>
		/// The order matters: reindex the target mailstores, optionally disable notification
		/// devices and message actions for every included mailbox, update an external-service row
		/// on newer targets, then start MessageBucket. Completion is reported later through
		/// MessageImportComplete, not when this handler returns.
		/// </summary>
		private void ButtonStartMessageCopy_Click(object sender, EventArgs e)
		{
			Logger.DebugMode = mnuIncludeDebugOutputInLogsToolStripMenuItem.Checked;
			Logger.Log("Source Connection server =" + GlobalItems.SourceConnectionServer, true, true);
			Logger.Log("Target Connection server =" + GlobalItems.TargetConnectionServer, true, true);

			// The Options menu is locked because MessageImportComplete rereads the two disable
			// toggles to decide what to re-enable, so they must not change during the copy.
			ButtonStartMessageCopy.Enabled = false;
			ButtonExit.Enabled = false;
			ButtonCancel.Enabled = true;
			optionsToolStripMenuItem.Enabled = false;

			UpdateCurrentState("Reindexing target mailstore");

			Logger.Log("Forcing reindex of mailstores on target server before starting import of messages", true, true);

			// Updates statistics for each target mailstore synchronously on the UI thread before
			// any message is imported.
			foreach (var msName in GlobalItems.TargetConnectionServer.GetMailstoresList())
			{
				Logger.Log("    Reindexing " + msName, true, true);
				GlobalItems.TargetConnectionServer.UpdateStatisticsForMailstore(msName);
			}
			if (disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem.Checked)
			{
				UpdateCurrentState("Disabling notification devices on target server...");
				Logger.Log("User opted to disable all target notification devices prior to import", true, true);
				DisableNotificationDevicesOnAllTargetMailboxes();
				// NotificationDevices is not null here, because the call above creates it when
				// needed.
				Logger.Log("Total notification devices disabled:" + NotificationDevices.TotalDisabledNotificationDevices(), true, true);
			}

			if (disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem.Checked)
			{
				UpdateCurrentState("Disabling message actions on target server...");
				Logger.Log("User opted to disable all target message actions prior to import", true, true);
				DisableMessageActionsOnAllTargetMailboxes();
				Logger.Log("Total message actions disabled:" + MessageActions.TotalDisabledMessageActions(), true, true);
			}

			// On targets reporting version 14.0 or later, sets isenabled to 0 on
			// tbl_externalservice rows where servertype is 1 and istemplate is 0; a positive
			// affected-row count is logged.
			if (GlobalItems.TargetConnectionServer.IsConnectionVersionAtLeast(14, 0, 0, 0, 0))
			{
				int res=GlobalItems.TargetConnectionServer.ExecuteNonQuery("update tbl_externalservice set isenabled=? where servertype=? and istemplate=?",
						 new object[] { 0, 1, 0 } );
				if (res > 0) Logger.Log("Gsuite UMS disabled before connection message creation and gsuite Mapping restore.", true, true);
			}
			
			// Starts processing the mailboxes held in MessageBucket; progress arrives through the
			// StatusUpdate callback passed when MessageBucket was built.
			MessageBucket.StartProcessingMailboxes();
			Thread.Sleep(4000);
			// Same version gate as above; GsuiteMap.restoreGsuiteMapping runs after processing has
			// been started and after a four-second pause.
			if (GlobalItems.TargetConnectionServer.IsConnectionVersionAtLeast(14, 0, 0, 0, 0))
			{
				UpdateCurrentState("Re storing Gsuite mapping entries for selected messages...");
				Logger.Log("Re storing Gsuite mapping entries for selected messages ...", true, true);
				GsuiteMap gsMapping = new GsuiteMap();
				gsMapping.restoreGsuiteMapping();
			}
			// If the cancellation flag is already set at this point, the UI is reset and the state
			// line reports a startup failure.
			if (GlobalItems.UserCancelationRequested)
			{
				ButtonCancel.Enabled = false;
				ButtonExit.Enabled = true;
				timerProgress.Enabled = false;
				UpdateCurrentState("SMTP/IMAP startup failed, check log file for details.");
				Refresh();
				Application.DoEvents();
			}
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			// Sets the shared cancellation flag in GlobalItems, which ButtonStartMessageCopy_Click
			// also checks, and returns the buttons to an exit-ready state without waiting for any
			// running work.
			GlobalItems.UserCancelationRequested = true;
			ButtonCancel.Enabled = false;
			ButtonExit.Enabled = true;
			timerProgress.Enabled = false;
			UpdateCurrentState("Canceled message copy…");
			Refresh();
			Application.DoEvents();
		}

		private void ButtonExit_Click(object sender, EventArgs e)
		{
			Logger.StopLogging();
			// Logging is stopped before the application exits without a confirmation prompt.
			GlobalItems.FinalExit(prompt:false);
		}

		private void MnuImapThreads_Click(object sender, EventArgs e)
		{
			// Shared by all four IMAP thread-count items; together with the unchecking below, it
			// makes the submenu act like radio buttons, so one item stays checked.
			if (!(sender is ToolStripMenuItem))
				return;
			UncheckAllDropDownItems(messageExportThreadsToolStripMenuItem);
			((ToolStripMenuItem)sender).Checked = true;
		}

		/// <summary>
		/// Casts every drop-down entry to ToolStripMenuItem, so the submenu passed in must hold no
		/// separators, or the cast throws InvalidCastException.
		/// </summary>
		private void UncheckAllDropDownItems(ToolStripMenuItem pMenuItem)
		{
			foreach (ToolStripMenuItem item in pMenuItem.DropDownItems)
			{
				item.Checked = false;
			}
		}

		/// <summary>
		/// Same radio-button behavior for the eight SMTP thread-count items.
		/// </summary>
		private void MnuSmtpThreads_Click(object sender, EventArgs e)
		{
			if (!(sender is ToolStripMenuItem))
				return;
			UncheckAllDropDownItems(messageImportThreadsSMTPToolStripMenuItem);
			((ToolStripMenuItem)sender).Checked = true;
		}

		/// <summary>
		/// Returns the first checked child, or null when none is checked; the designer starts with
		/// 3 checked for IMAP and 6 for SMTP.
		/// </summary>
		private ToolStripMenuItem GetCheckedDropDownItem(ToolStripMenuItem pMenuItem)
		{
			foreach (ToolStripMenuItem item in pMenuItem.DropDownItems)
			{
				if (item.Checked)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Fires once a second (interval 1000) after StartTimer enables it, and shows the stopwatch
		/// as hh:mm:ss.
		/// </summary>
		private void TimerProgress_Tick(object sender, EventArgs e)
		{
			if (_stopwatch == null)
				return;

			labelTimeElapsed.Text = _stopwatch.Elapsed.ToString("hh\\:mm\\:ss");
		}

		/// <summary>
		///   Handle button click to refresh the server counts after a copy - this button is enabled after logging into the
		///   target server
		/// </summary>
		private void ButtonRefreshTargetConnectionServerDetails_Click(object sender, EventArgs e)
		{
			// The button is disabled and messages pumped so it cannot be clicked again while the
			// two count queries run on the UI thread.
			buttonRefreshTargetConnectionServerDetails.Enabled = false;
			Application.DoEvents();
			labelTargetServerUserCount.Text = GetUserCount(GlobalItems.TargetConnectionServer).ToString();
			labelTargetServerMessageCount.Text = GetMessageCount(GlobalItems.TargetConnectionServer).ToString();
			buttonRefreshTargetConnectionServerDetails.Enabled = true;
			Application.DoEvents();
		}

		private void ContentsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GlobalItems.OpenHelpFile();
		}

		/// <summary>
		///   User is requesting that only specified mailboxes are copied - in this case we need to make a decision
		///   on whether or not to continue calculating overlaps and try to enumerate mailstores
		/// </summary>
		private void LimitWhichMailboxesAreCopiedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Logger.Log("[DEBUG] entering LimitWhichMailboxesAreCopiedToolStripMenuItem_Click", true, true, false, true);

			// Neither connection is set before its login, so the mailbox selection is refused
			// until both sides are set.
			if (GlobalItems.SourceConnectionServer == null || GlobalItems.TargetConnectionServer == null)
			{
				MessageBox.Show(@"You must be attached to both a source and target Connection server first.");
				return;
			}

			// The selection form receives MessageBucket; the total is then recounted, which leaves
			// out every mailbox flagged SkipMailboxMove and also resets the progress bar maximum.
			using (var enumMailboxes = new FormSelectMailboxes(MessageBucket))
			{
				if (enumMailboxes.ShowDialog() == DialogResult.OK)
				{
					labelMailboxesSelected.Text = enumMailboxes.SelectedUserCount.ToString();

					// iterate the items in the message bucket and get the message counts to copy by doing a
					// counts query against the source server
					label1TotalMessagesToCopy.Text = GetTotalMessagesToMoveCount().ToString();
				}
			}
		}

		#endregion

		#region helper functions

		private void ChkIncludeDeletedMessages_Click(object sender, EventArgs e)
		{
			// Before a target login MessageBucket is null; the option is then used later, when
			// UpdateMailboxOverlapDetails passes chkIncludeDeletedMessages.Checked to the
			// constructor.
			if (MessageBucket != null)
				MessageBucket.IncludeDeletedMessages = chkIncludeDeletedMessages.Checked;
		}

		private int GetUserCount(UnityConnectionServerOdbcSdk oServer)
		{
			// Counts every row of vw_Subscriber on the given server.
			return oServer.GetCount("SELECT COUNT(*) from vw_Subscriber");
		}

		private int GetMessageCount(UnityConnectionServerOdbcSdk oServer)
		{
			int tempMsgCount = 0;

			// Sums the vw_message count of each mailstore, using the mailstore name as the query
			// prefix; for example, stores holding 120 and 30 messages give 150, and no mailstores
			// give 0.
			foreach (var msName in oServer.GetMailstoresList())
			{
				var statementCountTemp = $"SELECT COUNT(*) from {msName}:vw_message";
				tempMsgCount += oServer.GetCount(statementCountTemp);
			}
			return tempMsgCount;
		}

		/// <summary>
		///   This message is raised by the message export and import code when it is done
		/// </summary>
		private void MessageImportComplete(long pMessageCount)
		{
			// Completion callback handed to MessageBucket; it may be raised from a worker thread.
			Logger.Log("[DEBUG] entering MessageImportComplete", true, true, false, true);

			// protect against double calls to the "copy done" event - this can happen if clicking cancels/done 
			// while the program is trying to shut down its tasks which eventually calls this function...
			if (!MessageBucket.IsMailMoveComplete())
				return;

			// this may have been called asynch from a background task that is still completeing - handle it!
			if (ButtonExit.InvokeRequired)
			{
				// Re-enters on the UI thread, where the IsMailMoveComplete guard runs again before
				// any work is done.
				ButtonExit.Invoke((MethodInvoker)(() => MessageImportComplete(pMessageCount)));
				return;
			}

			// Re-enabling follows the same menu flags that triggered the disabling in
			// ButtonStartMessageCopy_Click; the Options menu stays locked in between.
			if (disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem.Checked)
			{
				Logger.Log("Reenabling all disabled notification devices after message copy", true, true);
				NotificationDevices.ReEnableAllDisabledNotificationDevices();
			}

			if (disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem.Checked)
			{
				MessageActions.ReEnableAllMessageActions();
			}
			UpdateCurrentState("Message copy complete.");
			// Forces the bar full, because StatusUpdate sets Value only while it is below Maximum.
			progressBar1.Value = progressBar1.Maximum;
			timerProgress.Enabled = false;
			_stopwatch.Stop();

			Logger.Log("Message import complete! Total messages imported=" + pMessageCount + ", time to copy(ms)=" + _stopwatch.ElapsedMilliseconds, true, true);
			Logger.Log("Errors = " + Logger.ErrorCount + ", warnings = " + Logger.WarningCount, true, true);

			// A fresh count from the target, logged next to the starting count last shown in the
			// label at login or refresh.
			var finalMessageCount = GetMessageCount(GlobalItems.TargetConnectionServer);

			Logger.Log("**** Message copy summary stats ****", true, true);
			Logger.Log("Starting target message count:" + labelTargetServerMessageCount.Text, true, true);
			Logger.Log("    Messages set to be copied:" + label1TotalMessagesToCopy.Text, true, true);
			Logger.Log("              Messages copied:" + pMessageCount, true, true);
			Logger.Log("             Messages skipped:" + labelMessagesSkipped.Text, true, true);
			Logger.Log("  Ending target message count:" + finalMessageCount, true, true);
			// The log is flushed before the prompt, so the file holds the summary if the user
			// opens it.
			Logger.FlushLogging();

			ButtonCancel.Enabled = false;
			ButtonExit.Enabled = true;
			Refresh();
			Thread.Sleep(2);
			if (MessageBox.Show(@"Message export complete.  Errors=" + Logger.ErrorCount + ", warnings=" + Logger.WarningCount + ". View log file now?", @"Message Copy Complete",
				MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// Opens the log file through the shell with its associated program.
				System.Diagnostics.Process.Start(Logger.CurrentLogFileName);
			}
		}

		private void StatusUpdate(long pMessagesExported, long pMessagesImported, int pQueueSize, long pMessagesSkipped)
		{
			// Progress callback handed to MessageBucket; it re-invokes itself on the UI thread
			// before touching any control.
			if (labelMessagesImported.InvokeRequired)
			{
				labelMessagesImported.Invoke((MethodInvoker)(() => StatusUpdate(pMessagesExported, pMessagesImported, pQueueSize, pMessagesSkipped)));
				return;
			}
			Logger.Log("[DEBUG] entering StatusUpdate", true, true, false, true);

			if (GlobalItems.RemoteDropFolderFull)
			{
				labelStatusMessage.Visible = true;
				labelStatusMessage.Text = @"Target Connection server is reporting SMTP drop box is full, slowing down message sends.";
			}
			else
			{
				labelStatusMessage.Visible = false;
			}

			labelMessagesImported.Text = pMessagesImported.ToString();
			labelMessagesSkipped.Text = pMessagesSkipped.ToString();
			labelMessagesInQueue.Text = pQueueSize.ToString();
			labelErrorsEncountered.Text = Logger.ErrorCount.ToString();

			if (_stopwatch != null)
			{
				// The rate and remaining-time labels keep their previous values until more than 10
				// seconds have elapsed.
				if (_stopwatch.Elapsed.TotalSeconds > 10)
				{
					// caclulate current message tally per minute
					var msgsPerSec = (pMessagesImported + pMessagesSkipped) / ((float)_stopwatch.ElapsedMilliseconds / 1000);

					// Skipped messages count toward the rate. For example, 600 imported plus 60
					// skipped after 120000 ms gives 5.5 per second, shown as 330, a per-minute
					// value matching the caption beside it.
					labelMessagesCopiedPerHour.Text = ((int)(msgsPerSec * 60)).ToString();

					// calc time remaining
					var secondsRemaining = ((progressBar1.Maximum - pMessagesImported - pMessagesSkipped) / msgsPerSec);
					// Continuing the example: a Maximum of 2000 leaves 1340 messages, and 1340 /
					// 5.5 is about 243.6 seconds, truncated to 243 and shown as 00:04:03.
					var time = new TimeSpan(0, 0, 0, (int)secondsRemaining);
					labelEstimatedTimeRemaining.Text = time.ToString(@"hh\:mm\:ss");
				}
			}

			// Value is updated only while below Maximum, because assigning a value above Maximum
			// throws ArgumentOutOfRangeException; MessageImportComplete sets the final full value.
			if (pMessagesImported + pMessagesSkipped < progressBar1.Maximum)
			{
				progressBar1.Value = (int)(pMessagesImported + pMessagesSkipped);
			}
		}

		/// <summary>
		/// Matches the alias case-insensitively by lowercasing both sides (fn_tolower on the
		/// column, ToLower on the argument). Returns true only for exactly one matching row; on a
		/// failed query, no match or several matches it returns false, with all outputs left as
		/// empty strings.
		/// </summary>
		private bool FindUserOnConnectionServer(UnityConnectionServerOdbcSdk pConnectionServer, string pAlias, out string pTargetObjectId, out string pTargetSmtpAddress, out string pTargetMailstoreName, out string pTargetMailstoreObjectId, out string pTargetMailboxId)
		{
			Logger.Log("[DEBUG] entering FindUserOnConnectionServer", true, true, false, true);

			pTargetObjectId = "";
			pTargetSmtpAddress = "";
			pTargetMailstoreName = "";
			pTargetMailstoreObjectId = "";
			pTargetMailboxId = "";

			Logger.Log("[DEBUG] Finding user by alias=[" + pAlias + "] on target server", true, true, false, true);

			var statement = "SELECT vw_Subscriber.Alias, vw_Subscriber.ObjectID, vw_Subscriber.SMTPAddress, vw_Mailbox.MailboxID, vw_Mailbox.MailboxStoreObjectId,vw_mailboxstoremap.maildatabase FROM vw_Subscriber, vw_Mailbox, vw_MailboxStoreMap WHERE vw_Mailbox.UserObjectID=vw_Subscriber.OBjectId AND vw_MailboxStoreMap.objectId=vw_mailbox.mailboxstoreobjectid AND fn_tolower(vw_Subscriber.Alias)=?";

			DataTable testTable;
			DbFetchResult tRes = pConnectionServer.FillDataTableBlocking(statement, out testTable, false, pAlias.ToLower());
			if (!tRes.Successful)
			{
				Logger.Log("(error) fetching target user data in FindUserOnConnectionServer:" + tRes, true, true);
				return false;
			}

			if (testTable == null || testTable.Rows.Count == 0)
			{
				Logger.Log("[DEBUG] no user returned from fetch against target by alias.", true, true, false, true);

				// User does not exist on target!
				return false;
			}

			if (testTable.Rows.Count > 1)
			{
				// user exists multple times on target?!?
				Logger.Log("(error) more than one user returned on query in FindUserOnConnectionServer by alias=" + pAlias, true, true);
				return false;
			}

			Logger.Log("[DEBUG] user found on target, adding to list of mailboxes to include", true, true, false, true);

			// DataRow column lookup falls back to a case-insensitive match, so "ObjectId" finds
			// the selected ObjectID column.
			var row = testTable.Rows[0];
			pTargetObjectId = row["ObjectId"].ToString();
			pTargetSmtpAddress = row["SMTPAddress"].ToString();
			pTargetMailstoreName = testTable.Rows[0]["MailDatabase"].ToString();
			pTargetMailboxId = testTable.Rows[0]["MailboxId"].ToString();
			pTargetMailstoreObjectId = testTable.Rows[0]["MailboxStoreObjectId"].ToString();

			testTable.Dispose();

			return true;
		}


		/// <summary>
		/// Started on a task by ButtonLoginToTarget_Click, but it Invokes itself so the queries and
		/// label updates all run on the UI thread.
		/// </summary>
		private void BackgroundServerInfoUpdate(FrmSplashScreen pSplashScreen)
		{
			Logger.Log("[DEBUG] entering BackgroundServerInfoUpdate", true, true, false, true);

			if (labelTargetServerName.InvokeRequired)
			{
				labelTargetServerName.Invoke(new MethodInvoker(() => BackgroundServerInfoUpdate(pSplashScreen)));
				return;
			}

			// it is possible the user has overloaded on the main login form - check that these are not the same server before proceeding!
			if (GlobalItems.TargetConnectionServer.DatabaseServerIpAddress == GlobalItems.SourceConnectionServer.DatabaseServerIpAddress)
			{
				// The two servers are compared by database IP address; a match rejects the target
				// and clears its labels.
				MessageBox.Show(@"The source and target Connection server are the same - that is not allowed");

				labelTargetServerName.Text = @"{none}";
				labelTargetServerVersion.Text = @"";
				return;
			}
			else
			{
				labelTargetServerName.Text = GlobalItems.TargetConnectionServer.DatabaseServerName;
				labelTargetServerVersion.Text = GlobalItems.TargetConnectionServer.UnityVersionString;
				labelTargetServerUserCount.Text = GetUserCount(GlobalItems.TargetConnectionServer).ToString();
				labelTargetServerMessageCount.Text = GetMessageCount(GlobalItems.TargetConnectionServer).ToString();

				// The buttons change only when the overlap step succeeds; otherwise the target
				// login stays enabled so the user can retry.
				if (UpdateMailboxOverlapDetails())
				{
					buttonLoginToTarget.Enabled = false;
					ButtonStartMessageCopy.Enabled = true;
				}
			}

			Refresh();
			Application.DoEvents();
			Thread.Sleep(20);

			// end thread and close splash screen
			pSplashScreen.Close();
		}

		/// <summary>
		///   This function is the heart and soul of the pogram - it is where we get the list of users from the source server,
		///   check to see if they exist on the target, and then build the logic to shuttle the messages
		/// </summary>
		private bool UpdateMailboxOverlapDetails()
		{
			// Builds MessageBucket from the source users that also exist on the target, then fills
			// the overlap, selection and total labels; returns false if the source query fails or
			// MessageBucket cannot be created.
			Logger.Log("[DEBUG] entering UpdateMailboxOverlapDetails", true, true, false, true);

			// check once to see if we should log all sql calls the the log file, if so setup debug outputs
			if (mnuIncludeDebugOutputInLogsToolStripMenuItem.Checked)
			{
				// SQL debug lines from both servers are routed to the log with a Source or Target
				// prefix.
				GlobalItems.SourceConnectionServer.DebugMode = true;
				GlobalItems.TargetConnectionServer.DebugMode = true;

				GlobalItems.SourceConnectionServer.DebugEvents += (sender, args) => Logger.Log("[DEBUG] Source:" + args.Line, true, true);
				GlobalItems.TargetConnectionServer.DebugEvents += (sender, args) => Logger.Log("[DEBUG] Target:" + args.Line, true, true);
			}

			// fetch users only on source and search for overlaps with the target
			DataTable sourceUsers;
			// Joins subscribers to their mailbox and, through vw_mailboxmap, to the mailstore
			// database name that later serves as the query prefix for counts.
			DbFetchResult sourceRes = GlobalItems.SourceConnectionServer.FillDataTableBlocking(
				"SELECT vw_subscriber.Alias, vw_subscriber.DisplayName, vw_subscriber.ObjectId, vw_mailbox.mailboxid, vw_mailboxstoremap.MailDatabase " +
				"FROM vw_subscriber, vw_mailbox, vw_mailboxstoremap, vw_mailboxmap " +
				"WHERE vw_subscriber.objectid=vw_mailbox.userobjectid AND vw_mailboxstoremap.ObjectId = vw_mailboxmap.MailboxStoreObjectId " +
				"AND vw_mailboxmap.userobjectid=vw_subscriber.ObjectId", out sourceUsers);

			if (!sourceRes.Successful)
			{
				Logger.Log("(error) fetching users from source server:" + sourceRes, true, true, skipCounter: true);
				// The null-conditional call covers the first run, when no MessageBucket exists
				// yet; returning false keeps the copy button disabled.
				MessageBucket?.Dispose();
				return false;
			}

			Logger.Log($"[DEBUG] {sourceUsers.Rows.Count} users found on source server.", true, true, false, true);

			// ToolStripItem.ToString returns the item's Text, so the checked item "6" yields 6
			// threads; a failed parse leaves 0.
			int.TryParse(GetCheckedDropDownItem(messageImportThreadsSMTPToolStripMenuItem).ToString(), out int smtpThreads);
			int.TryParse(GetCheckedDropDownItem(messageExportThreadsToolStripMenuItem).ToString(), out int imapThreads);

			// create instance of class to handle message export and import
			try
			{
				// StatusUpdate and MessageImportComplete are passed as callbacks; thread counts
				// come from the two Options submenus as read above.
				MessageBucket = new ConnectionMessageFunctions(StatusUpdate, MessageImportComplete, chkIncludeDeletedMessages.Checked, 0, pMessageExtractionThreads: imapThreads, pMessageSendThreads: smtpThreads);
			}
			catch (Exception ex)
			{
				MessageBox.Show(@"Could not establish message connection - make sure SMTP server options are configured correctly on the target:" + ex);
				MessageBucket = null;
				return false;
			}

			// Each source row is looked up on the target one at a time; only users found exactly
			// once are added, with both their source and target identifiers.
			Logger.Log("[DEBUG] starting search of users on target using aliases from source", true, true, false, true);

			// note: this must all be single threaded to not confuse the db connectors and also makes the (nominal) task less complex
			foreach (DataRow row in sourceUsers.Rows)
			{
				// check on the target and see if a user exists on the other side
				if (FindUserOnConnectionServer(GlobalItems.TargetConnectionServer, row["Alias"].ToString(), out string userTargetObjectId,
					out string userTargetSmtpAddress, out string userTargetMailstoreName, out string userTargetMailstoreObjectId, out string userTargetMailboxId))
				{
					// in this case the user exists on the target and has a message store so we should add this user to the message bucket
					MessageBucket.AddMailboxToDownload(
						row["Alias"].ToString(),
						row["DisplayName"].ToString(),
						row["ObjectId"].ToString(),
						row["mailboxid"].ToString(),
						row["MailDatabase"].ToString(),
						userTargetObjectId,
						userTargetSmtpAddress,
						userTargetMailstoreName,
						userTargetMailstoreObjectId,
						userTargetMailboxId);
				}
			}

			// at this point we have all the details needed to enumerate each source mailstore and pull out message details and move
			// them to the target - first calc count then we do each mailstore and user
			var totalMessagesToMove = GetTotalMessagesToMoveCount();
			// The mailbox count is taken from MessageBucket after all additions.
			var totalMailboxesToMove = MessageBucket.MailboxesLeftToProcess();

			labelOverlappingUsers.Text = totalMailboxesToMove.ToString();
			// At first every overlapping mailbox counts as selected; the Limit Which Mailboxes
			// menu can later narrow this.
			labelMailboxesSelected.Text = totalMailboxesToMove.ToString(); // set here to populate after login
			label1TotalMessagesToCopy.Text = totalMessagesToMove.ToString();
			return true;
		}

		/// <summary>
		/// Sums the source vw_message count of each mailbox not flagged SkipMailboxMove; for
		/// example, included mailboxes with 40 and 25 messages give 65. It also sets the progress
		/// bar maximum, so it must run on the UI thread.
		/// </summary>
		private long GetTotalMessagesToMoveCount()
		{
			Logger.Log("[DEBUG] entering GetTotalMessagesToMoveCount", true, true, false, true);

			Logger.Log("[DEBUG] total mailstores to iterate over:" + MessageBucket.MailstoreList.Count, true, true, false, true);

			long totalMessagesToMove = 0;

			foreach (var msInfo in MessageBucket.MailstoreList)
			{
				Logger.Log("[DEBUG] iterating over mailstore=" + msInfo.MailstoreDbName, true, true, false, true);
				Logger.Log("[DEBUG] mailboxes in mailstore:" + msInfo.Mailboxes.Count, true, true, false, true);

				// Iterate over users  in this mailstore only
				foreach (var user in msInfo.Mailboxes)
				{
					if (user.SkipMailboxMove)
						continue;

					Logger.Log("[DEBUG] getting message count for user:" + user.UserAlias, true, true, false, true);

					var statementCountTemp = $"SELECT count(*) from {user.UserSourceMailstoreName}:vw_message " + "where mailboxobjectid=?";
					var countForUser = GlobalItems.SourceConnectionServer.GetCount(statementCountTemp, user.UserSourceMailboxId);

					totalMessagesToMove += countForUser;
				}
			}
			// adjust the perf bar on parent to this new count
			progressBar1.Maximum = (int)totalMessagesToMove;

			// The long total is cast to int for the progress bar above; the returned value stays
			// long.
			return totalMessagesToMove;
		}

		private long GetTotalMessagesToMoveCount_Old()
		{
			int userCount = 0;

			Logger.Log("[DEBUG] entering GetTotalMessagesToMoveCount", true, true, false, true);

			Logger.Log("[DEBUG] total mailstores to iterate over:" + MessageBucket.MailstoreList.Count, true, true, false, true);

			long totalMessagesToMove = 0;

			foreach (var msInfo in MessageBucket.MailstoreList)
			{
				Logger.Log("[DEBUG] iterating over mailstore=" + msInfo.MailstoreDbName, true, true, false, true);
				Logger.Log("[DEBUG] mailboxes in mailstore:" + msInfo.Mailboxes.Count, true, true, false, true);

				// Iterate over users  in this mailstore only
				foreach (var user in msInfo.Mailboxes)
				{
					if (user.SkipMailboxMove)
						continue;

					userCount++;

					Logger.Log("[DEBUG] getting message count for user:" + user.UserAlias, true, true, false, true);

					// since voice mail is always in "Inbox"...
					var statementCountTemp = $"SELECT SeenUrgVoiceCnt, SeenVoiceCnt, UnseenUrgVoiceCnt, UnseenVoiceCnt FROM {user.UserSourceMailstoreName}:vw_folder where mailboxobjectid =? and name='Inbox'";
					DataTable testTable;
					DbFetchResult tRes;

					tRes = GlobalItems.SourceConnectionServer.FillDataTableBlocking(statementCountTemp, out testTable, false, user.UserSourceMailboxId);
					if (!tRes.Successful || testTable == null || testTable.Rows.Count != 1)
					{
						// failed for some reason - log it!
						Logger.Log("(error) fetching voice counts:" + tRes, true, true);
					}
					else
					{
						var row = testTable.Rows[0];

						for (int i = 0; i < testTable.Columns.Count; i++)
						{
							totalMessagesToMove += row[i].ToString().ToInt();
						}
						testTable.Dispose();
					}

					if (userCount > 200)
					{
						// force garbage collection to release db handle memory...
						Logger.Log("[DEBUG] forcing GC collection.", true, true, false, true);

						GC.Collect();
						GC.WaitForPendingFinalizers();
						userCount = 0;
					}
				}
			}
			// adjust the perf bar on parent to this new count
			progressBar1.Maximum = (int)totalMessagesToMove;

			return totalMessagesToMove;
		}

		#endregion

		#region Public Methods

		#region Thread Safe Controls

		/// <summary>
		/// After marshalling to the UI thread it sets the text, logs it, forces a repaint and pumps
		/// messages, so the state shows even during long UI-thread work such as
		/// ButtonStartMessageCopy_Click.
		/// </summary>
		public void UpdateCurrentState(string pNewStateDescription)
		{
			if (labelCurrentState.InvokeRequired)
			{
				labelCurrentState.Invoke(new MethodInvoker(() => UpdateCurrentState(pNewStateDescription)));
				return;
			}

			labelCurrentState.Text = pNewStateDescription;

			Logger.Log("    State change:" + pNewStateDescription, true, true);
			Thread.Sleep(10);
			Refresh();
			labelCurrentState.Update();
			labelCurrentState.Refresh();
			Application.DoEvents();
			Thread.Sleep(10);
		}

		/// <summary>
		/// Stopwatch.Start has no effect on a watch that is already running; enabling the timer
		/// also reveals the elapsed label, which the designer hides.
		/// </summary>
		public void StartTimer()
		{
			_stopwatch.Start();
			if (!timerProgress.Enabled)
			{
				timerProgress.Enabled = true;
				labelTimeElapsed.Visible = true;
			}
		}

		/// <summary>
		///   This function enumerates the users used in copying messages from a source to target and disables message relay
		///   actions on the target
		/// </summary>
		public void DisableMessageActionsOnAllTargetMailboxes()
		{
			Logger.Log("[DEBUG] entering DisableMessageActionsOnAllTargetMailboxes", true, true, false, true);

			// Created on first use and reused, so MessageImportComplete re-enables through the
			// same instance.
			if (MessageActions == null)
				MessageActions = new MessageActions();

			long userCount = 0;

			foreach (var msInfo in MessageBucket.MailstoreList)
			{
				// Only mailboxes not flagged SkipMailboxMove are touched, each addressed by its
				// target object id.
				foreach (var user in msInfo.Mailboxes.Where(user => user.SkipMailboxMove == false))
				{
					userCount++;
					MessageActions.DisableRelayForMessageActionsForUser(user.UserTargetObjectId, user.UserAlias);
				}
			}
			// The logged figure counts users processed, not individual actions;
			// TotalDisabledMessageActions gives the action total.
			Logger.Log("    " + userCount + " users had their message relay actions disabled prior to copying messages.", true, true);
		}

		/// <summary>
		///   This function enumerates the users used in copying messages from a source to target and disables notifications on the target - the intent is to
		///   prevent imported messages from generating pointless MWI, message waiting, and SMS notifications
		/// </summary>
		public void DisableNotificationDevicesOnAllTargetMailboxes()
		{
			Logger.Log("[DEBUG] entering DisableNotificationDevicesOnAllTargetMailboxes", true, true, false, true);

			// Created on first use and reused, so ReEnableAllDisabledNotificationDevices in
			// MessageImportComplete acts on the same instance.
			if (NotificationDevices == null)
				NotificationDevices = new NotificationDevices();

			long userCount = 0;

			foreach (var msInfo in MessageBucket.MailstoreList)
			{
				// Same filter as for message actions: only included mailboxes, each addressed by
				// its target object id.
				foreach (var user in msInfo.Mailboxes.Where(user => user.SkipMailboxMove == false))
				{
					userCount++;
					NotificationDevices.DisableNotificationDevicesForUser(user.UserTargetObjectId, user.UserAlias);
				}
			}
			Logger.Log("    " + userCount + " users had their notification devices disabled prior to copying messages.", true, true);
		}
		#endregion
		#endregion
	}
}
