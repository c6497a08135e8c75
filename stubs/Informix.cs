// Stand-in for the IBM.Data.Informix client: the members GsuiteMap calls, handed on to
// System.Data.Odbc against the stand-in server's PostgreSQL database (see OdbcSdk.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using Calranex.UnityConnection.OdbcSdk;

namespace IBM.Data.Informix
{
    public enum IfxType { NVarChar }

    /// <summary>Takes the Informix connection string: Host and Service are the address and port, Database the database.</summary>
    public class IfxConnection
    {
        internal readonly OdbcConnection Odbc;

        public IfxConnection(string pConnectionString)
        {
            var settings = pConnectionString.Split(';').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim().ToLowerInvariant(), p => p[1].Trim());
            Func<string, string> get = key => settings.ContainsKey(key) ? settings[key] : "";
            Odbc = new OdbcConnection(UnityConnectionServerOdbcSdk.OdbcConnectionString(get("host"), get("service"), get("database").ToLowerInvariant(), get("user id"), get("password")));
        }

        public ConnectionState State { get { return Odbc.State; } }
        public void Open() { Odbc.Open(); }
        public void Close() { Odbc.Close(); }
        public IfxTransaction BeginTransaction() { return new IfxTransaction(Odbc.BeginTransaction()); }
    }

    public class IfxTransaction
    {
        internal readonly OdbcTransaction Odbc;
        internal IfxTransaction(OdbcTransaction pTransaction) { Odbc = pTransaction; }
        public void Commit() { Odbc.Commit(); }
        public void Rollback() { Odbc.Rollback(); }
    }

    public class IfxParameter
    {
        /// <summary>
        /// IfxType is stored but never read, because ToOdbc adds each value with AddWithValue, so
        /// the ODBC type follows the value's .NET type rather than the IfxType set here.
        /// </summary>
        public IfxType IfxType { get; set; }
        public object Value { get; set; }
    }

    public class IfxParameterCollection : List<IfxParameter>
    {
        public IfxParameter Add(string pName, object pValue)
        {
            var parameter = new IfxParameter { Value = pValue };
            Add(parameter);
            return parameter;
        }
    }

    public class IfxCommand
    {
        public IfxCommand(string pCommandText, IfxConnection pConnection)
        {
            CommandText = pCommandText;
            Connection = pConnection;
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public IfxConnection Connection { get; set; }
        public IfxTransaction Transaction { get; set; }
        /// <summary>
        /// CommandType and CommandTimeout are stored but never passed to the ODBC command, so
        /// unlike the Informix provider a set timeout has no effect and a StoredProcedure type
        /// still runs as plain text.
        /// </summary>
        public int CommandTimeout { get; set; }
        public IfxParameterCollection Parameters { get; } = new IfxParameterCollection();

        private OdbcCommand ToOdbc()
        {
            var command = new OdbcCommand(UnityConnectionServerOdbcSdk.ToPostgreSql(CommandText), Connection.Odbc, Transaction == null ? null : Transaction.Odbc);
            foreach (var parameter in Parameters) command.Parameters.AddWithValue("", parameter.Value ?? DBNull.Value);
            return command;
        }

        public IfxDataReader ExecuteReader()
        {
            var command = ToOdbc();
            return new IfxDataReader(command, command.ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            using (var command = ToOdbc()) return command.ExecuteNonQuery();
        }
    }

    public class IfxDataReader
    {
        private readonly OdbcCommand _command;
        private readonly OdbcDataReader _reader;
        internal IfxDataReader(OdbcCommand pCommand, OdbcDataReader pReader) { _command = pCommand; _reader = pReader; }
        public bool HasRows { get { return _reader.HasRows; } }
        public bool Read() { return _reader.Read(); }
        public object this[string pName] { get { return _reader[pName]; } }
        /// <summary>Closes the reader and the command it came from.</summary>
        public void Close()
        {
            _reader.Close();
            _command.Dispose();
        }
    }
}
