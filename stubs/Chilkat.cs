// Stand-in for the Chilkat mail library: a small IMAP client (Imap, MessageSet), a MIME message
// (Email) and an SMTP client (MailMan), each over plain TCP. Imap.UnlockComponent is the library's
// licence check: it refuses unless a test's own code has set Imap.UnlockedByTest.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace Chilkat
{
    /// <summary>A line-based TCP connection shared by the IMAP and SMTP clients.</summary>
    internal class TextConnection : IDisposable
    {
        private readonly TcpClient _client;
        private readonly Stream _stream;

        public TextConnection(string pHost, int pPort)
        {
            _client = new TcpClient(pHost, pPort) { ReceiveTimeout = 60000 };
            _stream = _client.GetStream();
        }

        public bool Connected { get { return _client.Connected; } }

        public void WriteLine(string pLine)
        {
            var bytes = Encoding.UTF8.GetBytes(pLine + "\r\n");
            _stream.Write(bytes, 0, bytes.Length);
        }

        public string ReadLine()
        {
            var bytes = new List<byte>();
            int b;
            while ((b = _stream.ReadByte()) >= 0 && b != '\n') bytes.Add((byte)b);
            if (b < 0) throw new IOException("Connection closed by server");
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }

        public string ReadBytes(int pCount)
        {
            var buffer = new byte[pCount];
            for (var read = 0; read < pCount;)
            {
                var n = _stream.Read(buffer, read, pCount - read);
                if (n <= 0) throw new IOException("Connection closed by server");
                read += n;
            }
            return Encoding.UTF8.GetString(buffer);
        }

        public void Dispose() { _client.Close(); }
    }

    public class Imap : IDisposable
    {
        /// <summary>Set only by a test's own code, to run behind the licence check.</summary>
        public static bool UnlockedByTest;

        private TextConnection _connection;
        private readonly StringBuilder _sessionLog = new StringBuilder();
        private int _tag;

        /// <summary>
        /// Ssl is only stored, and Connect always opens plain TCP, whereas the library's Imap
        /// connects over TLS when Ssl is set; VerboseLogging is likewise stored and never read
        /// here.
        /// </summary>
        public bool Ssl { get; set; }
        public int Port { get; set; } = 143;
        public string SeparatorChar { get; set; } = "/";
        public bool VerboseLogging { get; set; }
        public bool KeepSessionLog { get; set; }
        public bool PeekMode { get; set; }
        public string LastErrorText { get; private set; } = "";
        public string SessionLog { get { return _sessionLog.ToString(); } }

        public bool UnlockComponent(string pUnlockCode)
        {
            LastErrorText = UnlockedByTest ? "" : "The IMAP component is not licensed: unlock code refused.";
            return UnlockedByTest;
        }

        public bool Connect(string pHost)
        {
            try
            {
                _connection = new TextConnection(pHost, Port);
                var greeting = _connection.ReadLine();
                Log(greeting);
                return greeting.StartsWith("* OK");
            }
            catch (Exception e)
            {
                LastErrorText = e.Message;
                return false;
            }
        }

        public bool IsConnected() { return _connection != null && _connection.Connected; }

        public void Disconnect()
        {
            if (_connection == null) return;
            try { Command("LOGOUT"); } catch (Exception) { }
            _connection.Dispose();
            _connection = null;
        }

        public bool Login(string pLogin, string pPassword)
        {
            return Command("LOGIN " + Quote(pLogin) + " " + Quote(pPassword)) != null;
        }

        public bool SelectMailbox(string pMailbox)
        {
            return Command("SELECT " + Quote(pMailbox)) != null;
        }

        /// <summary>The ids (UIDs when pUids) of the messages that fit the criteria, or null on failure.</summary>
        public MessageSet Search(string pCriteria, bool pUids)
        {
            var lines = Command((pUids ? "UID SEARCH " : "SEARCH ") + pCriteria);
            if (lines == null) return null;
            var ids = lines.Where(l => l.StartsWith("* SEARCH")).SelectMany(l => l.Substring(8).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Select(int.Parse);
            return new MessageSet(ids, pUids);
        }

        /// <summary>The whole message, with the header ckx-imap-deleted: YES when it is flagged \Deleted; null on failure.</summary>
        public Email FetchSingle(int pId, bool pIsUid)
        {
            string mime = null, flags = "";
            var lines = Command((pIsUid ? "UID FETCH " : "FETCH ") + pId + (PeekMode ? " (FLAGS BODY.PEEK[])" : " (FLAGS BODY[])"), (line, literal) =>
            {
                var m = Regex.Match(line, @"FLAGS \(([^)]*)\)");
                if (m.Success) flags = m.Groups[1].Value;
                mime = literal;
            });
            if (lines == null || mime == null)
            {
                if (lines != null) LastErrorText = "No message returned for id " + pId;
                return null;
            }
            var email = new Email(mime);
            // Only ckx-imap-deleted is added in this stub, whereas the library's FetchSingle also
            // adds other ckx-imap- headers, such as ckx-imap-uid and ckx-imap-seen.
            email.AddHeaderField("ckx-imap-deleted", flags.Split(' ').Contains("\\Deleted", StringComparer.OrdinalIgnoreCase) ? "YES" : "NO");
            return email;
        }

        public void ClearSessionLog() { _sessionLog.Clear(); }

        public void Dispose() { Disconnect(); }

        private static string Quote(string pText) { return "\"" + pText.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

        private void Log(string pLine) { if (KeepSessionLog) _sessionLog.AppendLine(pLine); }

        /// <summary>Sends a tagged command; returns its untagged lines on OK, else null with LastErrorText set.</summary>
        private List<string> Command(string pCommand, Action<string, string> pOnLiteral = null)
        {
            if (_connection == null) { LastErrorText = "Not connected"; return null; }
            var tag = "a" + (++_tag);
            var lines = new List<string>();
            try
            {
                _connection.WriteLine(tag + " " + pCommand);
                Log(tag + " " + (pCommand.StartsWith("LOGIN") ? "LOGIN ****" : pCommand));
                while (true)
                {
                    var line = _connection.ReadLine();
                    Log(line);
                    var literal = Regex.Match(line, @"\{(\d+)\}$");
                    if (literal.Success)
                    {
                        var text = _connection.ReadBytes(int.Parse(literal.Groups[1].Value));
                        var rest = _connection.ReadLine();
                        if (pOnLiteral != null) pOnLiteral(line + rest, text);
                        continue;
                    }
                    if (!line.StartsWith(tag + " ")) { lines.Add(line); continue; }
                    if (line.StartsWith(tag + " OK")) return lines;
                    LastErrorText = line;
                    return null;
                }
            }
            catch (Exception e)
            {
                LastErrorText = e.Message;
                _connection.Dispose();
                _connection = null;
                return null;
            }
        }
    }

    public class MessageSet : IDisposable
    {
        private readonly List<int> _ids;

        public MessageSet(IEnumerable<int> pIds, bool pHasUids)
        {
            _ids = pIds.ToList();
            HasUids = pHasUids;
        }

        public bool HasUids { get; private set; }
        public int Count { get { return _ids.Count; } }
        public int GetId(int pIndex) { return _ids[pIndex]; }
        public void Dispose() { }
    }

    /// <summary>A MIME message: its header fields (unfolded) and body, kept as the text they came in.</summary>
    public class Email : IDisposable
    {
        private string _mime;

        public Email(string pMime)
        {
            _mime = pMime ?? "";
        }

        private string HeaderText
        {
            get
            {
                var end = _mime.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                return end < 0 ? _mime : _mime.Substring(0, end + 2);
            }
        }

        /// <summary>The first header field of that name (case ignored), or null.</summary>
        public string GetHeaderField(string pName)
        {
            var m = Regex.Match(Regex.Replace(HeaderText, "\r\n[ \t]+", " "), "^" + Regex.Escape(pName) + ":[ \t]*(.*?)\r?$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value : null;
        }

        internal void AddHeaderField(string pName, string pValue)
        {
            _mime = pName + ": " + pValue + "\r\n" + _mime;
        }

        /// <summary>
        /// The header text is returned as it stands, so RFC 2047 encoded words stay encoded,
        /// whereas the library's Subject property decodes them.
        /// </summary>
        public string Subject { get { return GetHeaderField("Subject") ?? ""; } }

        /// <summary>The Date header as local time, or DateTime.MinValue when it is missing or unreadable.</summary>
        public DateTime EmailDate
        {
            get
            {
                var text = Regex.Replace(GetHeaderField("Date") ?? "", @"\s*\([^)]*\)\s*$", "");
                DateTimeOffset date;
                var formats = new[] { "ddd, d MMM yyyy HH:mm:ss zzz", "d MMM yyyy HH:mm:ss zzz", "ddd, d MMM yyyy HH:mm zzz" };
                text = Regex.Replace(text, @"([+-]\d\d)(\d\d)$", "$1:$2");
                return DateTimeOffset.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)
                    ? date.LocalDateTime : DateTime.MinValue;
            }
        }

        public string GetMime() { return _mime; }

        public void Dispose() { }
    }

    /// <summary>An SMTP client that keeps its session open between messages.</summary>
    public class MailMan
    {
        private TextConnection _connection;

        public string SmtpHost { get; set; }
        public int SmtpPort { get; set; } = 25;
        public int LastSmtpStatus { get; private set; }
        public string LastErrorText { get; private set; } = "";

        public bool OpenSmtpConnection()
        {
            try
            {
                _connection = new TextConnection(SmtpHost, SmtpPort);
                // This stub greets with HELO and never authenticates or starts TLS, whereas the
                // library's MailMan greets with EHLO and can log in and encrypt when its
                // properties ask for it.
                return Expect(null, 220) && Expect("HELO " + Environment.MachineName, 250);
            }
            catch (Exception e)
            {
                LastErrorText = e.Message;
                _connection = null;
                return false;
            }
        }

        /// <summary>Sends the MIME text to the recipients (comma separated); false with LastSmtpStatus on refusal.</summary>
        public bool SendMime(string pFrom, string pRecipients, string pMime)
        {
            if (_connection == null && !OpenSmtpConnection()) return false;
            try
            {
                if (!Expect("MAIL FROM:<" + pFrom + ">", 250)) return Reset();
                foreach (var recipient in pRecipients.Split(',').Select(r => r.Trim()).Where(r => r.Length > 0))
                    if (!Expect("RCPT TO:<" + recipient + ">", 250)) return Reset();
                if (!Expect("DATA", 354)) return Reset();
                var body = string.Join("\r\n", pMime.Replace("\r\n", "\n").TrimEnd('\n').Split('\n').Select(l => l.StartsWith(".") ? "." + l : l));
                return Expect(body + "\r\n.", 250) || Reset();
            }
            catch (Exception e)
            {
                LastErrorText = e.Message;
                CloseSmtpConnection();
                return false;
            }
        }

        private void CloseSmtpConnection()
        {
            if (_connection == null) return;
            try { _connection.WriteLine("QUIT"); } catch (Exception) { }
            _connection.Dispose();
            _connection = null;
        }


        private bool Reset()
        {
            var status = LastSmtpStatus;
            var error = LastErrorText;
            Expect("RSET", 250);
            LastSmtpStatus = status;
            LastErrorText = error;
            return false;
        }

        /// <summary>Sends a line (none when null) and reads the reply, multi-line replies included.</summary>
        private bool Expect(string pLine, int pStatus)
        {
            if (pLine != null) _connection.WriteLine(pLine);
            string line;
            do { line = _connection.ReadLine(); } while (line.Length > 3 && line[3] == '-');
            int status;
            int.TryParse(line.Substring(0, Math.Min(3, line.Length)), out status);
            LastSmtpStatus = status;
            if (status == pStatus) return true;
            LastErrorText = line;
            return false;
        }
    }
}
