/*
 * Moves messages out of source mailboxes over IMAP and hands them to a target server through SMTP
 * sessions, as a producer/consumer pipeline. Callers register mailboxes with AddMailboxToDownload,
 * which groups them into one queue per target mailstore, then call StartProcessingMailboxes. That
 * call starts the IMAP reader tasks for each mailstore, then the SMTP sessions, then one send task
 * per session. Readers filter each message and push it onto a shared queue that they keep near 200
 * entries. Send tasks drain that queue and put back messages the server rejects as backlogged.
 * Watcher tasks set the two finished flags, shared counters feed the progress callback, and every
 * loop stops once the global cancel flag is set.
 */
using Chilkat;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading.Tasks;
using Calranex.UnityConnection.OdbcSdk;
using Calranex.Migrations;
using Calranex.Utility;
using System.Diagnostics;
using System.Data;

namespace Calranex.Unity.Connection.MessageShuttle
{
    internal class ConnectionMessageFunctions : IDisposable
    {
        private bool _includeDeletedMessages;

        private readonly int _maxMessageAgeInDays;

        /// <summary>
        /// Cutoff fixed once in the constructor. Messages whose EmailDate is earlier are skipped.
        /// DateTime.MinValue turns the filter off.
        /// </summary>
        private readonly DateTime _oldestMessageDateAllowed;

        private readonly List<SmtpMessageSessionManager> _smtpMessageSessions;

        private readonly int _smtpThreads;

        /// <summary>
        /// Soft limit on the shared queue. Readers only pause once the count exceeds it, so the
        /// queue can briefly grow past 200, for example while several readers enqueue at once.
        /// </summary>
        private const int MaxMessageQueueSize = 200;

        /// <summary>
        /// Milliseconds a reader sleeps per check while the queue is over its limit, and that a
        /// sender sleeps when the queue is empty.
        /// </summary>
        private const int FullQueueSleepTime = 1000;

        /// <summary>
        /// Set only by the watcher task in StartImapThreads, after every IMAP reader task has
        /// returned. Send tasks read it to decide they may exit.
        /// </summary>
        private bool _messageExtractionFinished;

        /// <summary>
        /// Set by the watcher task in StartProcessingMessages once every send task has returned.
        /// </summary>
        private bool _messageSendFinished;

        private readonly int _imapThreadsPerMailstore;

        private readonly int _mailboxesProcessed;

        /// <summary>
        /// This counter and the next two are incremented with Interlocked from several tasks. They
        /// are the numbers passed to the progress callback.
        /// </summary>
        private long _messagesFetchedFromServer;

        private long _messagesSentToServer;

        private long _messagesSkipped;

        internal readonly List<MailstoreDetails> MailstoreList;

        /// <summary>
        /// Shared hand-off between IMAP reader tasks (producers) and SMTP send tasks (consumers).
        /// Each queued MessageDetails is disposed by whichever send task finishes with it.
        /// </summary>
        private readonly ConcurrentQueue<MessageDetails> _messageQueue;

        /// <summary>
        /// Receives fetched, sent, current queue length and skipped counts, in that order. It is
        /// called from the worker tasks, not from the UI thread.
        /// </summary>
        private readonly Action<long, long, int, long> _progressDisplayUpdate;

        /// <summary>
        /// Invoked once with the final sent count, after all send tasks end.
        /// </summary>
        private readonly Action<long> _messageImportFinished;

        /// <summary>
        /// Milliseconds every CancelationRequested call sleeps. Each worker loop pass and each
        /// message is slowed by this amount; 0 only yields the thread.
        /// </summary>
        private readonly int _processingPriority;

        public bool IncludeDeletedMessages
        {
            get { return _includeDeletedMessages; }

            set { _includeDeletedMessages = value; }
        }

        /// <summary>
        /// Valid ranges are 1 to 20 extraction threads and 0 to 999 days of age; values outside
        /// either range throw ArgumentException. An age of 0 disables the date filter. Otherwise
        /// the cutoff is computed from the current time, for example 30 gives DateTime.Now minus 30
        /// days. pMessageSendThreads is stored unchecked and sets how many SMTP sessions
        /// StartSmtpThreads opens.
        /// </summary>
        public ConnectionMessageFunctions(Action<long, long, int, long> pProgressUpdateFunction, Action<long> pMessageImportComplete, bool pIncludeDeletedMessages, int pMaximumMessageAgeInDays, int pProcessingPriority = 0, int pMessageExtractionThreads = 1, int pMessageSendThreads = 1)
        {
            Logger.Log("[debug] Entering ConnectionIMAPMessageFunctions constructor");

            if (pMessageExtractionThreads < 1 || pMessageExtractionThreads > 20)
            {
                Logger.Log("(error) invalid number of message extraction threads passed to ConnectionImapMessageFunctions constructor:" + pMessageExtractionThreads);
                throw new ArgumentException("Invalid number of of message extraction threads passed to ConnectionImapMessageFunctions constructor:" + pMessageExtractionThreads);
            }

            if (pMaximumMessageAgeInDays < 0 || pMaximumMessageAgeInDays > 999)
            {
                Logger.Log("(error) Invalid message age filter value passed to ConnectionMessageBackupFunctions constructor:" + pMaximumMessageAgeInDays);
                throw new ArgumentException("Invalid message age filter value passed to ConnectionMessageBackupFunctions constructor:" + pMaximumMessageAgeInDays);
            }

            _imapThreadsPerMailstore = pMessageExtractionThreads;
            _smtpThreads = pMessageSendThreads;
            _smtpMessageSessions = new List<SmtpMessageSessionManager>();

            if (pMaximumMessageAgeInDays == 0)
            {
                _oldestMessageDateAllowed = DateTime.MinValue;
            }
            else
            {
                _oldestMessageDateAllowed = DateTime.Now.AddDays(pMaximumMessageAgeInDays * -1);
            }

            _processingPriority = pProcessingPriority;
            MailstoreList = new List<MailstoreDetails>();
            _messageQueue = new ConcurrentQueue<MessageDetails>();
            _mailboxesProcessed = 1;
            _progressDisplayUpdate = pProgressUpdateFunction;
            _messageImportFinished = pMessageImportComplete;
            _includeDeletedMessages = pIncludeDeletedMessages;
            _maxMessageAgeInDays = pMaximumMessageAgeInDays;
        }


        /// <summary>
        /// Waits for both pipeline stages to report completion, polling every 500 ms up to 20
        /// times. The longest it blocks is therefore about 10 seconds, and it returns at once if
        /// the move has already finished.
        /// </summary>
        public void Dispose()
        {
            //give destructors a chance to clenup before we lose references to them
            for (var i = 0; i < 20; i++)
            {
                if (IsMailMoveComplete())
                    break;
                System.Threading.Thread.Sleep(500);
            }
        }


        /// <returns>Total number of mailboxes being processed in current batch</returns>
        public int MailboxesProcessed()
        {
            return _mailboxesProcessed;
        }


        /// <returns>Total number of mailboxes not completred in current batch</returns>
        public int MailboxesLeftToProcess()
        {
            var count = 0;
            foreach (var mailstore in MailstoreList)
            {
                count += mailstore.Mailboxes.Count;
            }

            return count;
        }


        /// <summary>
        /// The flag is inverted: passing true excludes every queued mailbox from the copy, and
        /// false includes them all. Readers still dequeue excluded mailboxes but log and pass over
        /// them.
        /// </summary>
        public void SetAllMailboxSkipValues(bool pSkipMailbox)
        {
            foreach (var mailstore in MailstoreList)
            {
                foreach (var mailbox in mailstore.Mailboxes)
                {
                    mailbox.IncludeMailboxInCopy(!pSkipMailbox);
                }
            }
        }

        private bool IsMessageExtractionComplete()
        {
            return _messageExtractionFinished;
        }

        /// <summary>
        /// True only when readers and senders have both finished. Both flags are set from watcher
        /// tasks once their Task.WaitAll returns.
        /// </summary>
        public bool IsMailMoveComplete()
        {
            if (!IsMessageExtractionComplete())
                return false;

            return _messageSendFinished;
        }

        /// <summary>
        /// Mailboxes are grouped by target mailstore name, compared case-insensitively. The first
        /// mailbox for a name creates the MailstoreDetails and supplies its object id; later ones
        /// join that mailstore's queue. Must be called before StartProcessingMailboxes, which sizes
        /// its reader tasks from MailstoreList.
        /// </summary>
        public void AddMailboxToDownload(string pAlias, string pDisplayName, string pUserSourceObjectId, string pUserSourceMailboxId, string pUserSourceMailstoreName, string pUserTargetObjectId, string pUserTargetSmtpAddress, string pUserTargetMailstoreName, string pTargetMailstoreObjectId, string pTargetMailboxId)
        {
            var newMailbox = new MailboxDetails(pAlias, pDisplayName, pUserSourceObjectId, pUserSourceMailboxId, pUserSourceMailstoreName, pUserTargetObjectId, pUserTargetSmtpAddress, pUserTargetMailstoreName, pTargetMailstoreObjectId, pTargetMailboxId);

            MailstoreDetails ms;


            foreach (var currentMailstore in MailstoreList)
            {
                // ReSharper disable once StringCompareToIsCultureSpecific
                if (currentMailstore.MailstoreDbName.Equals(pUserTargetMailstoreName, StringComparison.InvariantCultureIgnoreCase))
                {
                    currentMailstore.Mailboxes.Enqueue(newMailbox);
                    return;
                }
            }

            ms = new MailstoreDetails(pTargetMailstoreObjectId, pUserTargetMailstoreName);
            ms.Mailboxes.Enqueue(newMailbox);

            MailstoreList.Add(ms);
        }


        //  add this message to the thread safe queue for storage back in Connection
        private void AddMessageToProcessingQueue(MessageDetails pMessageDetails, bool pIncrementCount = true)
        {
            try
            {
                _messageQueue.Enqueue(pMessageDetails);
            }
            catch (Exception e)
            {
                Logger.Log("(error) enquing message in AddMessageToProcessingQueue:" + e);
            }

            if (pIncrementCount)
                System.Threading.Interlocked.Increment(ref _messagesFetchedFromServer);

            Logger.Log(string.Format("    Messages in queue={0}, messages fetched={1}", _messageQueue.Count, _messagesFetchedFromServer));

            //  provide loop feedback to caller so they can do stuff like keep a heartbeat message alive or
            //  update user feedback on screenso they know we're not stalled.  We can't block it because
            //  that would remove us from the perpetual motion loop, so we'll just call it on every
            //  queue write attempt.

            if (_progressDisplayUpdate != null)
                _progressDisplayUpdate(_messagesFetchedFromServer, _messagesSentToServer, _messageQueue.Count, _messagesSkipped);
            //If our queue is full, pause and let some of the transfer threads catch up first; a transfer
            //thread putting a message back (pIncrementCount false) must not wait on itself
            while (pIncrementCount && _messageQueue.Count > MaxMessageQueueSize)
            {
                System.Threading.Thread.Sleep(FullQueueSleepTime);
            }
        }

        /// <summary>
        /// Succeeds only when the joined subscriber, mailbox and mailstore-map query returns
        /// exactly one row. The subscriber object id is passed as a query parameter. On failure the
        /// out values stay empty strings.
        /// </summary>
        public bool GetMailboxInfoForUser(UnityConnectionServerOdbcSdk pConnectionServer, string pCxnSubscriberObjectId, out string pMailstoreName, out string pMailboxId, out string pSmtpAddress, out string pDisplayName)
        {
            pMailboxId = "";
            pMailstoreName = "";
            pSmtpAddress = "";
            pDisplayName = "";

            DataTable results;

            var retVal = pConnectionServer.FillDataTableBlocking("SELECT vw_Subscriber.ObjectID, vw_Subscriber.SMTPAddress, vw_Subscriber.DisplayNAme, vw_Mailbox.MailboxID, vw_Mailbox.MailboxStoreObjectId,vw_mailboxstoremap.maildatabase FROM vw_Subscriber, vw_Mailbox, vw_MailboxStoreMap WHERE vw_Mailbox.UserObjectID=vw_Subscriber.OBjectId AND vw_MailboxStoreMap.objectId=vw_mailbox.mailboxstoreobjectid AND vw_Subscriber.objectid=?", out results, true, pCxnSubscriberObjectId);
            if (!retVal.Successful || results.Rows.Count != 1)
            {
                Logger.Log("(error) in GetMailboxInfoForUser on VoiceMessages.cs fetching data:" + retVal);
                return false;
            }

            // Values are read by column name. DataRow lookup by name ignores case, so these match
            // the mixed-case names in the SELECT.
            pMailstoreName = results.Rows[0]["MailDatabase"].ToString();
            pMailboxId = results.Rows[0]["MailboxId"].ToString();
            pSmtpAddress = results.Rows[0]["SMTPAddress"].ToString();
            pDisplayName = results.Rows[0]["DisplayName"].ToString();

            results.Dispose();

            return true;
        }


        /// <summary>
        /// Opens _imapThreadsPerMailstore IMAP handlers per mailstore and runs one reader task per
        /// handler. For example, 3 mailstores with 2 threads each give 6 tasks. Returns false as
        /// soon as a handler cannot be added.
        /// </summary>
        private bool StartImapThreads()
        {
            var connectThreadsRequired = 0;

            Logger.Log("Sending messages to target mailstores:");

            foreach (var mailstore in MailstoreList)
            {
                Logger.Log("    " + mailstore.MailstoreDbName + ", users=" + mailstore.Mailboxes.Count);
                connectThreadsRequired += _imapThreadsPerMailstore;
            }

            var tasks = new Task[connectThreadsRequired];
            var i = 0;
            foreach (var mailstore in MailstoreList)
            {

                for (var ctr = 0; ctr < _imapThreadsPerMailstore; ctr++)
                {
                    if (!mailstore.AddImapHandler())
                    {
                        Logger.Log("(error) could not establish IMAP connection for moving messages from mailstore=" + mailstore.MailstoreDbName);
                        return false;
                    }
                }


                foreach (var imapClient in mailstore.ImapHandlers)
                {
                    // The foreach variables are fresh per iteration in C# 5 and later, so each
                    // task captures its own client and mailstore.
                    tasks[i] = Task.Factory.StartNew(() => MailboxProcessingBackgroundTask(imapClient, mailstore));
                    i++;
                }

            }

            // Fire-and-forget watcher. The extraction-finished flag is what lets send tasks exit
            // once the queue is empty.
            Task.Factory.StartNew(() =>
            {
                Task.WaitAll(tasks);
                _messageExtractionFinished = true;
            });
            return true;
        }

        /// <summary>
        /// Fixed order: readers start first so the queue begins filling, then a 2-second pause and
        /// the UI timer, then SMTP sessions, then send tasks. A failure in either start step sets
        /// the global cancel flag, which stops any tasks already running at their next check.
        /// </summary>
        public void StartProcessingMailboxes()
        {
            Logger.Log("[debug] Entering StartProcessingMailboxes in ConnectionImapMessageFunctions.cs");

            FormMain.Default.UpdateCurrentState("Starting IMAP threads");

            if (!StartImapThreads())
            {
                MessageBox.Show("Failed starting IMAP threads for message extraction from source - check log file for details.");
                GlobalItems.UserCancelationRequested = true;
                return;
            }

            System.Threading.Thread.Sleep(2000);
            FormMain.Default.StartTimer();

            FormMain.Default.UpdateCurrentState("Starting SMTP threads");

            try
            {
                StartSmtpThreads();
            }
            catch (Exception e)
            {
                GlobalItems.UserCancelationRequested = true;
                Logger.Log("(error) starting SMTP threads - review the help file for SMTP server configuration requirements:" + e, writeToLogFile: true, writeToScreen: true, includeInEmailErrorReport: true);
                return;
            }
            FormMain.Default.UpdateCurrentState("Copying messages...");

            StartProcessingMessages();
        }


        /// <summary>
        /// Starts one send task per SMTP session. The watcher then sets the send-finished flag and
        /// reports the final sent count through the completion callback.
        /// </summary>
        private void StartProcessingMessages()
        {
            Logger.Log("[debug] Entering StartProcessingMessages in ConnectionImapMessageFunctions.cs");

            var tasks = new Task[_smtpMessageSessions.Count];
            var ctr = 0;
            foreach (var session in _smtpMessageSessions)
            {
                tasks[ctr] = Task.Factory.StartNew(() => MessageImportBackgroundTask(session));
                ctr++;
            }

            Task.Factory.StartNew(() =>
            {
                Task.WaitAll(tasks);
                _messageSendFinished = true;
                _messageImportFinished(_messagesSentToServer);

            });
        }


        /// <summary>
        /// Reader loop for one IMAP connection. It pulls mailboxes from its own mailstore's queue,
        /// which other readers of that mailstore share. The task returns only when that queue and
        /// the shared message queue are both empty, so the extraction-finished flag is not set
        /// while messages are still waiting to be sent.
        /// </summary>
        private ReturnValue MailboxProcessingBackgroundTask(Imap pImap, MailstoreDetails pMailstore)
        {
            Logger.Log("[debug] Entering MailboxProcessingBackroundTask in ConnectionIMAPMessageFunctions.cs");

            Logger.Log("** starting to process mailboxes hosted in mailstore=" + pMailstore.MailstoreDbName + " **");

            while (true)
            {
                if (CancelationRequested())
                {
                    Logger.Log("(information) cancelation request recieved in MailboxProcessingBackgroundTask - exiting mailbox process.");
                    return ReturnValue.Canceled;
                }

                if (pMailstore.Mailboxes.IsEmpty && _messageQueue.IsEmpty)
                {
                    return ReturnValue.Ok;
                }

                //no mailboxes to process, but still have messages to save
                if (pMailstore.Mailboxes.IsEmpty)
                {
                    System.Threading.Thread.Sleep(250);
                    continue;
                }

                MailboxDetails currentUser;
                // Another reader on the same mailstore can empty the queue between the IsEmpty
                // check and this call, so a failed dequeue is retried after a short pause.
                if (!pMailstore.Mailboxes.TryDequeue(out currentUser))
                {
                    Logger.Log("(Warning) failed pulling task from mailbox queue in MailboxDownloadBackroundTask on ConnectionMessageBackupFunctions" + currentUser);
                    System.Threading.Thread.Sleep(50);
                    continue;
                }

                Logger.Log("    Processing mailbox=" + currentUser.UserAlias + " on mailstore=" + pMailstore.MailstoreDbName);

                if (currentUser.SkipMailboxMove)
                {
                    Logger.Log("        Skipping mailbox as it's flagged to not copy messages.");
                }
                else
                {
                    ProcessMailbox(currentUser, pImap);
                }
                Logger.Log("Messaged download from server so far: " + _messagesFetchedFromServer);
            }
        }


        /// <summary>
        /// Reads every message in one user's inbox and queues those that pass the filters. A
        /// message is skipped and counted when the fetch returns null, when it is already in the
        /// target mailstore, when it is flagged deleted and deleted messages are excluded, or when
        /// it is older than the age cutoff. Fetch exceptions are logged and passed over without
        /// counting.
        /// </summary>
        private void ProcessMailbox(MailboxDetails pMailboxDetails, Imap pImap)
        {
            Logger.Log("[debug] Entering ProcessMailbox in ConnectionIMAPMessageFunctions.cs");

            if (CancelationRequested())
                return;

            Logger.Log("    Processing mailbox:" + pMailboxDetails);

            MessageSet messageSet;

            //make sure the IMAP session is still connected
            if (!pImap.IsConnected())
            {
                if (Debugger.IsAttached)
                    Debugger.Break();

                Logger.Log("(warning) lost IMAP connection to server in ProcessMailbox - attempting reconnect.");
                string errorReason;
                // A lost connection is reopened with the source server's credentials. If that
                // fails, only this mailbox is abandoned and the reader moves on.
                if (!AttachViaImap(GlobalItems.SourceConnectionServer.DatabaseServerName, GlobalItems.SourceConnectionServer.DatabaseLoginName, GlobalItems.SourceConnectionServer.DatabaseLoginPassword, pImap, out errorReason))
                {
                    Logger.Log("(error) Failed re establishing IMAP connection in ProcessMailbox:" + errorReason);
                    Logger.Log("(warning) IMAP connectivity cannot be established, exiting message backup for this mailbox.");
                    return;
                }
                Logger.Log("    IMAP connection re established - continuing message export.");
            }

            pImap.ClearSessionLog();
            pImap.SeparatorChar = "/";
            pImap.VerboseLogging = true;
            pImap.KeepSessionLog = true;

            // The separator is set to "/" just above so this path resolves as the user's inbox
            // under the "#Users" hierarchy for the alias.
            if (!pImap.SelectMailbox("#Users/" + pMailboxDetails.UserAlias + "/inbox")) 
            {
                Logger.Log(string.Format("(warning) failed to login to user's mailbox via IMAP in ProcessMailbox on ConnectionMessageBackupFunctions.cs. Alias={0}, error from IMAP client={1}", pMailboxDetails.UserAlias, pImap.LastErrorText));
                Logger.Log("Imap session log=" + pImap.SessionLog);
                return;
            }

            // Peek mode keeps fetches from setting the seen flag on the source messages. Search
            // asks for UIDs, and HasUids tells FetchSingle how to read each id.
            pImap.PeekMode = true;
            messageSet = pImap.Search("ALL", true);

            if (messageSet == null)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();

                Logger.Log("        Empty message set for user with alias=" + pMailboxDetails.UserAlias);
                return;
            }
            if (messageSet.Count < 1)
            {
                Logger.Log("        No messages found for user with alias=" + pMailboxDetails.UserAlias);

                messageSet.Dispose();
                return;
            }
            Logger.Log(string.Format("        {0} messages found for subscriber: {1}", messageSet.Count, pMailboxDetails.UserAlias));

            for (var x = 0; x < messageSet.Count; x++)
            {
                Logger.Log(string.Format("        Processing message {0} of {1} for user {2}", x + 1, messageSet.Count, pMailboxDetails.UserAlias));

                if (CancelationRequested())
                {
                    Logger.Log("(information) cancelation request recieved in ProcessMailbox - exiting mailbox process.");
                    break;
                }

                //pull down a single email from the user's inbox
                Email email;
                try
                {
                    email = pImap.FetchSingle(messageSet.GetId(x), messageSet.HasUids);
                }
                catch (Exception e)
                {
                    Logger.Log("(error) fetching message via IMAP in ProcessMailbox:" + e + ", last IMAP error=" + pImap.LastErrorText);
                    continue;
                }



                //ensure we recieved a message to process
                if (email == null)
                {
                    Logger.Log(string.Format("(error) fetching email via IMAP from user={2}. Message index={0}, message ID={3}, error={1}.", x, pImap.LastErrorText, pMailboxDetails.UserAlias, messageSet.GetId(x)));
                    System.Threading.Interlocked.Increment(ref _messagesSkipped);
                    _progressDisplayUpdate(_messagesFetchedFromServer, _messagesSentToServer, _messageQueue.Count, _messagesSkipped);

                    continue;
                }

                ////if email already exists, do not try to import it
                var messageId = email.GetHeaderField("x-CalranexUnity-DbMessageId");
                if (IsMessageIdPresentInMailstore(messageId, pMailboxDetails.UserTargetMailstoreName, pMailboxDetails.UserTargetMailboxId))
                {
                    Logger.Log("        Skipping adding message to processing queue as it's already in the target mailstore database:" + messageId);
                    System.Threading.Interlocked.Increment(ref _messagesSkipped);
                    _progressDisplayUpdate(_messagesFetchedFromServer, _messagesSentToServer, _messageQueue.Count, _messagesSkipped);
                    email.Dispose();
                    continue;
                }

                //if this is a deleted email, skip it of deleted emails were not chosen by the user
                if (email.GetHeaderField("ckx-imap-deleted") != null && email.GetHeaderField("ckx-imap-deleted").Equals("YES", StringComparison.CurrentCultureIgnoreCase) && !_includeDeletedMessages)
                {
                    Logger.Log("        Skipping deleted message to processing queue");
                    System.Threading.Interlocked.Increment(ref _messagesSkipped);
                    _progressDisplayUpdate(_messagesFetchedFromServer, _messagesSentToServer, _messageQueue.Count, _messagesSkipped);
                    email.Dispose();
                    continue;
                }

                //if email date is to old, don't process it
                if (email.EmailDate < _oldestMessageDateAllowed)
                {
                    Logger.Log(string.Format("        Skipping message older than {0} days old based on user settings", _maxMessageAgeInDays));
                    System.Threading.Interlocked.Increment(ref _messagesSkipped);
                    _progressDisplayUpdate(_messagesFetchedFromServer, _messagesSentToServer, _messageQueue.Count, _messagesSkipped);
                    email.Dispose();
                    continue;
                }
                try
                {
                    Logger.Log("          Adding message to message queue");
                    // From here the MessageDetails owns the email. The send task disposes it after
                    // sending, so the email is disposed here only if building or enqueueing fails.
                    var newMessage = new MessageDetails(email, pMailboxDetails.UserAlias, pMailboxDetails.UserTargetSmtpAddress, pMailboxDetails.UserTargetObjectId, pMailboxDetails.UserDisplayName,
                        pMailboxDetails.UserTargetMailstoreName, pMailboxDetails.UserTargetMailstoreObjectId, pMailboxDetails.UserTargetMailboxId, email.GetHeaderField("Message-Id"));
                    AddMessageToProcessingQueue(newMessage);
                }
                catch (Exception e)
                {
                    Logger.Log("(error) getting message details for user off target server for mailbox=" + pMailboxDetails + ", error=" + e);                    
                    email.Dispose();
                }

            }

            messageSet.Dispose();
        }


        /// <summary>
        /// Opens one SMTP session per requested send thread. Any failure rethrows, and
        /// StartProcessingMailboxes catches it and cancels the run.
        /// </summary>
        private void StartSmtpThreads()
        {
            for (var ctr = 0; ctr < _smtpThreads; ctr++)
            {
                try
                {
                    var smtpSession = new SmtpMessageSessionManager(GlobalItems.TargetConnectionServer, 0);
                    _smtpMessageSessions.Add(smtpSession);
                }
                catch (Exception e)
                {
                    Logger.Log("(error) establishing SMTP session to target server in ConnectionMessageBackupFunctions constructor:" + e);
                    throw new Exception("(error) establishing SMTP session to target server in ConnectionMessageBackupFunctions constructor:" + e);
                }
            }
        }


        //processes our in-memory queue of email messages and transfers them to Connection via a SMTP session
        private ReturnValue MessageImportBackgroundTask(SmtpMessageSessionManager pSmtpMessageSession)
        {
            Logger.Log("[debug] Entering MessageImportBackgroundTask in ConnectionStreamBackupFunctions,cs");


            while (true)
            {
                if (CancelationRequested())
                {
                    return ReturnValue.Canceled;
                }

                if (_messageQueue.IsEmpty && _messageExtractionFinished)
                {
                    return ReturnValue.Ok;
                }

                if (_messageQueue.IsEmpty)
                {
                    System.Threading.Thread.Sleep(FullQueueSleepTime);
                    continue;
                }

                MessageDetails message;
                // Several send tasks share the queue, so another can take the last message between
                // the IsEmpty check and this call.
                if (!_messageQueue.TryDequeue(out message))
                {
                    Logger.Log("(Warning) failed pulling message from queue in MessageImportBackgroundTask on ConnectionStreamBackupFunctions", writeToLogFile: true, writeToScreen: true);
                    System.Threading.Thread.Sleep(50);
                    continue;
                }

                if (!pSmtpMessageSession.SendMailViaSmtp(message))
                {
                    //do not dispose the message if the server is backlogged so we can resend it later
                    if (pSmtpMessageSession.LastErrorId == SmtpMessageSessionManager.DropFolderFullStatus)
                    {
                        //this means the server is backlogged - re-add it to the queue for replay
                        Logger.Log("(warning) message rejected because drop folder was full - adding back to message queue to process", writeToLogFile: true, writeToScreen: true);
                        AddMessageToProcessingQueue(message, false);
                    }
                    else
                    {
                        message.Dispose();
                    }
                }
                else
                {
                    System.Threading.Interlocked.Increment(ref _messagesSentToServer);
                    Logger.Log(string.Format("** Sending message to server for user={0} on target mailstore={1}, messageid={2} **", message.Alias, message.TargetMailstoreName, message.SourceMessageId), true, true);
                    Logger.Log("Messages sent to server="+_messagesSentToServer);
                    message.Dispose();
                    // The count is read just after the increment, so a collection is forced about
                    // every 2000 sent messages.
                    if ((_messagesSentToServer % 2000) == 0)
                    {
                        ForceHeapCleanup();
                    }
                }
                
                //provide loop feedback to caller so they can do stuff like keep a heartbeat message alive or
                //update user feedback on screenso they know we're not stalled.  We can't block it because
                //that would remove us from the perpetual motion loop, so we'll just call it on every
                //queue write attempt.
            

                if (_progressDisplayUpdate != null)
                    _progressDisplayUpdate(_messagesFetchedFromServer, _messagesSentToServer, _messageQueue.Count, _messagesSkipped);
            }
        }

        /// <summary>
        /// Collects, then waits for finalizers, so objects the disposed messages left behind are
        /// reclaimed before sending goes on.
        /// </summary>
        private void ForceHeapCleanup()
        {
            Logger.Log("** forcing heap cleanup **");
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.Threading.Thread.Sleep(2);
        }

        /// <summary>
        /// Every worker loop passes through here, so the sleep doubles as the throttle set by the
        /// processing priority. Cancellation comes only from the global flag.
        /// </summary>
        private bool CancelationRequested()
        {
            System.Threading.Thread.Sleep(_processingPriority);
            if (GlobalItems.UserCancelationRequested)
                return true;

            return false;
        }

        public static bool CanConnectViaImap(bool pIncludeSecureMessages, UnityConnectionServerOdbcSdk pConnectionServer)
        {
            Logger.Log("[debug] Entering CanConnectViaImap in ConnectionIMAPMessageFunctions.cs");

            // Uses a throwaway client, disposed by the using block, only to prove that login
            // works.
            using (var testImap = new Imap())
            {
                string errorReason;
                if (!AttachViaImap(pConnectionServer.DatabaseServerName, pConnectionServer.DatabaseLoginName, pConnectionServer.DatabaseLoginPassword, testImap, out errorReason))
                {
                    Logger.Log("(error) Failed establishing IMAP connection for message backup.  Client error=" + errorReason);
                    return false;
                }

                Logger.Log("        IMAP connection established to target.");
            }

            return true;
        }

        /// <summary>
        /// Returns true when the target mailbox already holds a message with this id. An invalid
        /// mailstore name returns false, so the message is treated as new.
        /// </summary>
        private bool IsMessageIdPresentInMailstore(string pMessageId, string pMailstoreName, string pMailboxObjectId)
        {
            Logger.LogMethodEntry("IsMessageIdIsPresentInMailstore", "VoiceMessages");

            //the mailstore name is part of the table reference and cannot be passed as a parameter
            if (string.IsNullOrEmpty(pMailstoreName) || !Regex.IsMatch(pMailstoreName, "^[A-Za-z0-9_]+$"))
            {
                Logger.Log("(error) invalid mailstore name passed to IsMessageIdPresentInMailstore:" + pMailstoreName);
                return false;
            }

            // The mailstore name prefixes vw_Message as its database qualifier; the message and
            // mailbox ids go in as parameters.
            var query = "SELECT COUNT(*) FROM " + pMailstoreName + ":vw_Message WHERE MessageObjectId=? AND MailboxObjectId=?";
            return GlobalItems.TargetConnectionServer.GetCount(query, pMessageId, pMailboxObjectId) > 0;
        }


        /// <summary>
        /// Any open session is disconnected first, so both the initial connect and the reconnect
        /// from ProcessMailbox start fresh. The connection is plain, without SSL, on port 7993. The
        /// login password is GlobalItems.AesAdministratorPasswordPrefix followed by the given
        /// password. Each failure sets pErrorReason and returns false.
        /// </summary>
        public static bool AttachViaImap(string pServerName, string pLoginName, string pPassword, Imap pImap, out string pErrorReason)
        {
            Logger.Log("[debug] Entering AttachViaImap in ConnectionIMAPMessageFunctions.cs");

            pErrorReason = "";

            if (pImap == null)
            {
                pErrorReason = "Null pImap reference passed to AttachViaImap";
                return false;
            }

            if (pImap.IsConnected())
            {
                pImap.Disconnect();
            }

            //enable IMAP connectivity (non-secure port)
            if (!pImap.UnlockComponent("CHILKAT_UNLOCK_CODE"))
            {
                pErrorReason = "Failed registering the ChilKat software IMAP control in the ConnectionMessageBackupFunctions constructor ";
                return false;
            }

            pImap.Ssl = false;
            pImap.Port = 7993;

            if (!pImap.Connect(pServerName))
            {
                pErrorReason = "Failed to attach to Connection server on port 7993 for IMAP login in AttachViaImap. Client error=" + pImap.LastErrorText;
                return false;
            }

            if (!pImap.Login(pLoginName, GlobalItems.AesAdministratorPasswordPrefix + pPassword))
            {
                pErrorReason = "Failed to connect to Connection mailstore with super user IMAP access in AttachViaImap.  IMAP Client error=" + pImap.LastErrorText;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Searches only mailboxes still waiting in the queues, matching on source object id. It
        /// returns the first match, or null once readers have dequeued that mailbox. Enumerating a
        /// ConcurrentQueue works on a snapshot, so readers dequeuing at the same time do not break
        /// the loop.
        /// </summary>
        public MailboxDetails GetMailboxInQueueByObjectId(string pObjectId)
        {
            foreach (var ms in MailstoreList)
            {
                foreach (var user in ms.Mailboxes)
                {
                    if (user.UserSourceObjectId == pObjectId)
                        return user;
                }
            }

            return null;
        }
    }

}
