/*
 * Keeps one integer per named reporting-settings control and rewrites all of them from a fixed
 * table chosen by the primary and backup combo values. The constructor seeds all 49 names with 2
 * (visible) from a semicolon-separated list. setControlsValue then calls exactly one of seven
 * table methods, each of which assigns all 49 names, or does nothing when the pair matches no
 * case. Callers read the result through getControlsList, which hands out the live dictionary, so a
 * later setControlsValue call changes what they already hold.
 */
using System;
using System.Collections.Generic;

namespace SPConfig.SP13.CMSReporting
{
    /// <summary>
    /// Holds no state besides the dictionary. The table applied last stays in force until another
    /// matching setControlsValue call overwrites it.
    /// </summary>
    class CMSReportingControlsVisibility
    {
        /// <summary>
        /// Maps each control name to 0, 1 or 2; of these, only 2 is labelled in this code, as
        /// visible. Every table method uses the same names as keys.
        /// </summary>
        Dictionary<string, int> controlsList;

        /// <summary>
        /// Seeds the dictionary with 49 entries, all set to 2, so before any setControlsValue call
        /// every control reads as visible.
        /// </summary>
        public CMSReportingControlsVisibility()
        {
            controlsList = new Dictionary<string, int>();

            // Names are separated only by ';', and the line breaks and indentation inside the
            // verbatim string are stripped below. No ';' follows the last name, so no empty string
            // becomes a key.
            string controlsNames = @"
            cmbPrimary;
            lb1RemoteHost;
            txbRemoteHost;
            lb1RemotePort;
            txbRemotePort;
            lblSMSTel1;
            txbSMSTel1;
            grbGPRSSettings;
            lblAPN;
            lblLogin;
            lblPassword;
            lblDNS1;
            lblDNS2;
            txbAPN;
            txbLogin;
            txbPassword;
            txbDNS1;
            txbDNS2;
            grbSettings1;
            cmbTransportProtocol;
            lblTransportProtocol;
            lblBackupReportingAttempts;
            txbBackupReportingAttempts;
            lblAttempts;
            grbBackup1;
            cmbBackup;
            lb2RemoteHost;
            tx2RemoteHost;
            lb2RemotePort;
            tx2RemotePort;
            lblSMSTel2;
            txbSMSTel2;
            grbBackup2;
            lblSMSTel3;
            txbSMSTel3;
            grbSettings2;
            lblEncryptionKey;
            txbEncryptionKey;
            lblReturnToPrimaryAfter;
            txbReturnToPrimaryAfter;
            lblMin;
            lbls4;
            lbls5;
            lblGPRSPingTime;
            chbGPRSPingTime;
            txbGPRSPingTime;
            lblSMSPingTime;
            chbSMSPingTime;
            txbSMSPingTime";

            // Example: the segment "\r\n            lb1RemoteHost" becomes "lb1RemoteHost" after
            // the three Replace calls.
            string[] nameList = controlsNames.Split(';');
            string name;
            foreach (string nameFromList in nameList)
            {
                // Line breaks (CRLF or LF), spaces and tabs are removed, so each key is the clean
                // name that the mode methods assign to.
                name = nameFromList.Replace("\r", "").Replace("\n", "");
                name = name.Replace(" ", "");
                name = name.Replace("\t", "");
                // Add throws on a name listed twice, so a duplicate in the string stops
                // construction with an exception.
                controlsList.Add(name, 2 /*visible*/);
            }
        }
        /// <summary>
        /// Primary 0 is checked first and ignores the backup value. For primary 1 or 2 the backup
        /// must be 0, 1 or 2. Any other pair, such as (1, 3) or (3, 0), matches no branch and
        /// leaves all previous values in place.
        /// </summary>
        public void setControlsValue(int PrimaryComboBoxValue, int BackupComboBoxValue)
        {
            //0 - disabled
            if (PrimaryComboBoxValue == 0)
            {
                // Example: (0, 2) lands here, so txbRemoteHost becomes 0 whatever the backup combo
                // holds.
                primaryDisabled();
                return;
            }
            //1 - primary GPRS, backup disabled
            if (PrimaryComboBoxValue == 1 && BackupComboBoxValue == 0)
            {
                primaryGPRSBackupDisabled();

                return;
            }
            //2 - primary GPRS, backup GPRS
            if (PrimaryComboBoxValue == 1 && BackupComboBoxValue == 1)
            {
                primaryGPRSBackupGPRS();
                return;
            }
            //3 - primary GPRS, backup SMS
            if (PrimaryComboBoxValue == 1 && BackupComboBoxValue == 2)
            {
                primaryGPRSBackupSMS();
                return;
            }
            //4 - primary SMS, backup disabled
            if (PrimaryComboBoxValue == 2 && BackupComboBoxValue == 0)
            {
                primarySMSBackupDisabled();
                return;
            }
            //5 - primary SMS, backup GPRS
            if (PrimaryComboBoxValue == 2 && BackupComboBoxValue == 1)
            {
                // Example: (2, 1) selects primarySMSBackupGPRS, which sets txbRemoteHost to 1 and
                // txbSMSTel1 to 2.
                primarySMSBackupGPRS();
                return;
            }
            //6 - primary SMS, backup SMS
            if (PrimaryComboBoxValue == 2 && BackupComboBoxValue == 2)
            {
                primarySMSBackupSMS();
                return;
            }
        }
        /// <summary>
        /// Sets the primary host, port and telephone fields to 0, along with grbGPRSSettings,
        /// grbSettings1, grbBackup1, grbBackup2 and grbSettings2. Every other name gets 2,
        /// including both combos and the fields inside those boxes.
        /// </summary>
        private void primaryDisabled()
        {
            // The indexer assigns rather than adds, so a misspelled key in any table would create
            // a new entry instead of throwing, and the seeded name would keep its old value.
            controlsList["cmbPrimary"] = 2;
            controlsList["lb1RemoteHost"] = 0;
            controlsList["txbRemoteHost"] = 0;
            controlsList["lb1RemotePort"] = 0;
            controlsList["txbRemotePort"] = 0;
            controlsList["lblSMSTel1"] = 0;
            controlsList["txbSMSTel1"] = 0;
            controlsList["grbGPRSSettings"] = 0;
            controlsList["lblAPN"] = 2;
            controlsList["lblLogin"] = 2;
            controlsList["lblPassword"] = 2;
            controlsList["lblDNS1"] = 2;
            controlsList["lblDNS2"] = 2;
            controlsList["txbAPN"] = 2;
            controlsList["txbLogin"] = 2;
            controlsList["txbPassword"] = 2;
            controlsList["txbDNS1"] = 2;
            controlsList["txbDNS2"] = 2;
            controlsList["grbSettings1"] = 0;
            controlsList["cmbTransportProtocol"] = 2;
            controlsList["lblTransportProtocol"] = 2;
            controlsList["lblBackupReportingAttempts"] = 2;
            controlsList["txbBackupReportingAttempts"] = 2;
            controlsList["lblAttempts"] = 2;
            controlsList["grbBackup1"] = 0;
            controlsList["cmbBackup"] = 2;
            controlsList["lb2RemoteHost"] = 2;
            controlsList["tx2RemoteHost"] = 2;
            controlsList["lb2RemotePort"] = 2;
            controlsList["tx2RemotePort"] = 2;
            controlsList["lblSMSTel2"] = 2;
            controlsList["txbSMSTel2"] = 2;
            controlsList["grbBackup2"] = 0;
            controlsList["lblSMSTel3"] = 2;
            controlsList["txbSMSTel3"] = 2;
            controlsList["grbSettings2"] = 0;
            controlsList["lblEncryptionKey"] = 2;
            controlsList["txbEncryptionKey"] = 2;
            controlsList["lblReturnToPrimaryAfter"] = 2;
            controlsList["txbReturnToPrimaryAfter"] = 2;
            controlsList["lblMin"] = 2;
            controlsList["lbls4"] = 2;
            controlsList["lbls5"] = 2;
            controlsList["lblGPRSPingTime"] = 2;
            controlsList["chbGPRSPingTime"] = 2;
            controlsList["txbGPRSPingTime"] = 2;
            controlsList["lblSMSPingTime"] = 2;
            controlsList["chbSMSPingTime"] = 2;
            controlsList["txbSMSPingTime"] = 2;
        }
        /// <summary>
        /// Differs from primaryGPRSBackupGPRS only in the backup part. The backup host and port
        /// fields, the attempts, return-to-primary and lblMin fields, lbls5 and the SMS ping fields
        /// get 1 here instead of 2, and grbBackup2 gets 0.
        /// </summary>
        private void primaryGPRSBackupDisabled()
        {
            controlsList["cmbPrimary"] = 2;
            controlsList["lb1RemoteHost"] = 2;
            controlsList["txbRemoteHost"] = 2;
            controlsList["lb1RemotePort"] = 2;
            controlsList["txbRemotePort"] = 2;
            // In all three GPRS-primary tables, the first SMS telephone fields get 1 and the
            // primary host and port get 2; the three SMS-primary tables swap these two values.
            controlsList["lblSMSTel1"] = 1;
            controlsList["txbSMSTel1"] = 1;
            controlsList["grbGPRSSettings"] = 2;
            controlsList["lblAPN"] = 2;
            controlsList["lblLogin"] = 2;
            controlsList["lblPassword"] = 2;
            controlsList["lblDNS1"] = 2;
            controlsList["lblDNS2"] = 2;
            controlsList["txbAPN"] = 2;
            controlsList["txbLogin"] = 2;
            controlsList["txbPassword"] = 2;
            controlsList["txbDNS1"] = 2;
            controlsList["txbDNS2"] = 2;
            controlsList["grbSettings1"] = 2;
            controlsList["cmbTransportProtocol"] = 2;
            controlsList["lblTransportProtocol"] = 2;
            controlsList["lblEncryptionKey"] = 2;
            controlsList["txbEncryptionKey"] = 2;
            controlsList["grbBackup1"] = 2;
            controlsList["cmbBackup"] = 2;
            controlsList["lb2RemoteHost"] = 1;
            controlsList["tx2RemoteHost"] = 1;
            controlsList["lb2RemotePort"] = 1;
            controlsList["tx2RemotePort"] = 1;
            controlsList["lblSMSTel2"] = 1;
            controlsList["txbSMSTel2"] = 1;
            controlsList["grbBackup2"] = 0;
            controlsList["lblSMSTel3"] = 2;
            controlsList["txbSMSTel3"] = 2;
            controlsList["grbSettings2"] = 2;
            controlsList["lblBackupReportingAttempts"] = 1;
            controlsList["txbBackupReportingAttempts"] = 1;
            controlsList["lblAttempts"] = 1;
            controlsList["lblReturnToPrimaryAfter"] = 1;
            controlsList["txbReturnToPrimaryAfter"] = 1;
            controlsList["lblMin"] = 1;
            controlsList["lbls4"] = 2;
            // lbls5 gets 1 only in this table, the same as the SMS ping fields below it, and 2 in
            // the other six.
            controlsList["lbls5"] = 1;
            controlsList["lblGPRSPingTime"] = 2;
            controlsList["chbGPRSPingTime"] = 2;
            controlsList["txbGPRSPingTime"] = 2;
            controlsList["lblSMSPingTime"] = 1;
            controlsList["chbSMSPingTime"] = 1;
            controlsList["txbSMSPingTime"] = 1;
        }
        /// <summary>
        /// In this table only lblSMSTel1, txbSMSTel1, lblSMSTel2 and txbSMSTel2 get 1; the other 45
        /// names, group boxes included, get 2.
        /// </summary>
        private void primaryGPRSBackupGPRS()
        {
            controlsList["cmbPrimary"] = 2;
            controlsList["lb1RemoteHost"] = 2;
            controlsList["txbRemoteHost"] = 2;
            controlsList["lb1RemotePort"] = 2;
            controlsList["txbRemotePort"] = 2;
            controlsList["lblSMSTel1"] = 1;
            controlsList["txbSMSTel1"] = 1;
            controlsList["grbGPRSSettings"] = 2;
            controlsList["lblAPN"] = 2;
            controlsList["lblLogin"] = 2;
            controlsList["lblPassword"] = 2;
            controlsList["lblDNS1"] = 2;
            controlsList["lblDNS2"] = 2;
            controlsList["txbAPN"] = 2;
            controlsList["txbLogin"] = 2;
            controlsList["txbPassword"] = 2;
            controlsList["txbDNS1"] = 2;
            controlsList["txbDNS2"] = 2;
            controlsList["grbSettings1"] = 2;
            controlsList["cmbTransportProtocol"] = 2;
            controlsList["lblTransportProtocol"] = 2;
            controlsList["lblEncryptionKey"] = 2;
            controlsList["txbEncryptionKey"] = 2;
            controlsList["grbBackup1"] = 2;
            controlsList["cmbBackup"] = 2;
            controlsList["lb2RemoteHost"] = 2;
            controlsList["tx2RemoteHost"] = 2;
            controlsList["lb2RemotePort"] = 2;
            controlsList["tx2RemotePort"] = 2;
            controlsList["lblSMSTel2"] = 1;
            controlsList["txbSMSTel2"] = 1;
            controlsList["grbBackup2"] = 2;
            controlsList["lblSMSTel3"] = 2;
            controlsList["txbSMSTel3"] = 2;
            controlsList["grbSettings2"] = 2;
            controlsList["lblBackupReportingAttempts"] = 2;
            controlsList["txbBackupReportingAttempts"] = 2;
            controlsList["lblAttempts"] = 2;
            controlsList["lblReturnToPrimaryAfter"] = 2;
            controlsList["txbReturnToPrimaryAfter"] = 2;
            controlsList["lblMin"] = 2;
            controlsList["lbls4"] = 2;
            controlsList["lbls5"] = 2;
            controlsList["lblGPRSPingTime"] = 2;
            controlsList["chbGPRSPingTime"] = 2;
            controlsList["txbGPRSPingTime"] = 2;
            controlsList["lblSMSPingTime"] = 2;
            controlsList["chbSMSPingTime"] = 2;
            controlsList["txbSMSPingTime"] = 2;
        }
        /// <summary>
        /// Same as primaryGPRSBackupGPRS except that the backup host and port fields get 1 and
        /// lblSMSTel2 and txbSMSTel2 get 2, the reverse of the GPRS-backup table.
        /// </summary>
        private void primaryGPRSBackupSMS()
        {
            controlsList["cmbPrimary"] = 2;
            controlsList["lb1RemoteHost"] = 2;
            controlsList["txbRemoteHost"] = 2;
            controlsList["lb1RemotePort"] = 2;
            controlsList["txbRemotePort"] = 2;
            controlsList["lblSMSTel1"] = 1;
            controlsList["txbSMSTel1"] = 1;
            controlsList["grbGPRSSettings"] = 2;
            controlsList["lblAPN"] = 2;
            controlsList["lblLogin"] = 2;
            controlsList["lblPassword"] = 2;
            controlsList["lblDNS1"] = 2;
            controlsList["lblDNS2"] = 2;
            controlsList["txbAPN"] = 2;
            controlsList["txbLogin"] = 2;
            controlsList["txbPassword"] = 2;
            controlsList["txbDNS1"] = 2;
            controlsList["txbDNS2"] = 2;
            controlsList["grbSettings1"] = 2;
            controlsList["cmbTransportProtocol"] = 2;
            controlsList["lblTransportProtocol"] = 2;
            controlsList["lblEncryptionKey"] = 2;
            controlsList["txbEncryptionKey"] = 2;
            controlsList["grbBackup1"] = 2;
            controlsList["cmbBackup"] = 2;
            controlsList["lb2RemoteHost"] = 1;
            controlsList["tx2RemoteHost"] = 1;
            controlsList["lb2RemotePort"] = 1;
            controlsList["tx2RemotePort"] = 1;
            controlsList["lblSMSTel2"] = 2;
            controlsList["txbSMSTel2"] = 2;
            controlsList["grbBackup2"] = 2;
            controlsList["lblSMSTel3"] = 2;
            controlsList["txbSMSTel3"] = 2;
            controlsList["grbSettings2"] = 2;
            controlsList["lblBackupReportingAttempts"] = 2;
            controlsList["txbBackupReportingAttempts"] = 2;
            controlsList["lblAttempts"] = 2;
            controlsList["lblReturnToPrimaryAfter"] = 2;
            controlsList["txbReturnToPrimaryAfter"] = 2;
            controlsList["lblMin"] = 2;
            controlsList["lbls4"] = 2;
            controlsList["lbls5"] = 2;
            controlsList["lblGPRSPingTime"] = 2;
            controlsList["chbGPRSPingTime"] = 2;
            controlsList["txbGPRSPingTime"] = 2;
            controlsList["lblSMSPingTime"] = 2;
            controlsList["chbSMSPingTime"] = 2;
            controlsList["txbSMSPingTime"] = 2;
        }
        /// <summary>
        /// Gives 1 to the primary host and port and to the whole GPRS settings group with its APN,
        /// login, password and DNS fields. grbSettings1, the transport protocol, the encryption
        /// key, the backup host and port, the backup SMS telephone, the attempts, return-to-primary
        /// and lblMin fields, lbls4 and the GPRS ping fields also get 1. grbBackup2 gets 0 and all
        /// other names get 2.
        /// </summary>
        private void primarySMSBackupDisabled()
        {
            controlsList["cmbPrimary"] = 2;
            controlsList["lb1RemoteHost"] = 1;
            controlsList["txbRemoteHost"] = 1;
            controlsList["lb1RemotePort"] = 1;
            controlsList["txbRemotePort"] = 1;
            controlsList["lblSMSTel1"] = 2;
            controlsList["txbSMSTel1"] = 2;
            controlsList["grbGPRSSettings"] = 1;
            controlsList["lblAPN"] = 1;
            controlsList["lblLogin"] = 1;
            controlsList["lblPassword"] = 1;
            controlsList["lblDNS1"] = 1;
            controlsList["lblDNS2"] = 1;
            controlsList["txbAPN"] = 1;
            controlsList["txbLogin"] = 1;
            controlsList["txbPassword"] = 1;
            controlsList["txbDNS1"] = 1;
            controlsList["txbDNS2"] = 1;
            controlsList["grbSettings1"] = 1;
            controlsList["cmbTransportProtocol"] = 1;
            controlsList["lblTransportProtocol"] = 1;
            controlsList["lblEncryptionKey"] = 1;
            controlsList["txbEncryptionKey"] = 1;
            controlsList["grbBackup1"] = 2;
            controlsList["cmbBackup"] = 2;
            controlsList["lb2RemoteHost"] = 1;
            controlsList["tx2RemoteHost"] = 1;
            controlsList["lb2RemotePort"] = 1;
            controlsList["tx2RemotePort"] = 1;
            controlsList["lblSMSTel2"] = 1;
            controlsList["txbSMSTel2"] = 1;
            // grbBackup2 gets 0 only in the three tables where the backup or the primary is
            // disabled, and 2 in the other four.
            controlsList["grbBackup2"] = 0;
            controlsList["lblSMSTel3"] = 2;
            controlsList["txbSMSTel3"] = 2;
            controlsList["grbSettings2"] = 2;
            controlsList["lblBackupReportingAttempts"] = 1;
            controlsList["txbBackupReportingAttempts"] = 1;
            controlsList["lblAttempts"] = 1;
            controlsList["lblReturnToPrimaryAfter"] = 1;
            controlsList["txbReturnToPrimaryAfter"] = 1;
            controlsList["lblMin"] = 1;
            // lbls4 gets 1 only here and in primarySMSBackupSMS, in the same tables where the GPRS
            // ping fields get 1.
            controlsList["lbls4"] = 1;
            controlsList["lbls5"] = 2;
            controlsList["lblGPRSPingTime"] = 1;
            controlsList["chbGPRSPingTime"] = 1;
            controlsList["txbGPRSPingTime"] = 1;
            controlsList["lblSMSPingTime"] = 2;
            controlsList["chbSMSPingTime"] = 2;
            controlsList["txbSMSPingTime"] = 2;
        }
        /// <summary>
        /// Mirror of primaryGPRSBackupSMS with the roles swapped. The primary host and port and the
        /// backup SMS telephone get 1, while the first SMS telephone, the backup host and port and
        /// every other name get 2.
        /// </summary>
        private void primarySMSBackupGPRS()
        {
            controlsList["cmbPrimary"] = 2;
            controlsList["lb1RemoteHost"] = 1;
            controlsList["txbRemoteHost"] = 1;
            controlsList["lb1RemotePort"] = 1;
            controlsList["txbRemotePort"] = 1;
            controlsList["lblSMSTel1"] = 2;
            controlsList["txbSMSTel1"] = 2;
            controlsList["grbGPRSSettings"] = 2;
            controlsList["lblAPN"] = 2;
            controlsList["lblLogin"] = 2;
            controlsList["lblPassword"] = 2;
            controlsList["lblDNS1"] = 2;
            controlsList["lblDNS2"] = 2;
            controlsList["txbAPN"] = 2;
            controlsList["txbLogin"] = 2;
            controlsList["txbPassword"] = 2;
            controlsList["txbDNS1"] = 2;
            controlsList["txbDNS2"] = 2;
            controlsList["grbSettings1"] = 2;
            controlsList["cmbTransportProtocol"] = 2;
            controlsList["lblTransportProtocol"] = 2;
            controlsList["lblEncryptionKey"] = 2;
            controlsList["txbEncryptionKey"] = 2;
            controlsList["grbBackup1"] = 2;
            controlsList["cmbBackup"] = 2;
            controlsList["lb2RemoteHost"] = 2;
            controlsList["tx2RemoteHost"] = 2;
            controlsList["lb2RemotePort"] = 2;
            controlsList["tx2RemotePort"] = 2;
            controlsList["lblSMSTel2"] = 1;
            controlsList["txbSMSTel2"] = 1;
            controlsList["grbBackup2"] = 2;
            controlsList["lblSMSTel3"] = 2;
            controlsList["txbSMSTel3"] = 2;
            controlsList["grbSettings2"] = 2;
            controlsList["lblBackupReportingAttempts"] = 2;
            controlsList["txbBackupReportingAttempts"] = 2;
            controlsList["lblAttempts"] = 2;
            controlsList["lblReturnToPrimaryAfter"] = 2;
            controlsList["txbReturnToPrimaryAfter"] = 2;
            controlsList["lblMin"] = 2;
            controlsList["lbls4"] = 2;
            controlsList["lbls5"] = 2;
            controlsList["lblGPRSPingTime"] = 2;
            controlsList["chbGPRSPingTime"] = 2;
            controlsList["txbGPRSPingTime"] = 2;
            controlsList["lblSMSPingTime"] = 2;
            controlsList["chbSMSPingTime"] = 2;
            controlsList["txbSMSPingTime"] = 2;
        }
        /// <summary>
        /// Same as primarySMSBackupDisabled except that grbBackup2, lblSMSTel2, txbSMSTel2 and the
        /// attempts, return-to-primary and lblMin fields get 2 here.
        /// </summary>
        private void primarySMSBackupSMS()
        {
            // cmbPrimary gets 2 in all seven tables, so it reads as visible whichever pair is
            // applied.
            controlsList["cmbPrimary"] = 2;
            controlsList["lb1RemoteHost"] = 1;
            controlsList["txbRemoteHost"] = 1;
            controlsList["lb1RemotePort"] = 1;
            controlsList["txbRemotePort"] = 1;
            controlsList["lblSMSTel1"] = 2;
            controlsList["txbSMSTel1"] = 2;
            controlsList["grbGPRSSettings"] = 1;
            controlsList["lblAPN"] = 1;
            controlsList["lblLogin"] = 1;
            controlsList["lblPassword"] = 1;
            controlsList["lblDNS1"] = 1;
            controlsList["lblDNS2"] = 1;
            controlsList["txbAPN"] = 1;
            controlsList["txbLogin"] = 1;
            controlsList["txbPassword"] = 1;
            controlsList["txbDNS1"] = 1;
            controlsList["txbDNS2"] = 1;
            controlsList["grbSettings1"] = 1;
            controlsList["cmbTransportProtocol"] = 1;
            controlsList["lblTransportProtocol"] = 1;
            controlsList["lblEncryptionKey"] = 1;
            controlsList["txbEncryptionKey"] = 1;
            // cmbBackup gets 2 in all seven tables. grbBackup1 does too, except in
            // primaryDisabled, where it gets 0.
            controlsList["grbBackup1"] = 2;
            controlsList["cmbBackup"] = 2;
            controlsList["lb2RemoteHost"] = 1;
            controlsList["tx2RemoteHost"] = 1;
            controlsList["lb2RemotePort"] = 1;
            controlsList["tx2RemotePort"] = 1;
            controlsList["lblSMSTel2"] = 2;
            controlsList["txbSMSTel2"] = 2;
            controlsList["grbBackup2"] = 2;
            // lblSMSTel3 and txbSMSTel3 get 2 in all seven tables, so no combo pair changes them
            // from their seeded value.
            controlsList["lblSMSTel3"] = 2;
            controlsList["txbSMSTel3"] = 2;
            controlsList["grbSettings2"] = 2;
            controlsList["lblBackupReportingAttempts"] = 2;
            controlsList["txbBackupReportingAttempts"] = 2;
            controlsList["lblAttempts"] = 2;
            controlsList["lblReturnToPrimaryAfter"] = 2;
            controlsList["txbReturnToPrimaryAfter"] = 2;
            controlsList["lblMin"] = 2;
            controlsList["lbls4"] = 1;
            controlsList["lbls5"] = 2;
            controlsList["lblGPRSPingTime"] = 1;
            controlsList["chbGPRSPingTime"] = 1;
            controlsList["txbGPRSPingTime"] = 1;
            controlsList["lblSMSPingTime"] = 2;
            controlsList["chbSMSPingTime"] = 2;
            controlsList["txbSMSPingTime"] = 2;
        }

        /// <summary>
        /// Returns the dictionary itself, not a copy. A caller's edits through it change the values
        /// the class holds, and values read earlier follow later setControlsValue calls.
        /// </summary>
        public Dictionary<string, int> getControlsList
        {
            get { return controlsList; }
        }
    }
}
