using Calranex.UnityConnection.OdbcSdk;
using Calranex.Utility;
using System;
using System.Collections.Generic;
using System.Data;

namespace Calranex.Unity.Connection.MessageShuttle
{
    /// <summary>
    /// Turns a user's off-box message relay actions to delete during the import and remembers the
    /// original values so ReEnableAllMessageActions can put them back.
    /// </summary>
    public class MessageActions : IDisposable
    {
        /// <summary>
        /// Structure used in order to store information about disabled message actions,
        /// so that they could be enabled at the end of the process
        /// </summary>
        internal class MessageActionTarget
        {
            internal string UserAlias;
            internal string UserObjectId;
            internal string MessageHandlerObjectId;
            internal int VoiceMailAction;
            internal int EmailAction;
            internal int FaxAction;
            internal int DeliveryReceiptAction;

            /// <summary>
            /// Checks if any actions are relaying to a destination or disabled
            /// </summary>
            /// <returns>True if one or more actions are configured to relay messages,
            /// false if all actions are configured to delete</returns>
            internal bool AreAnyActionsSetToRelay()
            {
                // Any action value above 1 counts as relaying; 1 is the value this class writes to
                // disable, and values of 1 or less are treated as needing no change.
                return VoiceMailAction > 1 || EmailAction > 1 || FaxAction > 1 || DeliveryReceiptAction > 1; 
            }
        }
        private ConnectionMessageFunctions _cxnMessageFunctions;
        public int TotalDisabledMessageActions() { return _disabledMessageActionList.Count; }
        private List<MessageActionTarget> _disabledMessageActionList = new List<MessageActionTarget>();
        public MessageActions()
        {
        }
        public void Dispose()
        {
        }

        /// <summary>
        /// Disables all message actions which relay off box for given user account
        /// </summary>
        public void DisableRelayForMessageActionsForUser(string pCxnUserObjectId, string pAlias)
        {
            Logger.LogMethodEntry("DisableRelayForMessageActionsForUser", this);
            Logger.Log("    Disabling all message relay actions for user with alias=" + pAlias, true);
            string query = "SELECT ObjectID, voicemailaction, emailaction, faxaction, deliveryreceiptaction FROM vw_MessageHandler WHERE SubscriberObjectID=?";
            DbFetchResult dbfr;
            DataTable dataTable;
            dbfr = GlobalItems.TargetConnectionServer.FillDataTableBlocking(query, out dataTable, false,
                                            pCxnUserObjectId);
            if (!dbfr.Successful)
            {
                Logger.Log("(error) fetching data in DisableRelayForMessageActionsForUser on MessageActions.cs:" + dbfr, true, true);
                return;
            }
            // No handler row means nothing is recorded, so nothing is restored later.
            if (dataTable.Rows.Count == 0)
            {
                Logger.Log("        No message actions found for this user.", true);
                return;
            }
            // More than one handler row is refused entirely rather than changing just one.
            if (dataTable.Rows.Count > 1)
            {
                Logger.Log("(error) more than one message action rows found for this user.", true);
                return;
            }

            foreach (DataRow dr in dataTable.Rows)
            {
                MessageActionTarget mat = new MessageActionTarget();
                mat.MessageHandlerObjectId = dr["ObjectId"].ToString();
                mat.UserAlias = pAlias;
                mat.VoiceMailAction = dr["voicemailaction"].ToString().ToInt();
                mat.EmailAction = dr["emailaction"].ToString().ToInt();
                mat.FaxAction = dr["faxaction"].ToString().ToInt();
                // The row's original values are kept so the exact prior settings can be restored.
                mat.DeliveryReceiptAction = dr["DeliveryReceiptAction"].ToString().ToInt();
                if (!mat.AreAnyActionsSetToRelay())
                {
                    Logger.Log("No message relay actions configured to relay messages off box, no updates necessary", true, true);
                }
                else
                {
                    // Only successfully changed handlers are recorded, so a failed update is never
                    // restored.
                    if (ChangeRelayStateForMessageAction( mat, true))
                    {
                        _disabledMessageActionList.Add(mat);
                    }
                }
            }      
        }

        /// <summary>
        /// Changes or restores the state of the message action
        /// </summary>
        /// <param name="oMessageAction">Message action obkect struct, stores alias, message action objectId and the current state of actions</param>
        /// <param name="pDisable">True for disabling the actions (sets them to delete the messages), false for enabling them (and restores the original actions)</param>
        /// <returns>true on success, false otherwise</returns>
        private bool ChangeRelayStateForMessageAction(MessageActionTarget oMessageAction, bool pDisable)
        {
            Logger.LogMethodEntry("ChangeRelayStateForMessageAction", this);
            UnityConnectionServerOdbcSdk cxnServer = GlobalItems.TargetConnectionServer;
            cxnServer.StartNewCommand("csp_MessageHandlerModify", true);
            cxnServer.AddCommandParam("pObjectID", DbParamType.VarChar, oMessageAction.MessageHandlerObjectId);
            if (pDisable)
            { 
                //we are settting actions to relay off box, change them to delete
                Logger.Log("    Disabling message relay settings for user="+oMessageAction.UserAlias, true, true);
                Logger.Log(string.Format("        Current message action state for user: voicemail={0}, fax={1}, receipt={2}, email={3}",
                                        oMessageAction.VoiceMailAction, 
                                        oMessageAction.FaxAction, 
                                        oMessageAction.DeliveryReceiptAction,
                                        oMessageAction.EmailAction), true, true);
                // All four actions are set to 1, including any that were not relaying; restore
                // writes every original value back.
                cxnServer.AddCommandParam("pVoicemailAction", DbParamType.Int, 1);
                cxnServer.AddCommandParam("pFaxAction", DbParamType.Int, 1);
                cxnServer.AddCommandParam("pDeliveryReceiptAction", DbParamType.Int, 1);
                cxnServer.AddCommandParam("pEmailAction", DbParamType.Int, 1);
            }
            else
            { 
                //we are settting actions back to their original state
                Logger.Log(string.Format("    Restoring message relay settings for user={0}, voicemail={1}, fax={2}, receipt={3}, email={4}",
                    oMessageAction.UserAlias,
                    oMessageAction.VoiceMailAction,
                    oMessageAction.FaxAction,
                    oMessageAction.DeliveryReceiptAction,
                    oMessageAction.EmailAction), true, true);
                cxnServer.AddCommandParam("pVoicemailAction", DbParamType.Int, oMessageAction.VoiceMailAction);
                cxnServer.AddCommandParam("pFaxAction", DbParamType.Int, oMessageAction.FaxAction);
                cxnServer.AddCommandParam("pDeliveryReceiptAction", DbParamType.Int, oMessageAction.DeliveryReceiptAction);
                cxnServer.AddCommandParam("pEmailAction", DbParamType.Int, oMessageAction.EmailAction);
            }
            // A restore failure is logged and returns false, and ReEnableAllMessageActions keeps
            // the entry.
            DbFetchResult dbfr = cxnServer.ExecuteProc();
            if (!dbfr.Successful)
            {
                Logger.Log("(error) updating message relay actions in ChangeRelayStateForMessageAction on MessageActions.cs:" + dbfr, true, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks through the disabled message actions list, changing their actions back to relay
        /// </summary>
        public void ReEnableAllMessageActions()
        {
            Logger.LogMethodEntry("ReEnableAllMessageActions", this);
            if (_disabledMessageActionList == null || _disabledMessageActionList.Count == 0)
            {
                return;
            }

            Logger.Log(string.Format("ReEnabling {0} user's message actions that were disabled during message import", _disabledMessageActionList.Count), true, true);
            // Only restored entries leave the list, so a second call tries the failed ones again.
            foreach (MessageActionTarget mat in _disabledMessageActionList.ToArray())
            {
                if (ChangeRelayStateForMessageAction(mat, false))
                    _disabledMessageActionList.Remove(mat);
            }
        }
    }
}
