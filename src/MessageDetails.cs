using System;
using Chilkat;

namespace Calranex.Unity.Connection.MessageShuttle
{

    /// <summary>
    /// Wraps one email to import and its target user and mailstore; it owns the Email and disposes
    /// it.
    /// </summary>
    public class MessageDetails : IDisposable
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pEmail">Email object containing the message (not saved to disk yet)</param>
        /// <param name="pAlias">Unique alias of the user</param>
        /// <param name="pTargetSmtpAddress">Discoverable SMTP address</param>
        /// <param name="pTargetObjectId">Target objectId of the message</param>
        /// <param name="pTargetDisplayName">Display nave of the contact</param>
        /// <param name="pTargetMailstoreName">Mailstore name to which we are importing the message (not always the same as the source)</param>
        /// <param name="pTargetMailstoreId">Mailstore Id to which we are importing the message (not always the same as the source)</param>
        /// <param name="pSourceMessageId">Source message Id as part of back, used mostly for debugging purposes.</param>
        public MessageDetails(Email pEmail, string pAlias, string pTargetSmtpAddress, string pTargetObjectId, string pTargetDisplayName, string pTargetMailstoreName, string pTargetMailstoreId, string pTargetMailboxId, string pSourceMessageId)
        {
            // Alias, target SMTP address, object id and mailstore name are required; display name,
            // mailstore id, mailbox id and source message id may be null or empty.
            if(pEmail == null)
            {
                throw new ArgumentException("Invalid EML object passed to MessageDetails constructor");
            }
            if(string.IsNullOrEmpty(pAlias))
            {
                throw new ArgumentException("Empty alias sent to MessageDetails constructor");
            }
            if (string.IsNullOrEmpty(pTargetSmtpAddress))
            {
                throw new ArgumentException("Empty target SMTP address passed to Message Details constructor");
            }
            if(string.IsNullOrEmpty(pTargetObjectId))
            {
                throw new ArgumentException("Empty target objectId passed to MessageDetails constructor");
            }
            if (string.IsNullOrEmpty(pTargetMailstoreName))
            {
                throw new ArgumentException("Empty target mailstore name passed to MessageDetails constructor");
            }
            EmailMessage = pEmail;
            Alias = pAlias;
            TargetSmtpAddress = pTargetSmtpAddress;
            TargetObjectId = pTargetObjectId;
            TargetDisplayName = pTargetDisplayName;
            TargetMailboxId = pTargetMailboxId;
            TargetMailstoreName = pTargetMailstoreName;
            TargetMailstoreId = pTargetMailstoreId;
            SourceMessageId = pSourceMessageId;
        }
        public void Dispose()
        {
            // Disposing releases the wrapped Email, so callers must not use EmailMessage
            // afterwards.
            EmailMessage.Dispose();
        }
        public Email EmailMessage { get; private set; }
        public string Alias { get; private set; }
        public string TargetSmtpAddress { get; private set; }
        public string TargetObjectId { get; private set; }
        public string TargetDisplayName { get; private set; }
        public string TargetMailboxId { get; private set; }
        public string TargetMailstoreName { get; private set; }
        public string TargetMailstoreId { get; private set; }
        public string SourceMessageId { get; private set; }
        public override string ToString()
        {
            return string.Format("MessageDetails, target address={0}, target name={1}, message={2}", TargetSmtpAddress, TargetDisplayName, EmailMessage.Subject);
        }
    }
}
