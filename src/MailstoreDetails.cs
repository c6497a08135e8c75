/*
 * Groups the mailboxes queued for one mailstore database with the IMAP connections opened for it.
 * Mailboxes is a ConcurrentQueue, so threads can add and take entries without extra locking.
 * ImapHandlers is a plain List that AddImapHandler grows by one connected handler per successful
 * call.
 */
using Chilkat;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Calranex.Unity.Connection.MessageShuttle
{

    public class MailstoreDetails
    {
        public string MailstoreObjectId { get; private set; }
        public string MailstoreDbName { get; private set; }
        public ConcurrentQueue<MailboxDetails> Mailboxes { get; private set; }

        /// <summary>
        /// stores IMAP handlers for new messageActions
        /// </summary>
        public List<Imap> ImapHandlers { get; private set; }

        public MailstoreDetails(string pMailstoreObjectId, string pMailstoreDbName)
        {
            MailstoreObjectId = pMailstoreObjectId;
            MailstoreDbName = pMailstoreDbName;
            Mailboxes = new ConcurrentQueue<MailboxDetails>();
            ImapHandlers = new List<Imap>();
        }
        /// <summary>
        /// ToString equivalent for the object.
        /// </summary>
        public override string ToString()
        {
            // Mailboxes.Count reports the mailboxes still queued at the moment of the call, not
            // the total ever added.
            return string.Format("Mailstore {0}, ID={1}, Mailboxes={2}", MailstoreDbName, MailstoreObjectId, Mailboxes.Count);
        }
        public void AddMailbox(MailboxDetails pMailbox)
        {
            Mailboxes.Enqueue(pMailbox);
        }

        public bool AddImapHandler()
        {
            Imap _imap = new Imap();
            string lastErrorText;
            // Logs in with the source server's database server name and database credentials. On
            // failure the new handler is dropped and false is returned.
            if (!ConnectionMessageFunctions.AttachViaImap(
                                GlobalItems.SourceConnectionServer.DatabaseServerName, 
                                GlobalItems.SourceConnectionServer.DatabaseLoginName,
                                GlobalItems.SourceConnectionServer.DatabaseLoginPassword,
                                _imap,
                                out lastErrorText))
            {
                Calranex.Utility.Logger.Log("(error) Failed establishing IMAP connection in the ConnectionMessageBackupFunctions constructor:" + lastErrorText, true, true);
                return false;
            }
            // Only a handler that connected successfully is added to the list.
            ImapHandlers.Add(_imap);
            return true;
        }
    }
}
