/*
 * Turns off a user's active notification devices on the target server and remembers them so they
 * can be turned back on later. DisableNotificationDevicesForUser reads the devices from
 * vw_NotificationDevice and disables each one of known type through
 * ChangeActiveStateForNotificationDevice. Only devices whose change succeeded are recorded.
 * ReEnableAllDisabledNotificationDevices later sets each recorded device active again and drops it
 * from the record once that succeeds. The record lives in the instance, so both calls must use the
 * same instance.
 */
using Calranex.UnityConnection.OdbcSdk;
using Calranex.Utility;
using System;
using System.Collections.Generic;
using System.Data;

namespace Calranex.Unity.Connection.MessageShuttle
{
    class NotificationDevices : IDisposable
    {
        /// <summary>
        /// One disabled device, with enough data to call the same modify procedure again when
        /// re-enabling it.
        /// </summary>
        internal struct NotificationDeviceTarget
        {
            internal string UserAlias;
            internal string NotificationDeviceObjectId;
            internal int NotificationDeviceType;
        }

        /// <summary>
        /// Counts devices that were disabled and not yet re-enabled.
        /// </summary>
        public int TotalDisabledNotificationDevices() { return _disabledNotificationDeviceList.Count; }

        private List<NotificationDeviceTarget> _disabledNotificationDeviceList = new List<NotificationDeviceTarget>();

        public NotificationDevices()
        {
        }
        
        public void Dispose()
        {
        }

        /// <summary>
        /// Retrieves all notification devices for a user, disables them, and keeps the list of devices to be re-enabled later
        /// </summary>
        public void DisableNotificationDevicesForUser(string pCxnUserObjectId, string pAlias)
        {
            Logger.LogMethodEntry("DisableNotificationDevicesforUser", this);
            Logger.Log("    Disabling all notification devices for user with alias=" + pAlias, true);
            // Only active devices are read, so a device that was already inactive is never
            // recorded and stays off after re-enabling.
            string query = "SELECT ObjectID, Type, deviceName FROM vw_NotificationDevice WHERE SubscriberObjectID=? AND Active= 1";
            DataTable dataTable;
            DbFetchResult dbfr = GlobalItems.TargetConnectionServer.FillDataTableBlocking(query, out dataTable, false,
                                            pCxnUserObjectId);
            if (!dbfr.Successful)
            {
                Logger.Log("(error) fetching data in DisableNotificationDevicesForUser on VoiceMessages.cs:" + dbfr, true, true);
                return;
            }
            if (dataTable.Rows.Count == 0)
            {
                Logger.Log("        No active notification devices found for this user.", true);
                return;
            }
            Logger.Log(string.Format("        Disabling {0} notification devices for this user", dataTable.Rows.Count), true, true);
            foreach (DataRow dr in dataTable.Rows)
            {
                Logger.Log("            disabling device name=" + dr["deviceName"], true);
                NotificationDeviceTarget ndt = new NotificationDeviceTarget();
                ndt.NotificationDeviceObjectId = dr["ObjectId"].ToString();
                ndt.UserAlias = pAlias;
                ndt.NotificationDeviceType = dr["Type"].ToString().ToInt();
                // A type of 0 is logged as a warning; that device is left untouched and
                // unrecorded.
                if(ndt.NotificationDeviceType==0)
                {
                    Logger.Log("(warning) invalid notification device type encountered in DisableNotificationDevicesForUser:" + dr["Type"], true, true);
                }
                else if (ChangeActiveStateForNotificationDevice(ndt.NotificationDeviceObjectId, ndt.NotificationDeviceType, false))
                {
                    // Recorded only when the disable call succeeded, so re-enabling never touches
                    // a device this instance did not change.
                    _disabledNotificationDeviceList.Add(ndt);
                }
            }
        }
        private bool ChangeActiveStateForNotificationDevice(string pNotificationDeviceObjectId, int pDeviceType, bool pActive)
        {
            Logger.LogMethodEntry("ChangeActiveStateForNotificationDevice", this);
            UnityConnectionServerOdbcSdk cxnServer = GlobalItems.TargetConnectionServer;
            string procName = "";
            // Types 1, 2, 4, 5 and 8 each have their own modify procedure. Any other type is
            // logged and reported as a failure without a database call.
            switch (pDeviceType)
            {
                case 1: //conversation notitfcation device
                    procName = "csp_notificationdeviceconversationmodify";
                    break;
                case 2: //pager device
                    procName = "csp_notificationdevicepagermodify";
                    break;
                case 4: //SMTP device aka email notificaton device
                    procName = "csp_notificationdevicesmtpmodify";                    
                    break;
                case 5: //SMS device aka text notification device
                    procName = "csp_notificationdevicesmsmodify";                   
                    break;
                case 8: //HTML device
                    procName = "csp_notificationdevicehtmlmodify";
                    break;
                default:
                    Logger.Log("(error) invalid device type encountered in ChangeActiveStateForNotificationDevice on VoiceMessages.cs:" + pDeviceType, true, true);
                    return false;
            }
            // Each command sets only the object id and the active flag.
            cxnServer.StartNewCommand(procName, true);
            cxnServer.AddCommandParam("pObjectID", DbParamType.VarChar, pNotificationDeviceObjectId);
            cxnServer.AddCommandParam("pActive", DbParamType.Bool, pActive);
            DbFetchResult dbfr = cxnServer.ExecuteProc();
            if (!dbfr.Successful)
            {
                Logger.Log("(error) disabling notification device in ChangeActiveStateForNotificationDevice on VoiceMessages.cs:" + dbfr, true, true);
                return false;
            }
            return true;
        }

        public void ReEnableAllDisabledNotificationDevices()
        {
            Logger.LogMethodEntry("ReEnableAllDisabledNotificationDevices", this);
            // Returns at once when no device is recorded.
            if (_disabledNotificationDeviceList == null || _disabledNotificationDeviceList.Count == 0)
            {
                return;
            }
            Logger.Log(string.Format("ReEnabling {0} notification devices that were disabled during message import", _disabledNotificationDeviceList.Count), true, true);
            // Loops over an array copy because entries are removed from the list inside the loop.
            // The entries are structs, so Remove finds them by equal field values.
            foreach (NotificationDeviceTarget notificationDevice in _disabledNotificationDeviceList.ToArray())
            {
                Logger.Log(string.Format("    Enabling device of type {0} for user={1}", notificationDevice.NotificationDeviceType, notificationDevice.UserAlias), true, false);
                // A failed re-enable is logged inside the call and the device stays in the list,
                // so a second call tries it again.
                if (ChangeActiveStateForNotificationDevice(notificationDevice.NotificationDeviceObjectId, notificationDevice.NotificationDeviceType, true ))
                    _disabledNotificationDeviceList.Remove(notificationDevice);
            }
        }
    }
}
