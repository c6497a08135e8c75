// Stand-in for a Connection server's IMAP service (port 7993) and SMTP service (port 25), run under
// mono by ../servers.sh for one server address. IMAP serves `#Users/<alias>/inbox` from the
// mailstore's vw_message rows; SMTP stores each message for a subscriber's SMTP address as a
// vw_message row of that subscriber's mailbox.
// Usage: mono ConnectionService.exe <address> <login> <password>
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ConnectionService
{
    /// <summary>
    /// Each port gets a background accept thread and each connection a background session thread,
    /// and every query opens its own ODBC connection. The IMAP side answers LOGOUT, CAPABILITY,
    /// NOOP, LOGIN, SELECT, EXAMINE, SEARCH and FETCH, and nothing else.
    /// </summary>
    internal static class Program
    {
        internal const string MessageIdHeader = "x-CalranexUnity-DbMessageId";
        // The IMAP super user signs in with the database login and this prefix before its password.
        internal const string AdministratorPasswordPrefix = "AES:";
        internal static string Address, Login, Password;

        private static void Main(string[] args)
        {
            Address = args[0]; Login = args[1]; Password = args[2];
            var ip = IPAddress.Parse(Address);
            Listen(new TcpListener(ip, 7993), stream => new ImapSession(stream).Run());
            Listen(new TcpListener(ip, 25), stream => new SmtpSession(stream).Run());
            Console.WriteLine("IMAP and SMTP stand-in listening on " + Address);
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Listen(TcpListener pListener, Action<Stream> pSession)
        {
            pListener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var client = pListener.AcceptTcpClient();
                    new Thread(() =>
                    {
                        using (client)
                        {
                            try { pSession(client.GetStream()); }
                            catch (Exception e) { Console.WriteLine("session ended: " + e.Message); }
                        }
                    }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        internal static DataTable Query(string pSql, params object[] pValues)
        {
            using (var connection = Open())
            using (var command = Command(connection, pSql, pValues))
            using (var adapter = new OdbcDataAdapter(command))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        internal static void Execute(string pSql, params object[] pValues)
        {
            using (var connection = Open())
            using (var command = Command(connection, pSql, pValues))
                command.ExecuteNonQuery();
        }

        private static OdbcConnection Open()
        {
            var connection = new OdbcConnection("Driver={PostgreSQL Unicode};Server=" + Address +
                ";Port=20532;Database=unitydirdb;Uid=" + Login + ";Pwd=" + Password + ";");
            connection.Open();
            return connection;
        }

        private static OdbcCommand Command(OdbcConnection pConnection, string pSql, object[] pValues)
        {
            var command = new OdbcCommand(pSql, pConnection);
            foreach (var value in pValues) command.Parameters.AddWithValue("", value);
            return command;
        }

        /// <summary>The mailbox and mailstore schema of the subscriber found by the condition.</summary>
        internal static DataRow FindMailbox(string pCondition, string pValue)
        {
            var rows = Query("SELECT m.mailboxid, m.inboxfolderobjectid, lower(s.maildatabase) AS mailstore FROM vw_subscriber u " +
                "JOIN vw_mailbox m ON m.userobjectid = u.objectid JOIN vw_mailboxstoremap s ON s.objectid = m.mailboxstoreobjectid WHERE " +
                pCondition, pValue).Rows;
            return rows.Count == 1 ? rows[0] : null;
        }

        internal static string ReadLine(Stream pStream)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = pStream.ReadByte()) >= 0 && b != '\n') bytes.Add((byte)b);
            if (b < 0 && bytes.Count == 0) return null;
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }

        internal static void Write(Stream pStream, string pText)
        {
            var bytes = Encoding.UTF8.GetBytes(pText);
            pStream.Write(bytes, 0, bytes.Length);
            pStream.Flush();
        }
    }

    internal class ImapSession
    {
        private readonly Stream _stream;
        private bool _loggedIn;
        private DataRowCollection _messages;

        public ImapSession(Stream pStream) { _stream = pStream; }

        public void Run()
        {
            Reply("* OK stand-in IMAP service ready");
            string line;
            while ((line = Program.ReadLine(_stream)) != null)
            {
                var words = Arguments(line);
                if (words.Count < 2) { Reply("* BAD empty command"); continue; }
                var tag = words[0];
                var command = words[1].ToUpperInvariant();
                var byUid = command == "UID" && words.Count > 2;
                if (byUid) { words.RemoveAt(1); command = words[1].ToUpperInvariant(); }
                if (command == "LOGOUT") { Reply("* BYE logging out\r\n" + tag + " OK LOGOUT completed"); return; }
                if (command == "CAPABILITY") Reply("* CAPABILITY IMAP4rev1\r\n" + tag + " OK CAPABILITY completed");
                else if (command == "NOOP") Reply(tag + " OK NOOP completed");
                else if (command == "LOGIN" && words.Count == 4)
                {
                    _loggedIn = words[2] == Program.Login && words[3] == Program.AdministratorPasswordPrefix + Program.Password;
                    Reply(tag + (_loggedIn ? " OK LOGIN completed" : " NO LOGIN failed"));
                }
                else if (!_loggedIn) Reply(tag + " NO not logged in");
                else if ((command == "SELECT" || command == "EXAMINE") && words.Count == 3) Select(tag, words[2]);
                else if (_messages == null) Reply(tag + " NO no mailbox selected");
                else if (command == "SEARCH")
                    Reply("* SEARCH" + string.Concat(_messages.Cast<DataRow>().Select((row, i) => " " + (byUid ? row["imapuid"] : i + 1))) + "\r\n" + tag + " OK SEARCH completed");
                else if (command == "FETCH" && words.Count >= 3) Fetch(tag, words[2], byUid);
                else Reply(tag + " BAD unknown command");
            }
        }

        private void Select(string pTag, string pMailbox)
        {
            var match = Regex.Match(pMailbox, "^#Users/([^/]+)/inbox$", RegexOptions.IgnoreCase);
            var mailbox = match.Success ? Program.FindMailbox("lower(u.alias) = lower(?)", match.Groups[1].Value) : null;
            if (mailbox == null) { _messages = null; Reply(pTag + " NO no such mailbox"); return; }
            _messages = Program.Query("SELECT imapuid, messageobjectid, messagetext, deleted FROM \"" + mailbox["mailstore"] +
                "\".vw_message WHERE mailboxobjectid = ? ORDER BY imapuid", mailbox["mailboxid"].ToString()).Rows;
            // UIDVALIDITY is always 1, and EXAMINE answers READ-WRITE just as SELECT does, unlike
            // IMAP, where EXAMINE opens the mailbox read-only.
            Reply("* " + _messages.Count + " EXISTS\r\n* OK [UIDVALIDITY 1] UIDs valid\r\n" + pTag + " OK [READ-WRITE] SELECT completed");
        }

        private void Fetch(string pTag, string pSet, bool pByUid)
        {
            // Only comma-separated numbers are read, unlike IMAP, which also takes ranges such as
            // 1:*. The requested data items are ignored, and each message found gets UID, FLAGS
            // and BODY[].
            foreach (var id in pSet.Split(',').Select(int.Parse))
            {
                var index = pByUid ? _messages.Cast<DataRow>().ToList().FindIndex(r => Convert.ToInt32(r["imapuid"]) == id) : id - 1;
                if (index < 0 || index >= _messages.Count) continue;
                var row = _messages[index];
                var text = Program.MessageIdHeader + ": " + row["messageobjectid"] + "\r\n" + row["messagetext"];
                // Every message is reported as \Seen, because the flag is not read from the row,
                // unlike a real store, where unread messages lack it.
                var flags = Convert.ToInt32(row["deleted"]) != 0 ? "\\Seen \\Deleted" : "\\Seen";
                Reply("* " + (index + 1) + " FETCH (UID " + row["imapuid"] + " FLAGS (" + flags + ") BODY[] {" +
                      Encoding.UTF8.GetByteCount(text) + "}\r\n" + text + ")");
            }
            Reply(pTag + " OK FETCH completed");
        }

        private void Reply(string pText) { Program.Write(_stream, pText + "\r\n"); }

        /// <summary>Splits a command line into words, taking "quoted strings" and (lists) whole.</summary>
        private static List<string> Arguments(string pLine)
        {
            return Regex.Matches(pLine, "\"((?:[^\"\\\\]|\\\\.)*)\"|\\([^)]*\\)|\\S+").Cast<Match>()
                .Select(m => m.Groups[1].Success ? Regex.Unescape(m.Groups[1].Value) : m.Value).ToList();
        }
    }

    internal class SmtpSession
    {
        private readonly Stream _stream;

        public SmtpSession(Stream pStream) { _stream = pStream; }

        public void Run()
        {
            var recipients = new List<DataRow>();
            Reply("220 stand-in SMTP service ready");
            string line;
            while ((line = Program.ReadLine(_stream)) != null)
            {
                var verb = line.Split(' ')[0].ToUpperInvariant();
                switch (verb)
                {
                    case "HELO": case "EHLO": Reply("250 " + Program.Address); break;
                    case "MAIL": recipients.Clear(); Reply("250 OK"); break;
                    case "RSET": recipients.Clear(); Reply("250 OK"); break;
                    case "NOOP": Reply("250 OK"); break;
                    case "QUIT": Reply("221 bye"); return;
                    case "RCPT":
                        var address = Regex.Match(line, "<([^>]*)>").Groups[1].Value;
                        var mailbox = Program.FindMailbox("lower(u.smtpaddress) = lower(?)", address);
                        if (mailbox == null) { Reply("550 no such user " + address); break; }
                        recipients.Add(mailbox);
                        Reply("250 OK");
                        break;
                    case "DATA":
                        if (recipients.Count == 0) { Reply("503 no recipients"); break; }
                        Reply("354 end with <CRLF>.<CRLF>");
                        var text = new StringBuilder();
                        while ((line = Program.ReadLine(_stream)) != null && line != ".")
                            text.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                        foreach (var recipient in recipients) Store(recipient, text.ToString());
                        recipients.Clear();
                        Reply("250 message stored");
                        break;
                    default: Reply("500 unknown command"); break;
                }
            }
        }

        /// <summary>Keeps the message id header's value as the row's messageobjectid and the rest as its text.</summary>
        private static void Store(DataRow pMailbox, string pText)
        {
            var header = new Regex("^" + Program.MessageIdHeader + ":[ \t]*(.*)\r\n", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            var match = header.Match(pText);
            var messageId = match.Success ? match.Groups[1].Value.Trim() : Guid.NewGuid().ToString();
            Program.Execute("INSERT INTO \"" + pMailbox["mailstore"] + "\".vw_message (messageobjectid, mailboxobjectid, folderobjectid, messagetext) VALUES (?, ?, ?, ?)",
                messageId, pMailbox["mailboxid"].ToString(), pMailbox["inboxfolderobjectid"].ToString(), header.Replace(pText, "", 1));
        }

        private void Reply(string pText) { Program.Write(_stream, pText + "\r\n"); }
    }
}
