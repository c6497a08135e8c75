using System;
using System.Text.RegularExpressions;
using Calranex.Unity.Connection.MessageShuttle;
using Calranex.UnityConnection.OdbcSdk;
using Calranex.Utility;
using Chilkat;

namespace Calranex.Migrations
{
    public enum ReturnValue
    {
        Ok,
        Canceled
    }

    /// <summary>
    /// One SMTP session to the target server's SMTP service; each message goes to the target
    /// mailbox's SMTP address.
    /// </summary>
    public class SmtpMessageSessionManager
    {
        public const int DropFolderFullStatus = 452;
        private readonly MailMan _mailMan;

        /// <summary>The SMTP status of the last send; 452 means the target's drop folder is full.</summary>
        public int LastErrorId { get; private set; }

        /// <param name="pSmtpPort">The target's SMTP port; 0 for the standard port 25.</param>
        public SmtpMessageSessionManager(UnityConnectionServerOdbcSdk pTargetServer, int pSmtpPort)
        {
            _mailMan = new MailMan { SmtpHost = pTargetServer.DatabaseServerName, SmtpPort = pSmtpPort == 0 ? 25 : pSmtpPort };
            if (!_mailMan.OpenSmtpConnection())
                throw new Exception("Could not open SMTP session to " + _mailMan.SmtpHost + ":" + _mailMan.SmtpPort + ": " + _mailMan.LastErrorText);
        }

        public bool SendMailViaSmtp(MessageDetails pMessage)
        {
            var from = Regex.Match(pMessage.EmailMessage.GetHeaderField("From") ?? "", @"[^<\s]+@[^>\s]+").Value;
            var sent = _mailMan.SendMime(from.Length > 0 ? from : pMessage.TargetSmtpAddress, pMessage.TargetSmtpAddress, pMessage.EmailMessage.GetMime());
            LastErrorId = _mailMan.LastSmtpStatus;
            GlobalItems.RemoteDropFolderFull = LastErrorId == DropFolderFullStatus;
            if (!sent)
                Logger.Log("(error) sending message " + pMessage + " via SMTP: " + _mailMan.LastErrorText);
            return sent;
        }
    }
}
