// Stand-in for the Calranex.UnityConnection.OdbcSdk library: the database access to a Connection
// server, over System.Data.Odbc and the PostgreSQL ODBC driver (the stand-in servers of servers.sh).
// The only SQL rewriting is the Informix form `mailstore:table`, which becomes `mailstore.table`.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Calranex.UnityConnection.OdbcSdk
{
    public enum DbParamType { VarChar, Int, Bool }

    public class DbFetchResult
    {
        public bool Successful { get; set; }
        public string ErrorDetails { get; set; }

        public override string ToString()
        {
            return Successful ? "Successful" : "Failed: " + ErrorDetails;
        }
    }

    public class DebugEventArgs : EventArgs
    {
        public string Line { get; set; }
    }

    public class UnityConnectionServerOdbcSdk
    {
        private const int DatabasePort = 20532;
        private readonly List<Tuple<string, DbParamType, object>> _procParams = new List<Tuple<string, DbParamType, object>>();
        private string _procName;

        public string DatabaseServerName { get; private set; }
        public string DatabaseServerIpAddress { get; private set; }
        public string DatabaseLoginName { get; private set; }
        public string DatabaseLoginPassword { get; private set; }
        public string UnityVersionString { get; private set; }
        public bool DebugMode { get; set; }
        public event EventHandler<DebugEventArgs> DebugEvents;

        /// <summary>
        /// The first server signed in to through the login dialog (the program's source); the object
        /// picker searches it, since its callers name no server.
        /// </summary>
        public static UnityConnectionServerOdbcSdk PrimaryServer { get; internal set; }

        /// <summary>Resolves the server's address, signs in to its directory database and reads its version.</summary>
        public bool Login(string pServerName, string pLoginName, string pPassword, out string pError)
        {
            pError = "";
            try
            {
                DatabaseServerIpAddress = Dns.GetHostAddresses(pServerName).First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToString();
            }
            catch (Exception e)
            {
                pError = "Could not resolve server name " + pServerName + ": " + e.Message;
                return false;
            }
            DatabaseServerName = pServerName;
            DatabaseLoginName = pLoginName;
            DatabaseLoginPassword = pPassword;
            DataTable table;
            var result = FillDataTableBlocking("SELECT version FROM vw_version", out table);
            if (!result.Successful || table.Rows.Count != 1)
            {
                pError = "Could not sign in to " + pServerName + ": " + result.ErrorDetails;
                return false;
            }
            UnityVersionString = table.Rows[0][0].ToString();
            return true;
        }

        /// <summary>Rewrites the Informix form mailstore:table to PostgreSQL's mailstore.table.</summary>
        internal static string ToPostgreSql(string pSql)
        {
            return Regex.Replace(pSql, @"\b([A-Za-z_]\w*):(?=[A-Za-z_])", "$1.");
        }

        internal static string OdbcConnectionString(string pAddress, string pPort, string pDatabase, string pLogin, string pPassword)
        {
            return "Driver={PostgreSQL Unicode};Server=" + pAddress + ";Port=" + pPort + ";Database=" + pDatabase + ";Uid=" + pLogin + ";Pwd=" + pPassword + ";";
        }

        private OdbcConnection Open()
        {
            var connection = new OdbcConnection(OdbcConnectionString(DatabaseServerIpAddress, DatabasePort.ToString(), "unitydirdb", DatabaseLoginName, DatabaseLoginPassword));
            connection.Open();
            return connection;
        }

        /// <summary>Runs the work on a command of the statement, on a connection of its own; both are closed after.</summary>
        private DbFetchResult Run(string pSql, IEnumerable<object> pParams, Action<OdbcCommand> pWork)
        {
            var sql = ToPostgreSql(pSql);
            if (DebugMode && DebugEvents != null) DebugEvents(this, new DebugEventArgs { Line = sql });
            try
            {
                using (var connection = Open())
                using (var command = new OdbcCommand(sql, connection))
                {
                    foreach (var param in pParams ?? Enumerable.Empty<object>())
                        command.Parameters.AddWithValue("", param ?? DBNull.Value);
                    pWork(command);
                }
                return new DbFetchResult { Successful = true };
            }
            catch (Exception e)
            {
                if (DebugMode && DebugEvents != null) DebugEvents(this, new DebugEventArgs { Line = "(error) " + e.Message });
                return new DbFetchResult { Successful = false, ErrorDetails = e.Message };
            }
        }

        /// <summary>Fills pTable with the query's rows; pLogErrors is accepted for the callers, failures are always returned.</summary>
        public DbFetchResult FillDataTableBlocking(string pSql, out DataTable pTable, bool pLogErrors = false, params object[] pParams)
        {
            var table = new DataTable();
            var result = Run(pSql, pParams, c => { using (var adapter = new OdbcDataAdapter(c)) adapter.Fill(table); });
            pTable = table;
            return result;
        }

        /// <summary>The single number the query returns, or -1 when it fails.</summary>
        public int GetCount(string pSql, params object[] pParams)
        {
            var count = -1;
            Run(pSql, pParams, c => count = Convert.ToInt32(c.ExecuteScalar()));
            return count;
        }

        /// <summary>Rows changed, or -1 when the statement fails.</summary>
        public int ExecuteNonQuery(string pSql, object[] pParams = null)
        {
            var rows = -1;
            Run(pSql, pParams, c => rows = c.ExecuteNonQuery());
            return rows;
        }

        public List<string> GetMailstoresList()
        {
            DataTable table;
            FillDataTableBlocking("SELECT maildatabase FROM vw_mailboxstoremap ORDER BY maildatabase", out table);
            return table.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }

        /// <summary>Refreshes the planner statistics of every table in the mailstore.</summary>
        public bool UpdateStatisticsForMailstore(string pMailstoreName)
        {
            DataTable tables;
            if (!FillDataTableBlocking("SELECT table_name FROM information_schema.tables WHERE table_schema = lower(?) AND table_type = 'BASE TABLE'",
                    out tables, false, pMailstoreName).Successful) return false;
            return tables.Rows.Cast<DataRow>().All(r => ExecuteNonQuery("ANALYZE \"" + pMailstoreName.ToLowerInvariant() + "\".\"" + r[0] + "\"") >= 0);
        }

        public void StartNewCommand(string pProcName, bool pIsStoredProc)
        {
            _procName = pProcName;
            _procParams.Clear();
        }

        public void AddCommandParam(string pName, DbParamType pType, object pValue)
        {
            _procParams.Add(Tuple.Create(pName, pType, pValue));
        }

        /// <summary>Calls the procedure started by StartNewCommand with its parameters by name.</summary>
        public DbFetchResult ExecuteProc()
        {
            var casts = new Dictionary<DbParamType, string> { { DbParamType.VarChar, "varchar" }, { DbParamType.Int, "int" }, { DbParamType.Bool, "boolean" } };
            var sql = "CALL " + _procName + "(" + string.Join(", ", _procParams.Select(p => p.Item1 + " => ?::" + casts[p.Item2])) + ")";
            var values = _procParams.Select(p => p.Item2 == DbParamType.Bool ? (object)(Convert.ToBoolean(p.Item3) ? "true" : "false") : p.Item3).ToArray();
            return Run(sql, values, c => c.ExecuteNonQuery());
        }

        /// <summary>Compares the server's dotted version (for example 14.0.1.10000-12) with the one given.</summary>
        public bool IsConnectionVersionAtLeast(int pMajor, int pMinor, int pRevision, int pBuild, int pPatch)
        {
            var have = Regex.Split(UnityVersionString ?? "", @"[.\-]").Select(s => { int n; return int.TryParse(s, out n) ? n : 0; }).ToList();
            var want = new[] { pMajor, pMinor, pRevision, pBuild, pPatch };
            for (var i = 0; i < want.Length; i++)
            {
                var part = i < have.Count ? have[i] : 0;
                if (part != want[i]) return part > want[i];
            }
            return true;
        }

        /// <summary>
        /// Counts the users whose alias (case ignored) or extension is the one given; false only when
        /// nothing was given or the query fails.
        /// </summary>
        public bool FindUserByAliasOrExtension(string pAlias, string pExtension, bool pIgnoreCase, out int pMatchCount, out string pObjectId, out string pError)
        {
            pMatchCount = 0; pObjectId = ""; pError = "";
            var conditions = new List<string>();
            var values = new List<object>();
            if (!string.IsNullOrEmpty(pAlias)) { conditions.Add(pIgnoreCase ? "fn_tolower(alias) = fn_tolower(?)" : "alias = ?"); values.Add(pAlias); }
            if (!string.IsNullOrEmpty(pExtension)) { conditions.Add("dtmfaccessid = ?"); values.Add(pExtension); }
            if (conditions.Count == 0) { pError = "No alias or extension given"; return false; }
            DataTable table;
            var result = FillDataTableBlocking("SELECT objectid FROM vw_subscriber WHERE " + string.Join(" OR ", conditions), out table, false, values.ToArray());
            if (!result.Successful) { pError = "Failed finding user by alias or extension: " + result.ErrorDetails; return false; }
            pMatchCount = table.Rows.Count;
            if (pMatchCount == 1) pObjectId = table.Rows[0][0].ToString();
            return true;
        }

        /// <summary>True for an extension of digits only, at least pMinimumLength long.</summary>
        public static bool IsValidExtension(string pExtension, int pMinimumLength)
        {
            return !string.IsNullOrEmpty(pExtension) && pExtension.Length >= pMinimumLength && pExtension.All(char.IsDigit);
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}], version {2}, login {3}", DatabaseServerName, DatabaseServerIpAddress, UnityVersionString, DatabaseLoginName);
        }
    }
}
