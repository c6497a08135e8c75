/*
 * Copies Gsuite mapping rows from each source mailstore's tbl_gsuitemap into tbl_gsuitemap on the
 * target server, replacing the mailbox and folder object ids with the ones the target's vw_message
 * holds for the same message object id. restoreGsuiteMapping does the work over one Informix
 * connection and one transaction on the target. It reuses a single command for the id lookups, the
 * existence checks and the inserts. The _messageDbName field names the database to write into:
 * restoreGsuiteMapping sets it per source mailstore, and getIdsAndMailboxName switches it when the
 * message is found in another target mailstore.
 */
using Chilkat;
using Calranex.UnityConnection.OdbcSdk;
using Calranex.Utility;
using IBM.Data.Informix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Calranex.Unity.Connection.MessageShuttle
{
    class GsuiteMap
    {
        /// <summary>
        /// Names of the source server's mailstore databases, read once at construction;
        /// restoreGsuiteMapping walks them in this order.
        /// </summary>
        private List<string> SourceMailstoreList;
        /// <summary>
        /// Holds the rows fetched from the current source mailstore; each fetch replaces it.
        /// </summary>
        private DataTable oGsuiteMapMDBData;
        /// <summary>
        /// Target database that the lookup, existence check and insert address.
        /// getIdsAndMailboxName changes it when a message lives in another target mailstore, and
        /// later rows of the same source mailstore then start their lookup there.
        /// </summary>
        private string _messageDbName;

        public GsuiteMap()
        {
            SourceMailstoreList = GlobalItems.SourceConnectionServer.GetMailstoresList();
        }
        public void restoreGsuiteMapping()
        {
            string _receivingMailboxObjectId;
            string _messageFolderObjectId;
            // Opened before the try block, so a failure to connect propagates to the caller
            // instead of being logged and rolled back here.
            IfxConnection cxnDataAccess = getCnxDatabaseInstance();
            // This initial command text is never executed; every step below sets its own
            // CommandText and parameters before running.
            IfxCommand command = new IfxCommand("Create GsuiteMapping", cxnDataAccess);
            try
            {
                command.CommandType = CommandType.Text;
                // Every lookup, check and insert goes through the shared command on this
                // transaction, so all mailstores are committed together at the end.
                IfxTransaction _tran = cxnDataAccess.BeginTransaction();
                command.Connection = cxnDataAccess;
                command.Transaction = _tran;
                command.CommandTimeout = 4000;
                
                foreach (string _mailstoreNames in SourceMailstoreList)
                {
                    _messageDbName = _mailstoreNames;
                    // Runs on the source server and uses the Informix database:table form to name
                    // each mailstore's table.
                    string query = "select * from " + _mailstoreNames + ":tbl_gsuitemap";
                    DbFetchResult _dbresults = GlobalItems.SourceConnectionServer.FillDataTableBlocking(query,out oGsuiteMapMDBData);

                    if (!_dbresults.Successful)
                    {
                        Logger.Log("(Error) Fetching data from " +_mailstoreNames+ ":tbl_gsuitemap on GsuiteMap.cs:" + _dbresults, true, true, false, false, true);
                        // Stops the whole restore on the first failed fetch, before the commit;
                        // the finally block still clears the parameters and closes the connection.
                        return;
                    }
                    foreach (DataRow _gsuiteMapRows in oGsuiteMapMDBData.Rows)
                    {

                        // Yields mailbox id then folder id from the target, or an empty list when
                        // no target mailstore has this message, in which case the row is skipped.
                        List<string> _messageids = getIdsAndMailboxName(_gsuiteMapRows["messageobjectid"].ToString(),command);
                        if ( _messageids != null && _messageids.Count !=0)
                        {
                            _receivingMailboxObjectId = _messageids[0];
                            _messageFolderObjectId = _messageids[1];
                            // Set after the lookup because that call overwrites the shared
                            // command's text and parameters and may have changed _messageDbName.
                            command.CommandText = "SELECT * from " + _messageDbName + ":tbl_gsuitemap where messageobjectid = ?";
                            addParametertoCommand(command, _gsuiteMapRows["messageobjectid"]);
                            IfxDataReader _mapreader = command.ExecuteReader();
                            if (_mapreader.HasRows)
                            {
                                Logger.Log("   Gsuite mapping already present in Connection for messageobjectid :" + _gsuiteMapRows["messageobjectid"], true, true);
                                // Each reader is closed before the same command and connection run
                                // the next statement.
                                _mapreader.Close();
                            }
                            else
                            {
                                _mapreader.Close();
                                // Thirteen positional values in table column order. Only the
                                // mailbox and folder ids come from the target; the rest are copied
                                // from the source row, with the three timestamps reformatted.
                                command.CommandText = "insert into " + _messageDbName + ":tbl_gsuitemap values(?,?,?,?,?,?,?,?,?,?,?,?,?)";
                                addParametertoCommand(command, _gsuiteMapRows["messageobjectid"], _receivingMailboxObjectId, _gsuiteMapRows["gsuitemessageid"],
                                                    convertDateFormatToInformix(_gsuiteMapRows["gmailcreationtime"].ToString()),
                                                    convertDateFormatToInformix(_gsuiteMapRows["gmailupdatetime"].ToString()),
                                                    convertDateFormatToInformix(_gsuiteMapRows["updatetime"].ToString()),
                                                    _gsuiteMapRows["isdeleted"], _messageFolderObjectId, _gsuiteMapRows["synchdeleted"], _gsuiteMapRows["synchseen"],
                                                    _gsuiteMapRows["priority"], _gsuiteMapRows["pushed"], _gsuiteMapRows["subjecthash"]
                                                    );
                                // A zero row count is logged and the loop moves on; the row is not
                                // retried.
                                if (command.ExecuteNonQuery() <= 0)
                                {
                                    Logger.Log("(Error) Not able to restore gsuite mapping for messageobjectid : " + _gsuiteMapRows["messageobjectid"], true, true, false, false, false, true, true);
                                }
                            }
                               
                        }
                    }
                }

                command.Transaction.Commit();
            }
            catch (Exception e)
            {
                
                Logger.Log("(Error) Not able to restore gsuite mapping, rolling back  : " + e.Message, true, true);
                // Transaction is null only if BeginTransaction itself failed; otherwise every
                // insert made so far is undone.
                if (command.Transaction != null) command.Transaction.Rollback();
                
            }
            finally
            {
                command.Parameters.Clear();
                if (cxnDataAccess != null && cxnDataAccess.State == ConnectionState.Open)
                {
                    cxnDataAccess.Close();
                }
            }
           
        }
        /// <summary>
        /// Returns null if the input does not parse, for example an empty or null timestamp, or if
        /// formatting throws.
        /// </summary>
        private string convertDateFormatToInformix(string pmdbdate)
        {
            string _informixDate = null;
            try
            {
                DateTime pdate;
                // TryParse reads the text with the current culture's formats, so the accepted
                // input depends on the machine's settings.
                if (!DateTime.TryParse(pmdbdate, out pdate))
                    return null;
                // Written as "yyyy-MM-dd HH:mm:ss", for example "2019-03-05 14:07:00".
                _informixDate = pdate.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception e)
            {
                // Logs and falls through, returning null just as for unparsable input.
                Logger.Log("    (error) in convertDateFormatToInformix on GsuiteMap:" + e.Message,  true, true);
            }
            return _informixDate;
        }



        private IfxConnection getCnxDatabaseInstance()
        {

            // Connects to the UnityDirDb database on the target server; the mailstore databases
            // are reached through database:table names in the queries.
            IfxConnection cnx = new IfxConnection("Host= " + GlobalItems.TargetConnectionServer.DatabaseServerIpAddress +
                                                    ";Server=ciscounity;Service=20532; User ID=" +
                                                    GlobalItems.TargetConnectionServer.DatabaseLoginName +
                                                    "; password=" +
                                                    GlobalItems.TargetConnectionServer.DatabaseLoginPassword +
                                                    "; Database=UnityDirDb;DB_LOCALE=en_us.utf8;CLIENT_LOCALE=en_us.utf8;Protocol=onsoctcp");
            // Returned already open; the caller owns closing it.
            cnx.Open();
            return cnx;

        }


        public void addParametertoCommand(IfxCommand pCommand, params object[] pParams)
        {
            // Clearing first makes each call replace the whole parameter set. Values bind to the ?
            // markers by position, so they must be passed in statement order.
            pCommand.Parameters.Clear();

            try
            {
                foreach (object param in pParams)
                {
                    
                    IfxParameter p = new IfxParameter();
                    // Strings are bound as NVarChar, a null value as DBNull; any other value is
                    // bound by its ToString() text.
                    if (param == null)
                    {
                        // Null, such as convertDateFormatToInformix returns for an unparsable
                        // date, becomes a database NULL.
                        pCommand.Parameters.Add("", DBNull.Value);
                    }
                    else if (param.GetType() == typeof(string))
                    {
                        p.IfxType = IfxType.NVarChar;
                        p.Value = param;
                        pCommand.Parameters.Add(p);
                    }
                    else
                    {
                        // A DBNull taken from a DataRow is not null, so it reaches this branch and
                        // is bound as its ToString() text, an empty string.
                        pCommand.Parameters.Add("", param.ToString());
                    }
                }

            }
            catch (Exception e)
            {
                // An exception is not rethrown and leaves the parameters added so far on the
                // command.
                Logger.Log("(Error) in addParametertoCommand on GsuiteMap.cs : " + e.Message, true, true);
            }
        }

        private List<string> getIdsAndMailboxName(string messageobjectid,IfxCommand _command)
        {
            // Tries the current _messageDbName first.
            List<string> _messageids = executeGetIDQuery(messageobjectid, _command);
            if(_messageids!=null && _messageids.Count !=0)
            {
                return _messageids;
            }

            foreach (string _mailstore in GlobalItems.TargetConnectionServer.GetMailstoresList())
            {
                // Skips the database already searched above.
                if (_mailstore != _messageDbName) // to avoid walkingup and executing command in current messageDb
                {
                    _messageids = executeGetIDQuery(messageobjectid, _command, _mailstore);
                    if (_messageids != null && _messageids.Count != 0)
                    {
                        // Switching the field here sends the caller's existence check and insert
                        // to this mailstore.
                        _messageDbName = _mailstore;
                        return _messageids;
                    }
                    
                }
               
            }
            // Reached when no mailstore matched; the result is then an empty list.
            return _messageids;
        }

        /// <summary>
        /// With no database given it queries _messageDbName.
        /// </summary>
        private List<string> executeGetIDQuery(string pmessageobjectid, IfxCommand _pcommand,string pmessageDbName=null)
        {
            List<string> _messageids = new List<string>();
            if(pmessageDbName == null)
            {
                pmessageDbName = _messageDbName;
            }
            
            // Reuses the caller's command, overwriting its text and parameters, so the query also
            // runs inside the caller's transaction.
            _pcommand.CommandText = "select folderobjectid, mailboxobjectid from " + pmessageDbName + ":vw_message where messageobjectid=?";
            addParametertoCommand(_pcommand, pmessageobjectid);
            IfxDataReader _idreader = _pcommand.ExecuteReader();
            // Only the first matching row is read. The mailbox id goes first and the folder id
            // second, the order in which restoreGsuiteMapping indexes them.
            if (_idreader.Read())
            {
                _messageids.Add(_idreader["mailboxobjectid"].ToString());
                _messageids.Add(_idreader["folderobjectid"].ToString());
            }
            _idreader.Close();
            return _messageids;
        }

    }
}
