/*
 * Carries one user's identity and mailbox locations on both the source and target servers, plus a
 * flag saying whether the mailbox is left out of the copy. The constructor fixes every value
 * except the flag. The flag starts false, so a new mailbox is included, and only
 * IncludeMailboxInCopy changes it.
 */
namespace Calranex.Unity.Connection.MessageShuttle
{
    public class MailboxDetails
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pAlias">Alias of the user</param>
        /// <param name="pDisplayName">Display name</param>
        public MailboxDetails(string pAlias, 
                            string pDisplayName , 
                            string pSourceObjectId,
                            string pSourceMailboxId ,
                            string pSourceMailstoreName,
                            string pTargetObjectId,
                            string pTargetSmtpAddress,
                            string pTargetMailstoreName, 
                            string pTargetMailstoreObjectId,
                            string pTargetMailboxId)
        {
            // No argument is checked; null or empty strings are stored as given.
            UserAlias = pAlias;
            UserDisplayName = pDisplayName;
            UserSourceObjectId = pSourceObjectId;
            UserTargetObjectId = pTargetObjectId;
            UserTargetSmtpAddress = pTargetSmtpAddress;
            UserTargetMailstoreName = pTargetMailstoreName;
            UserTargetMailstoreObjectId = pTargetMailstoreObjectId;
            UserTargetMailboxId = pTargetMailboxId;
            UserSourceMailboxId = pSourceMailboxId;
            UserSourceMailstoreName = pSourceMailstoreName;
            // Every new instance starts as included in the copy.
            SkipMailboxMove = false;

        }

        public string UserAlias { get; private set; }
        public string UserDisplayName { get; private set; }
        public string UserSourceObjectId { get; private set; }
        public string UserSourceMailboxId { get; private set; }
        public string UserSourceMailstoreName { get; private set; }
        public string UserTargetObjectId { get; private set; }
        public string UserTargetSmtpAddress { get; private set; }
        public string UserTargetMailstoreName { get; private set; }
        public string UserTargetMailstoreObjectId { get; private set; }
        public string UserTargetMailboxId { get; private set; }
        public bool SkipMailboxMove { get; private set; }
        public override string ToString()
        {
            // Shows only the alias, display name and the two object ids; the mailbox and mailstore
            // fields are left out of the text.
            return string.Format("Mailbox details:Alias ={0}, DisplayName=[{1}], SourceObjectId={2}, TargetObjectId={3}", UserAlias, UserDisplayName, UserSourceObjectId, UserTargetObjectId);
        }
        public void IncludeMailboxInCopy(bool pIncludeMailboxInBackup)
        {
            // Stores the negation: passing true clears SkipMailboxMove and passing false sets it.
            SkipMailboxMove = !pIncludeMailboxInBackup;
        }
    }
}
