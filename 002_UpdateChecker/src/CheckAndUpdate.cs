/*
 * Checks an FTP server for a newer installer of the running program, or for newer firmware files,
 * and checks each download against an MD5 file listed beside it before the installer is run or the
 * firmware is saved where the user picks. For program updates, CheckForUpdates runs first: it
 * lists the FTP folder and stores the names and URLs of the highest version that has both an
 * installer and a checksum entry. NewVersionFound, DownloadAndExc or DownloadAndExc1 then read
 * those stored values. Firmware checks go through one of four CheckForUpdatesFirmware entry
 * points. Each resets the shared flags, scans local folders, then lists the FTP folder, and calls
 * DownloadFW only when the FTP holds something newer and the user answers Yes. Results pass
 * between methods mostly through instance fields such as _versionOldFW, _newVersionFile,
 * _newVersionFileFtpPath and _fileLocationFw, so a check and its download must run on the same
 * instance and in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace UpdateChecker
{
    /// <summary>
    /// Which constructor is used decides which fields get filled: the program-update fields or the
    /// firmware fields. A check method fills the version and path fields, and a later download
    /// method reads them back, so the download depends on a prior check on this same instance.
    /// </summary>
    public class CheckAndUpdate
    {
        #region HWInfo
        /// <summary>
        /// Suffix of firmware file names. The initial ".enc" is overwritten by each firmware entry
        /// point (".enc", "_rem.enc", ".prg" or a caller-given ending) before any scan runs. Both
        /// the local scans and the FTP listing match on it.
        /// </summary>
        private string _fileEndFW = ".enc";
        /// <summary>
        /// Suffix of the checksum file that has to sit next to a firmware file on the FTP. A
        /// version only counts when a listing line with this suffix yields the same version text.
        /// </summary>
        private string _fileEndMD5FW = ".md5";
        #endregion HWInfo

        #region PrivateVariables
        /// <summary>
        /// Installer names are searched as "&lt;name&gt;Install_&lt;version&gt;.exe", with
        /// "&lt;name&gt;Install_&lt;version&gt;.md5" beside them.
        /// </summary>
        private string _programName;
        private string _programVersion;

        /// <summary>
        /// FTP user name and password. They are wrapped in a NetworkCredential for each listing and
        /// download here, and handed on to the download form.
        /// </summary>
        private string _fttpLogin;
        private string _fttpPasword;
        /// <summary>
        /// Folder URL used for listings and as the prefix of download URLs. File names are appended
        /// with no separator, so it should end with a slash. Firmware checks rebuild it from
        /// _fttpRootPath plus a sub-folder on each call, so it holds the last folder listed.
        /// </summary>
        private string _fttpPath;
        /// <summary>
        /// Set only by the firmware constructor. Firmware FTP checks reset _fttpPath to it before
        /// adding the folder, so repeated checks do not stack folder names onto one another.
        /// </summary>
        private string _fttpRootPath;

        /// <summary>
        /// File name of the chosen update, without a folder. It is the local save name, and in
        /// DownloadFW the default name in the save dialog.
        /// </summary>
        private string _newVersionFile;
        /// <summary>
        /// Full URL of the chosen installer or firmware file. The local firmware scans reuse this
        /// field to hold the path of the newest local file, and _fileLocationFw is copied from it.
        /// </summary>
        private string _newVersionFileFtpPath;

        /// <summary>
        /// Name and URL of the checksum file paired with the chosen update. DownloadAndExc1 and
        /// DownloadFW fetch this URL first and compare its text with the hash of the downloaded
        /// file.
        /// </summary>
        private string _newVersionFileMD5;
        private string _newVersionFileFtpPathMD5;

        /// <summary>
        /// Folder for log files and, in the program download methods, the parent of the Update
        /// folder. Several methods reassign it: to the executable's folder, to the temp folder when
        /// the log can't be written there, or to the registry firmware folder during local scans.
        /// </summary>
        private string _localPath;
        /// <summary>
        /// Path.GetTempPath ends with a directory separator, so file names are appended to this
        /// path without adding one.
        /// </summary>
        private string _localPathTemp;

        /// <summary>
        /// Log file name with a leading backslash, set by the firmware FTP checks. DownloadFW
        /// appends it to _localPath, so its log lines go to the firmware log only after an FTP
        /// check has run on this instance.
        /// </summary>
        private string _logFilePath;
        #endregion PrivateVariables

        #region PrivateVariablesHW
        /// <summary>
        /// Firmware base name. Local files must start with it, and the FTP listing is searched for
        /// it followed by "_".
        /// </summary>
        private string _firmwareFileName;
        /// <summary>
        /// Installed firmware version as digits. The .enc checks compare six digits in pairs, and
        /// the GV14 checks compare four digits as one number. Each check copies it into
        /// _versionOldFW before scanning.
        /// </summary>
        private string _firmwareVersion;
        /// <summary>
        /// Result of a firmware check. Local or FTP scans set it when something newer than the
        /// installed version turns up. When the FTP had something newer, the DownloadFW result or
        /// the user's No then replaces it.
        /// </summary>
        private bool _newestVersionExistsFW;
        /// <summary>
        /// Running highest version seen. It starts as _firmwareVersion and is raised by each newer
        /// candidate, so later candidates (FTP files after the local scan included) must beat the
        /// best found so far, not just the installed version.
        /// </summary>
        private string _versionOldFW;
        /// <summary>
        /// "&lt;firmware name&gt;_", the prefix searched for in FTP listing lines and used to
        /// rebuild file names.
        /// </summary>
        private string _fileStartFW;
        /// <summary>
        /// Set to true only by the FTP scans, when an FTP file beat _versionOldFW. The entry points
        /// ask the user and call DownloadFW only when it is set.
        /// </summary>
        private bool _newFWinFtp;
        /// <summary>
        /// Path handed out by ReturnFirmwareFileLocation. It holds the newest local firmware file,
        /// or the file the user saved from the FTP, or "" after a checksum mismatch, or "" when
        /// CheckForUpdatesFirmware finds newer firmware on the FTP.
        /// </summary>
        private string _fileLocationFw;
        private bool _remoteFile;
        #endregion PrivateVariablesHW

        /// <summary>
        /// Guards each log write in the class. When false, no log file is created or appended, and
        /// CheckForUpdates skips its log-folder fallback entirely.
        /// </summary>
        bool doLog;

        /// <summary>
        /// Created anew on each DownloadAndExc call and disposed once its modal dialog closes.
        /// </summary>
        private DownloadBar downloadBar;

        /// <summary>
        /// Program-update setup. _fttpRootPath stays null here, so the firmware FTP checks, which
        /// start from it, belong with the other constructor.
        /// </summary>
        public CheckAndUpdate(string programName, string programVersion, string fttpLogin, string fttpPasword, string fttpPath)
        {
            _programName = programName;
            _programVersion = programVersion;
            _fttpLogin = fttpLogin;
            _fttpPasword = fttpPasword;
            _fttpPath = fttpPath;
        }

        /// <summary>
        /// Firmware setup. It also stores the FTP path as the root that each firmware FTP check
        /// starts from. _programName and _programVersion stay null, so CheckForUpdates belongs with
        /// the other constructor.
        /// </summary>
        public CheckAndUpdate(bool temp, string firmwareFileName, string firmwareVersion, string fttpLogin, string fttpPasword, string fttpPath)
        {
            _firmwareFileName = firmwareFileName;
            _firmwareVersion = firmwareVersion;
            _fttpLogin = fttpLogin;
            _fttpPasword = fttpPasword;
            _fttpPath = fttpPath;
            _fttpRootPath = fttpPath;
        }

        /// <summary>
        /// Returns true only for Yes. No gives false.
        /// </summary>
        public bool AskToUpdate(string messageText, string messageCaption)
        {
            bool updateNow = false;
            if (MessageBox.Show(messageText, messageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                updateNow = true;
            }
            return updateNow;
        }

        /// <summary>
        /// Lists the FTP folder and collects version texts from installer names and from checksum
        /// names. It then picks the highest version above _programVersion that appears in both
        /// lists. It returns true only when such a version exists, leaving its names and URLs in
        /// fields for the download methods. It returns false when logging cannot start, when the
        /// listing fails, or when either list is empty.
        /// </summary>
        public bool CheckForUpdates()
        {
            string startFileName = _programName + "Install_";
            string endFileName = ".exe";
            string endMD5 = ".md5";

            List<string> allFileNames = new List<string>();
            List<string> allMD5Names = new List<string>();
            // Logs go beside the executable. If that append throws, the temp folder is tried and
            // _localPath stays on it, so the Update folder used by DownloadAndExc then lies under
            // the temp folder too. If both appends fail, the check returns false before contacting
            // the server.
            _localPath = Path.GetDirectoryName(Application.ExecutablePath);
            _localPathTemp = Path.GetTempPath();
            if (doLog)
            {
                try
                {
                    File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Update sequence starting...\r\n");
                }
                catch
                {
                    try
                    {
                        _localPath = Path.GetTempPath();
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Update sequence starting...\r\n");
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            // ListDirectoryDetails returns one text line per entry, with attributes in front of
            // the name. The parsing below only looks for the prefix and suffix inside each line,
            // so the extra columns are ignored.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(_fttpPath);
            request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            request.Credentials = new NetworkCredential(_fttpLogin, _fttpPasword);
            FtpWebResponse fileResponse = null;

            try
            {
                fileResponse = (FtpWebResponse)request.GetResponse();
                Stream listResponse = fileResponse.GetResponseStream();
                StreamReader listReader = new StreamReader(listResponse);
                string fileAndDirectoryName;
                while ((fileAndDirectoryName = listReader.ReadLine()) != null)
                {
                    // A line with the prefix and ".exe" counts as an installer even if it also
                    // contains ".md5"; only lines without ".exe" reach the checksum branch. The
                    // version is the text between the end of the first prefix and the next suffix
                    // after it.
                    if (fileAndDirectoryName.Contains(startFileName) && fileAndDirectoryName.Contains(endFileName))
                    {
                        int versionStart = fileAndDirectoryName.IndexOf(startFileName, 0) + startFileName.Length;
                        int versionEnd = fileAndDirectoryName.IndexOf(endFileName, versionStart);
                        allFileNames.Add(fileAndDirectoryName.Substring(versionStart, versionEnd - versionStart));
                    }
                    else if (fileAndDirectoryName.Contains(startFileName) && fileAndDirectoryName.Contains(endMD5))
                    {
                        int versionStart = fileAndDirectoryName.IndexOf(startFileName, 0) + startFileName.Length;
                        int versionEnd = fileAndDirectoryName.IndexOf(endMD5, versionStart);
                        allMD5Names.Add(fileAndDirectoryName.Substring(versionStart, versionEnd - versionStart));
                    }
                }
                // Disposing the reader closes the response stream. The response itself is closed
                // after the try block, or in the catch when the request failed.
                listReader.Dispose();
            }
            catch
            {
                // A failure while connecting, logging in or reading ends the check with false, and
                // the partly filled lists are dropped.
                if (fileResponse != null)
                    fileResponse.Close();
                if (doLog)
                    File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Failed to connect to Update server's FTP\r\n");
                return false;
            }
            fileResponse.Close();

            // The loop below only accepts versions present in both lists, so an empty list means
            // there can be no candidate.
            if (allFileNames.Count == 0)
            {
                if (doLog)
                    File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   No update available\r\n");
                return false;
            }

            if (allMD5Names.Count == 0)
            {
                if (doLog)
                    File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   No md5 available\r\n");
                return false;
            }

            bool newVersionFound = false;
            // Parsing happens outside the try block, so a part that is not an integer makes
            // int.Parse throw straight to the caller.
            int[] oldVersionInt = _programVersion.Split('.').Select(str => int.Parse(str)).ToArray();
            
            foreach (string fileVersion in allFileNames)
            {
                if (allMD5Names.Contains(fileVersion))
                {
                    int[] fileVersionInt = fileVersion.Split('.').Select(str => int.Parse(str)).ToArray();
                    if (oldVersionInt[0] < fileVersionInt[0])
                    {
                        newVersionFound = true;
                        oldVersionInt = fileVersionInt;
                        // Part index 3 is read to rebuild the names, so a winning candidate needs
                        // four parts. Installer and checksum names are built from the same
                        // numbers, which is why the version had to appear in both lists.
                        _newVersionFileFtpPath = _fttpPath + startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endFileName;
                        _newVersionFile = startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endFileName;
                        _newVersionFileFtpPathMD5 = _fttpPath + startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endMD5;
                        _newVersionFileMD5 = startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endMD5;
                    }
                    else if (oldVersionInt[0] == fileVersionInt[0] && oldVersionInt[1] < fileVersionInt[1])
                    {
                        newVersionFound = true;
                        oldVersionInt = fileVersionInt;
                        _newVersionFileFtpPath = _fttpPath + startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endFileName;
                        _newVersionFile = startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endFileName;
                        _newVersionFileFtpPathMD5 = _fttpPath + startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endMD5;
                        _newVersionFileMD5 = startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endMD5;
                    }
                    else if (oldVersionInt[0] == fileVersionInt[0] && oldVersionInt[1] == fileVersionInt[1] && oldVersionInt[2] < fileVersionInt[2])
                    {
                        newVersionFound = true;
                        oldVersionInt = fileVersionInt;
                        _newVersionFileFtpPath = _fttpPath + startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endFileName;
                        _newVersionFile = startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endFileName;
                        _newVersionFileFtpPathMD5 = _fttpPath + startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endMD5;
                        _newVersionFileMD5 = startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endMD5;
                    }
                    else if (oldVersionInt[0] == fileVersionInt[0] && oldVersionInt[1] == fileVersionInt[1] && oldVersionInt[2] == fileVersionInt[2] && oldVersionInt[3] < fileVersionInt[3])
                    {
                        newVersionFound = true;
                        oldVersionInt = fileVersionInt;
                        _newVersionFileFtpPath = _fttpPath + startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endFileName;
                        _newVersionFile = startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endFileName;
                        _newVersionFileFtpPathMD5 = _fttpPath + startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endMD5;
                        _newVersionFileMD5 = startFileName + fileVersionInt[0] + "." + fileVersionInt[1] + "." + fileVersionInt[2] + "." + fileVersionInt[3] + endMD5;
                    }
                }
                else if (doLog)
                {
                    File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Found version " + fileVersion + ", but no MD5 for this file.\r\n");
                }
            }

            return newVersionFound;
        }

        /// <summary>
        /// Returns true once DownloadAndExc returns, because that method reports no result. On No,
        /// it returns false without downloading anything.
        /// </summary>
        public bool NewVersionFound(string messageText, string messageCaption, string errorMessageText, string errorMessageCaption, string updateText, string updateCaption, bool forceClose)
        {
            if (AskToUpdate(messageText, messageCaption))
            {
                DownloadAndExc(errorMessageText, errorMessageCaption, updateText, updateCaption, forceClose);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Relies on CheckForUpdates having returned true, since it reads _localPath and the chosen
        /// names and URLs that method stored. It hands target paths, credentials and texts to the
        /// DownloadBar form and shows it modally, so it returns only after the form closes. No
        /// transfer happens in the shown code of this method itself.
        /// </summary>
        public void DownloadAndExc(string errorMessageText, string errorMessageCaption, string updateText, string updateCaption, bool forceClose)
        {
            string newVersionLocalPath = _localPath + "\\Update";
            string newVersionLocalPathTemp = _localPathTemp;
            // If the Update folder is missing and cannot be created, an error box is shown, the
            // failure is logged when enabled, and the method returns without opening the form.
            if (!Directory.Exists(newVersionLocalPath))
            {
                try
                {
                    Directory.CreateDirectory(newVersionLocalPath);
                }
                catch
                {
                    MessageBox.Show(errorMessageText, errorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (doLog)
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   There is no Update folder, and program failed to create it.\r\n");
                    return;
                }
            }

            newVersionLocalPath += "\\" + _newVersionFile;
            newVersionLocalPathTemp += _newVersionFile;

            // Every field is assigned before ShowDialog, so the form has them when it opens. With
            // ControlBox false the title bar shows no close, minimize or maximize buttons.
            downloadBar = new DownloadBar(doLog);
            downloadBar.forceClose = forceClose;
            downloadBar.inputFilePath = newVersionLocalPath;
            downloadBar.inputFilePathTemp = newVersionLocalPathTemp;
            downloadBar.fttpLogin = _fttpLogin;
            downloadBar.fttpPasword = _fttpPasword;
            downloadBar.newVersionFile = _newVersionFile;
            downloadBar.newVersionFileFtpPath = _newVersionFileFtpPath;
            downloadBar.newVersionFileMD5 = _newVersionFileMD5;
            downloadBar.newVersionFileFtpPathMD5 = _newVersionFileFtpPathMD5;
            downloadBar.errorMessageText = errorMessageText;
            downloadBar.errorMessageCaption = errorMessageCaption;
            downloadBar.localPath = _localPath;
            downloadBar.label2.Text = updateText;
            downloadBar.Text = updateCaption;
            downloadBar.StartPosition = FormStartPosition.CenterParent;
            downloadBar.ControlBox = false;
            // ShowDialog blocks until the form closes. The downloadBar field keeps a reference to
            // the disposed form until the next call replaces it.
            downloadBar.ShowDialog();
            downloadBar.Dispose();
        }

        /// <summary>
        /// Synchronous variant of DownloadAndExc with no form. It downloads the checksum, then the
        /// installer into "&lt;_localPath&gt;\Update", verifies the hash, runs the installer and
        /// ends this process. Each failure shows the error box, logs when enabled and returns
        /// normally, so the caller keeps running. It has the same precondition on CheckForUpdates.
        /// </summary>
        public void DownloadAndExc1(string errorMessageText, string errorMessageCaption)
        {
            string newVersionLocalPath = _localPath + "\\Update";
            if (!Directory.Exists(newVersionLocalPath))
            {
                try
                {
                    Directory.CreateDirectory(newVersionLocalPath);
                }
                catch
                {
                    MessageBox.Show(errorMessageText, errorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (doLog)
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   There is no Update folder, and program failed to create it.\r\n");
                    return;
                }
            }

            newVersionLocalPath += "\\" + _newVersionFile;

            using (WebClient myWebClient = new WebClient())
            {
                string downloadedMD5String;
                string downloadedFileMD5String;

                //Find md5
                try
                {
                    myWebClient.Credentials = new NetworkCredential(_fttpLogin, _fttpPasword);
                    // The checksum file is fetched first, so a failure here stops before the
                    // installer is downloaded. Its text is trimmed and lowercased, so a file
                    // holding just the 32-character hex digest with a trailing newline compares
                    // equal, while a file that also names the installer does not.
                    byte[] md5Data = myWebClient.DownloadData(_newVersionFileFtpPathMD5);
                    downloadedMD5String = System.Text.Encoding.UTF8.GetString(md5Data).Trim().ToLower();
                }
                catch
                {
                    MessageBox.Show(errorMessageText, errorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (doLog)
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Failed to download MD5 file.\r\n");
                    return;
                }

                //Download
                try
                {
                    myWebClient.Credentials = new NetworkCredential(_fttpLogin, _fttpPasword);
                    // The whole installer is held in memory before writing, and File.Create
                    // overwrites an earlier copy with the same name.
                    byte[] downloadData = myWebClient.DownloadData(_newVersionFileFtpPath);
                    using (FileStream fs = File.Create(newVersionLocalPath))
                    {
                        fs.Write(downloadData, 0, downloadData.Length);
                        fs.Close();
                    }
                }
                catch
                {
                    MessageBox.Show(errorMessageText, errorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (doLog)
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Failed to download update file.\r\n");
                    return;
                }

                //Check MD5
                try
                {
                    using (var md5 = MD5.Create())
                    {
                        using (var stream = File.OpenRead(newVersionLocalPath))
                        {
                            // BitConverter.ToString gives uppercase pairs joined by dashes.
                            // Removing the dashes and lowercasing produces the same 32-character
                            // hex form as the trimmed checksum text, so a plain string comparison
                            // works.
                            downloadedFileMD5String = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
                        }
                    }
                }
                catch
                {
                    // A read or hash failure is treated like a mismatch by the test below.
                    downloadedFileMD5String = null;
                }
                // On a mismatch the downloaded file is deleted, with delete errors ignored, so no
                // unverified installer stays in the Update folder. Both hash strings are written
                // to the log for comparison.
                if (downloadedFileMD5String == null || !downloadedFileMD5String.Equals(downloadedMD5String))
                {
                    try
                    {
                        File.Delete(newVersionLocalPath);
                    }
                    catch
                    {
                    }
                    MessageBox.Show(errorMessageText, errorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (doLog)
                    {
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   This file's MD5 do not match MD5 from ftp.\r\n");
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", "File's MD5: " + downloadedFileMD5String + "\r\n");
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", "MD5 from ftp: " + downloadedMD5String + "\r\n");
                    }
                    return;
                }

                try
                {
                    // Environment.Exit(0) ends the whole process at once and does not return, so
                    // on success the caller never regains control. The catch covers a failed
                    // Process.Start, after which the program keeps running.
                    Process.Start(newVersionLocalPath);
                    Environment.Exit(0);
                }
                catch
                {
                    MessageBox.Show(errorMessageText, errorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (doLog)
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Failed to open update and/or close program.\r\n");
                    return;
                }
            }
        }

        /// <summary>
        /// Same flow as CheckForUpdatesFirmware but for files ending in "_rem.enc", and
        /// _fileLocationFw is not cleared before the prompt. So after a No,
        /// ReturnFirmwareFileLocation still gives whatever the local scan set. It returns true when
        /// a newer local file exists and the FTP has nothing newer, or when the FTP had newer
        /// firmware and DownloadFW succeeded.
        /// </summary>
        public bool CheckForUpdatesFirmwareRemote(string question, string title, string folder)
        {
            _newestVersionExistsFW = false;
            _newFWinFtp = false;
            _versionOldFW = _firmwareVersion;
            _fileStartFW = _firmwareFileName + "_";
            _fileEndFW = "_rem.enc";
            _remoteFile = true;

            // The order matters. The local scan first raises _versionOldFW to the best local
            // version, so the FTP scan only flags files newer than what is already on disk. The
            // FTP scan also resets _localPath and sets _logFilePath, which DownloadFW uses for
            // logging.
            CheckForUpdatesFirmwareLocal();
            CheckForUpdatesFirmwareFTP(folder);

            if (_newFWinFtp)
            {
                if (MessageBox.Show(question, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    _newestVersionExistsFW = DownloadFW();
                else
                    _newestVersionExistsFW = false;
            }

            if (_newestVersionExistsFW)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Standard ".enc" firmware check. When the FTP holds nothing newer, the result comes from
        /// the local scan alone: true with the local file's path available. When the FTP holds
        /// something newer, the result is the user's answer combined with the DownloadFW outcome.
        /// </summary>
        public bool CheckForUpdatesFirmware(string question, string title, string folder)
        {
            _newestVersionExistsFW = false;
            _newFWinFtp = false;
            _versionOldFW = _firmwareVersion;
            _fileStartFW = _firmwareFileName + "_";
            _fileEndFW = ".enc";
            _remoteFile = false;

            CheckForUpdatesFirmwareLocal();
            CheckForUpdatesFirmwareFTP(folder);

            if (_newFWinFtp)
            {
                // Once newer firmware is found on the FTP, a newer local file is no longer
                // offered. The location becomes "" on No, or the saved file's path after a
                // verified download.
                _fileLocationFw = "";
                if (MessageBox.Show(question, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    _newestVersionExistsFW = DownloadFW();
                else
                    _newestVersionExistsFW = false;
            }

            if (_newestVersionExistsFW)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Four-digit firmware with ".prg" files. The local scan creates its application folder
        /// when missing, and an empty directory makes the FTP scan use "GV14Fw/" under the root.
        /// </summary>
        public bool CheckForUpdatesFirmwareGV14(string question, string title, string directory)
        {
            _newestVersionExistsFW = false;
            _newFWinFtp = false;
            _versionOldFW = _firmwareVersion;
            _fileEndFW = ".prg";
            _fileStartFW = _firmwareFileName + "_";

            CheckForUpdatesFirmwareLocalGV14();
            CheckForUpdatesFirmwareFTPGV14(directory);

            if (_newFWinFtp)
            {
                DialogResult dialogResult = MessageBox.Show(question, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                    _newestVersionExistsFW = DownloadFW();
                else
                    _newestVersionExistsFW = false;
            }

            if (_newestVersionExistsFW)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Like CheckForUpdatesFirmwareGV14 but with a caller-given suffix. The local scan uses a
        /// folder named by the part of the firmware name before its first '_'.
        /// </summary>
        public bool CheckForUpdatesFirmwareGV14WithEnd(string question, string title, string directory, string fileEnd)
        {
            _newestVersionExistsFW = false;
            _newFWinFtp = false;
            _versionOldFW = _firmwareVersion;
            _fileEndFW = fileEnd;
            _fileStartFW = _firmwareFileName + "_";

            CheckForUpdatesFirmwareLocalGV14WithEnd();
            CheckForUpdatesFirmwareFTPGV14(directory);

            if (_newFWinFtp)
            {
                // This prompt uses the WPF message box rather than the WinForms one, with No as
                // the default result and the DefaultDesktopOnly option.
                System.Windows.MessageBoxResult dialogResult = System.Windows.MessageBox.Show(question, title, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No, System.Windows.MessageBoxOptions.DefaultDesktopOnly);
                if (dialogResult == System.Windows.MessageBoxResult.Yes)
                    _newestVersionExistsFW = DownloadFW();
                else
                    _newestVersionExistsFW = false;
            }

            if (_newestVersionExistsFW)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Only meaningful after one of the firmware checks. It returns the stored field unchanged,
        /// which may be null on a fresh instance.
        /// </summary>
        public string ReturnFirmwareFileLocation()
        {
            return _fileLocationFw;
        }

        /// <summary>
        /// Lists "&lt;root&gt;&lt;folder&gt;" on the FTP, collects firmware and checksum versions,
        /// and keeps the highest version with a checksum that beats _versionOldFW. When one is
        /// found, it sets _newFWinFtp and the four name and URL fields for DownloadFW. Listing or
        /// logging failures return silently, leaving the flags as they were.
        /// </summary>
        public void CheckForUpdatesFirmwareFTP(string folder)
        {
            List<string> allFileNames = new List<string>();
            List<string> allMD5Names = new List<string>();
            _localPath = Path.GetDirectoryName(Application.ExecutablePath);
            // For firmware "AB" this gives "\ABFirmwareUpdateFtp.log".
            _logFilePath = "\\" + _firmwareFileName + "FirmwareUpdateFtp.log";
            if (doLog)
            {
                try
                {
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Update sequence starting...\r\n");
                }
                catch
                {
                    try
                    {
                        _localPath = Path.GetTempPath();
                        File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Update sequence starting...\r\n");
                    }
                    catch
                    {
                        return;
                    }
                }
            }

            // The path is reset before appending, so an empty folder lists the root. The folder is
            // appended as given, so it needs its own trailing slash, as in "fw/".
            _fttpPath = _fttpRootPath;
            if (folder != "")
            {
                _fttpPath += folder;
            }

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(_fttpPath);
            request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            request.Credentials = new NetworkCredential(_fttpLogin, _fttpPasword);
            FtpWebResponse fileResponse = null;
            try
            {
                fileResponse = (FtpWebResponse)request.GetResponse();
                Stream listResponse = fileResponse.GetResponseStream();
                StreamReader listReader = new StreamReader(listResponse);
                string fileAndDirectoryName;
                while ((fileAndDirectoryName = listReader.ReadLine()) != null)
                {
                    // Same parsing as CheckForUpdates, with the firmware prefix and suffix. With
                    // prefix "AB_" and suffix ".enc", "AB_010203.enc" yields "010203".
                    if (fileAndDirectoryName.Contains(_fileStartFW) && fileAndDirectoryName.Contains(_fileEndFW))
                    {
                        int versionStart = fileAndDirectoryName.IndexOf(_fileStartFW, 0) + _fileStartFW.Length;
                        int versionEnd = fileAndDirectoryName.IndexOf(_fileEndFW, versionStart);
                        allFileNames.Add(fileAndDirectoryName.Substring(versionStart, versionEnd - versionStart));
                    }
                    else if (fileAndDirectoryName.Contains(_fileStartFW) && fileAndDirectoryName.Contains(_fileEndMD5FW))
                    {
                        int versionStart = fileAndDirectoryName.IndexOf(_fileStartFW, 0) + _fileStartFW.Length;
                        int versionEnd = fileAndDirectoryName.IndexOf(_fileEndMD5FW, versionStart);
                        allMD5Names.Add(fileAndDirectoryName.Substring(versionStart, versionEnd - versionStart));
                    }
                }
                listReader.Dispose();
            }
            catch
            {
                if (fileResponse != null)
                    fileResponse.Close();
                if (doLog)
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Failed to connect to Update server's FTP\r\n");
                return;
            }
            fileResponse.Close();

            if (allFileNames.Count == 0)
            {
                if (doLog)
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   No update available\r\n");
                return;
            }

            if (allMD5Names.Count == 0)
            {
                if (doLog)
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   No md5 available\r\n");
                return;
            }
            
            foreach (string fileVersion in allFileNames)
            {
                if (allMD5Names.Contains(fileVersion))
                {
                    // Six-digit versions are compared as three two-digit pairs from the left.
                    // Example: with the bar at "010203", "010300" wins on the second pair (02 <
                    // 03), while "010202" loses on the third. Substring and Convert.ToInt32 throw
                    // on short or non-digit text, and nothing here catches that.
                    if (Convert.ToInt32(_versionOldFW.Substring(0, 2)) < Convert.ToInt32(fileVersion.Substring(0, 2)))
                    {
                        _newestVersionExistsFW = true;
                        _newFWinFtp = true;
                        _versionOldFW = fileVersion;
                        _newVersionFileFtpPath = _fttpPath + _fileStartFW + fileVersion + _fileEndFW;
                        _newVersionFile = _fileStartFW + fileVersion + _fileEndFW;
                        _newVersionFileFtpPathMD5 = _fttpPath + _fileStartFW + fileVersion + _fileEndMD5FW;
                        _newVersionFileMD5 = _fileStartFW + fileVersion + _fileEndMD5FW;
                    }
                    else if (Convert.ToInt32(_versionOldFW.Substring(0, 2)) == Convert.ToInt32(fileVersion.Substring(0, 2)) && Convert.ToInt32(_versionOldFW.Substring(2, 2)) < Convert.ToInt32(fileVersion.Substring(2, 2)))
                    {
                        _newestVersionExistsFW = true;
                        _newFWinFtp = true;
                        _versionOldFW = fileVersion;
                        _newVersionFileFtpPath = _fttpPath + _fileStartFW + fileVersion + _fileEndFW;
                        _newVersionFile = _fileStartFW + fileVersion + _fileEndFW;
                        _newVersionFileFtpPathMD5 = _fttpPath + _fileStartFW + fileVersion + _fileEndMD5FW;
                        _newVersionFileMD5 = _fileStartFW + fileVersion + _fileEndMD5FW;
                    }
                    else if (Convert.ToInt32(_versionOldFW.Substring(0, 2)) == Convert.ToInt32(fileVersion.Substring(0, 2)) && Convert.ToInt32(_versionOldFW.Substring(2, 2)) == Convert.ToInt32(fileVersion.Substring(2, 2)) && Convert.ToInt32(_versionOldFW.Substring(4, 2)) < Convert.ToInt32(fileVersion.Substring(4, 2)))
                    {
                        _newestVersionExistsFW = true;
                        _newFWinFtp = true;
                        _versionOldFW = fileVersion;
                        _newVersionFileFtpPath = _fttpPath + _fileStartFW + fileVersion + _fileEndFW;
                        _newVersionFile = _fileStartFW + fileVersion + _fileEndFW;
                        _newVersionFileFtpPathMD5 = _fttpPath + _fileStartFW + fileVersion + _fileEndMD5FW;
                        _newVersionFileMD5 = _fileStartFW + fileVersion + _fileEndMD5FW;
                    }
                }
                else if (doLog)
                {
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Found version " + fileVersion + ", but no MD5 for this file.\r\n");
                }
                
                // Because this sits inside the loop, the line is written once per listed version
                // examined while nothing newer has been found, not once per check.
                if (!_newFWinFtp && doLog)
                {
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "No new firmware version in FTP.\r\n");
                }
            }
        }

        /// <summary>
        /// Same as CheckForUpdatesFirmwareFTP except for the default folder and the comparison:
        /// versions are four digits compared as one number, and a candidate must have the same
        /// length as the current bar.
        /// </summary>
        public void CheckForUpdatesFirmwareFTPGV14(string directory)
        {
            List<string> allFileNames = new List<string>();
            List<string> allMD5Names = new List<string>();
            _localPath = Path.GetDirectoryName(Application.ExecutablePath);
            _logFilePath = "\\" + _firmwareFileName + "FirmwareUpdateFtp.log";
            if (doLog)
            {
                try
                {
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Update sequence starting...\r\n");
                }
                catch
                {
                    try
                    {
                        _localPath = Path.GetTempPath();
                        File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Update sequence starting...\r\n");
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            
            _fttpPath = _fttpRootPath;
            // An empty directory lists "GV14Fw/" under the root. Otherwise the given directory,
            // with its own trailing slash, is used instead.
            if (directory == "")
                _fttpPath += "GV14Fw/";
            else
                _fttpPath += directory;
            

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(_fttpPath);
            request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            request.Credentials = new NetworkCredential(_fttpLogin, _fttpPasword);
            FtpWebResponse fileResponse = null;
            try
            {
                fileResponse = (FtpWebResponse)request.GetResponse();
                Stream listResponse = fileResponse.GetResponseStream();
                StreamReader listReader = new StreamReader(listResponse);
                string fileAndDirectoryName;
                while ((fileAndDirectoryName = listReader.ReadLine()) != null)
                {
                    if (fileAndDirectoryName.Contains(_fileStartFW) && fileAndDirectoryName.Contains(_fileEndFW))
                    {
                        int versionStart = fileAndDirectoryName.IndexOf(_fileStartFW, 0) + _fileStartFW.Length;
                        int versionEnd = fileAndDirectoryName.IndexOf(_fileEndFW, versionStart);
                        allFileNames.Add(fileAndDirectoryName.Substring(versionStart, versionEnd - versionStart));
                    }
                    else if (fileAndDirectoryName.Contains(_fileStartFW) && fileAndDirectoryName.Contains(_fileEndMD5FW))
                    {
                        int versionStart = fileAndDirectoryName.IndexOf(_fileStartFW, 0) + _fileStartFW.Length;
                        int versionEnd = fileAndDirectoryName.IndexOf(_fileEndMD5FW, versionStart);
                        allMD5Names.Add(fileAndDirectoryName.Substring(versionStart, versionEnd - versionStart));
                    }
                }
                listReader.Dispose();
            }
            catch
            {
                if (fileResponse != null)
                    fileResponse.Close();
                if (doLog)
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Failed to connect to Update server's FTP\r\n");
                return;
            }
            fileResponse.Close();

            if (allFileNames.Count == 0)
            {
                if (doLog)
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   No update available\r\n");
                return;
            }

            if (allMD5Names.Count == 0)
            {
                if (doLog)
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   No md5 available\r\n");
                return;
            }
            
            foreach (string fileVersion in allFileNames)
            {
                if (allMD5Names.Contains(fileVersion))
                {
                    // Example: with the bar at "0012", "0015" wins (12 < 15), while "00150" is
                    // skipped because its length differs.
                    if (_versionOldFW.Length == fileVersion.Length && Convert.ToInt32(_versionOldFW.Substring(0, 4)) < Convert.ToInt32(fileVersion.Substring(0, 4)))
                    {
                        _newestVersionExistsFW = true;
                        _newFWinFtp = true;
                        _versionOldFW = fileVersion;
                        _newVersionFileFtpPath = _fttpPath + _fileStartFW + fileVersion + _fileEndFW;
                        _newVersionFile = _fileStartFW + fileVersion + _fileEndFW;
                        _newVersionFileFtpPathMD5 = _fttpPath + _fileStartFW + fileVersion + _fileEndMD5FW;
                        _newVersionFileMD5 = _fileStartFW + fileVersion + _fileEndMD5FW;
                    }
                }
                else if (doLog)
                {
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Found version " + fileVersion + ", but no MD5 for this file.\r\n");
                }

                if (!_newFWinFtp && doLog)
                {
                    File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "No new firmware version in FTP.\r\n");
                }
            }
        }

        /// <summary>
        /// Scans two folders for newer ".enc" firmware files: "&lt;exe
        /// folder&gt;\Firmwares\&lt;name&gt;\", then the registry folder or a fixed default under
        /// C:\. The same rising bar carries across both folders and into the later FTP scan.
        /// _fileLocationFw changes only when something newer is found; otherwise it keeps its
        /// previous value.
        /// </summary>
        public void CheckForUpdatesFirmwareLocal()
        {
            bool versionExist = false;
            string versionNew;
            int i;
            
            _localPath = Path.GetDirectoryName(Application.ExecutablePath);

            if (Directory.Exists(_localPath + "\\Firmwares\\" + _firmwareFileName))
            {
                // The pattern is "*" plus the suffix. With ".enc", names ending in "_rem.enc" also
                // match and pass the "enc" test below.
                string[] filePaths = Directory.GetFiles(_localPath + "\\Firmwares\\" + _firmwareFileName + "\\", "*" + _fileEndFW);

                foreach (string file in filePaths)
                {
                    // For name "AB", a file name needs at least 13 characters, such as
                    // "AB_010203.enc". The version is the six characters after the name and one
                    // more character, which is not compared with '_'.
                    if (Path.GetFileName(file).Length >= (_firmwareFileName.Length + 11)) //name + 1 "_" + 6(version) + 4 (end = ".enc");
                    {
                        if (Path.GetFileName(file).Substring(0, _firmwareFileName.Length) != _firmwareFileName) continue;
                        if (Path.GetFileName(file).Substring(Path.GetFileName(file).Length - 3, 3) != "enc") continue;
                        {
                            versionNew = Path.GetFileName(file).Substring(_firmwareFileName.Length + 1, 6);
                            // Files whose six version characters do not parse as an integer are
                            // skipped.
                            if (int.TryParse(versionNew, out i))
                            {
                                if (Convert.ToInt32(_versionOldFW.Substring(0, 2)) < Convert.ToInt32(versionNew.Substring(0, 2)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    // A local path goes into the URL field here. DownloadFW never
                                    // reads it, because _newFWinFtp stays false unless the FTP
                                    // scan later overwrites these fields.
                                    _newVersionFileFtpPath = _localPath + "\\Firmwares\\" + _firmwareFileName + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                                else if (Convert.ToInt32(_versionOldFW.Substring(0, 2)) == Convert.ToInt32(versionNew.Substring(0, 2)) && Convert.ToInt32(_versionOldFW.Substring(2, 2)) < Convert.ToInt32(versionNew.Substring(2, 2)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    _newVersionFileFtpPath = _localPath + "\\Firmwares\\" + _firmwareFileName + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                                else if (Convert.ToInt32(_versionOldFW.Substring(0, 2)) == Convert.ToInt32(versionNew.Substring(0, 2)) && Convert.ToInt32(_versionOldFW.Substring(2, 2)) == Convert.ToInt32(versionNew.Substring(2, 2)) && Convert.ToInt32(_versionOldFW.Substring(4, 2)) < Convert.ToInt32(versionNew.Substring(4, 2)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    _newVersionFileFtpPath = _localPath + "\\Firmwares\\" + _firmwareFileName + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                            }
                        }
                    }
                }
            }

            // Registry.GetValue returns null when the key or value is missing, and then a fixed
            // default folder is used. DownloadFW writes the folder the user saved to into this
            // same value, so the next scan looks where the last firmware was saved.
            _localPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Mivotor\MivotorConfig", "MivotorConfigFWPath", null);
            if (_localPath == null)
            {
                _localPath = "C:\\MivotorConfig\\Firmwares\\" + _firmwareFileName;
            }
            if (Directory.Exists(_localPath))
            {
                string[] filePaths = Directory.GetFiles(_localPath + "\\", "*" + _fileEndFW);
                
                foreach (string file in filePaths)
                {
                    if (Path.GetFileName(file).Length >= (_firmwareFileName.Length + 11)) //name + 1 "_" + 6(version) + 4 (end = ".enc");
                    {
                        if (Path.GetFileName(file).Substring(0, _firmwareFileName.Length) != _firmwareFileName) continue;
                        if (Path.GetFileName(file).Substring(Path.GetFileName(file).Length - 3, 3) != "enc") continue;
                        {
                            versionNew = Path.GetFileName(file).Substring(_firmwareFileName.Length + 1, 6);
                            if (int.TryParse(versionNew, out i))
                            {
                                if (Convert.ToInt32(_versionOldFW.Substring(0, 2)) < Convert.ToInt32(versionNew.Substring(0, 2)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    _newVersionFileFtpPath = _localPath + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                                else if (Convert.ToInt32(_versionOldFW.Substring(0, 2)) == Convert.ToInt32(versionNew.Substring(0, 2)) && Convert.ToInt32(_versionOldFW.Substring(2, 2)) < Convert.ToInt32(versionNew.Substring(2, 2)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    _newVersionFileFtpPath = _localPath + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                                else if (Convert.ToInt32(_versionOldFW.Substring(0, 2)) == Convert.ToInt32(versionNew.Substring(0, 2)) && Convert.ToInt32(_versionOldFW.Substring(2, 2)) == Convert.ToInt32(versionNew.Substring(2, 2)) && Convert.ToInt32(_versionOldFW.Substring(4, 2)) < Convert.ToInt32(versionNew.Substring(4, 2)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    _newVersionFileFtpPath = _localPath + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                            }
                        }
                    }
                }
            }

            // The location is recorded only when a newer local file was found.
            if (versionExist)
            {
                _fileLocationFw = _newVersionFileFtpPath;
            }
        }

        /// <summary>
        /// Four-digit variant of the local scan. It creates "&lt;exe
        /// folder&gt;\Firmwares\&lt;name&gt;" when missing; if creation fails, only that folder is
        /// skipped and the registry folder is still scanned. File names must have exactly the
        /// expected length, and versions are compared as one number.
        /// </summary>
        public void CheckForUpdatesFirmwareLocalGV14()
        {
            bool versionExist = false;
            string versionNew;
            int i;
            bool AppCheckFWFolderState = true;

            _localPath = Path.GetDirectoryName(Application.ExecutablePath);
            
            if (!Directory.Exists(_localPath + "\\Firmwares\\" + _firmwareFileName))
            {
                try
                {
                    Directory.CreateDirectory(_localPath + "\\Firmwares\\" + _firmwareFileName);
                }
                catch
                {
                    AppCheckFWFolderState = false;
                }
            }

            if (AppCheckFWFolderState)
            {
                string[] filePaths = Directory.GetFiles(_localPath + "\\Firmwares\\" + _firmwareFileName + "\\", "*" + _fileEndFW);

                foreach (string file in filePaths)
                {
                    // For name "AB" with suffix ".prg", the file name must be exactly 11
                    // characters, such as "AB_0012.prg", giving version "0012".
                    if (Path.GetFileName(file).Length == (_firmwareFileName.Length + 9)) //name + 1 "_" + 4(version) + 4 (end);
                    {
                        if (Path.GetFileName(file).Substring(0, _firmwareFileName.Length) != _firmwareFileName) continue;
                        if (Path.GetFileName(file).Substring(Path.GetFileName(file).Length - 4, 4) != _fileEndFW) continue;
                        {
                            versionNew = Path.GetFileName(file).Substring(_firmwareFileName.Length + 1, 4);
                            if (int.TryParse(versionNew, out i))
                            {
                                // In this first folder the bar must also have four characters. The
                                // second folder's test below does not compare lengths.
                                if (_versionOldFW.Length == versionNew.Length && Convert.ToInt32(_versionOldFW.Substring(0, 4)) < Convert.ToInt32(versionNew.Substring(0, 4)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    _newVersionFileFtpPath = _localPath + "\\Firmwares\\" + _firmwareFileName + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                            }
                        }
                    }
                }
            }

            // Same registry lookup and fixed default folder as in the .enc scan.
            _localPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Mivotor\MivotorConfig", "MivotorConfigFWPath", null);
            if (_localPath == null)
            {
                _localPath = "C:\\MivotorConfig\\Firmwares\\" + _firmwareFileName;
            }
            if (Directory.Exists(_localPath))
            {
                string[] filePaths = Directory.GetFiles(_localPath + "\\", "*" + _fileEndFW);

                foreach (string file in filePaths)
                {
                    if (Path.GetFileName(file).Length == (_firmwareFileName.Length + 9)) //name + 1 "_" + 4(version) + 4 (end);
                    {
                        if (Path.GetFileName(file).Substring(0, _firmwareFileName.Length) != _firmwareFileName) continue;
                        if (Path.GetFileName(file).Substring(Path.GetFileName(file).Length - 4, 4) != _fileEndFW) continue;
                        {
                            versionNew = Path.GetFileName(file).Substring(_firmwareFileName.Length + 1, 4);
                            if (int.TryParse(versionNew, out i))
                            {
                                if (Convert.ToInt32(_versionOldFW.Substring(0, 4)) < Convert.ToInt32(versionNew.Substring(0, 4)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    _newVersionFileFtpPath = _localPath + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                            }
                        }
                    }
                }
            }

            if (versionExist)
            {
                _fileLocationFw = _newVersionFileFtpPath;
            }
        }
        /// <summary>
        /// Like CheckForUpdatesFirmwareLocalGV14 but with a suffix of any length. The folders use
        /// the firmware name only up to its first '_'. Example: name "AB_X" with suffix ".bin"
        /// scans "Firmwares\AB" and accepts "AB_X_0012.bin", 4 + 5 + 4 = 13 characters.
        /// </summary>
        public void CheckForUpdatesFirmwareLocalGV14WithEnd()
        {
            bool versionExist = false;
            string versionNew;
            int i;
            bool AppCheckFWFolderState = true;

            _localPath = Path.GetDirectoryName(Application.ExecutablePath);
            
            if (!Directory.Exists(_localPath + "\\Firmwares\\" + _firmwareFileName.Split('_')[0]))
            {
                try
                {
                    Directory.CreateDirectory(_localPath + "\\Firmwares\\" + _firmwareFileName.Split('_')[0]);
                }
                catch
                {
                    AppCheckFWFolderState = false;
                }
            }
            
            if (AppCheckFWFolderState)
            {
                string[] filePaths = Directory.GetFiles(_localPath + "\\Firmwares\\" + _firmwareFileName.Split('_')[0] + "\\", "*" + _fileEndFW);

                foreach (string file in filePaths)
                {
                    // The expected length is name plus '_' plus four version digits, plus the
                    // suffix length. The file must start with the full firmware name, not just the
                    // folder part.
                    if(Path.GetFileName(file).Length == (_firmwareFileName.Length + 5 + _fileEndFW.Length))// name + 1 "_" + 4(version) + end
                    {
                        if (Path.GetFileName(file).Substring(0, _firmwareFileName.Length) != _firmwareFileName) continue;
                        if (Path.GetFileName(file).Substring(Path.GetFileName(file).Length - _fileEndFW.Length, _fileEndFW.Length) != _fileEndFW) continue;
                        {
                            versionNew = Path.GetFileName(file).Substring(_firmwareFileName.Length + 1, 4);
                            if (int.TryParse(versionNew, out i))
                            {
                                if (Convert.ToInt32(_versionOldFW.Substring(0, 4)) < Convert.ToInt32(versionNew.Substring(0, 4)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    _newVersionFileFtpPath = _localPath + "\\Firmwares\\" + _firmwareFileName.Split('_')[0] + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                            }
                        }
                    }
                }
            }

            _localPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Mivotor\MivotorConfig", "MivotorConfigFWPath", null);
            if (_localPath == null)
            {
                _localPath = "C:\\MivotorConfig\\Firmwares\\" + _firmwareFileName.Split('_')[0];
            }
            if (Directory.Exists(_localPath))
            {
                string[] filePaths = Directory.GetFiles(_localPath + "\\", "*" + _fileEndFW);
                
                foreach (string file in filePaths)
                {
                    if (Path.GetFileName(file).Length == (_firmwareFileName.Length + 5 + _fileEndFW.Length)) // name + 1 "_" + 4(version) + end
                    {
                        if (Path.GetFileName(file).Substring(0, _firmwareFileName.Length) != _firmwareFileName) continue;
                        if (Path.GetFileName(file).Substring(Path.GetFileName(file).Length - _fileEndFW.Length, _fileEndFW.Length) != _fileEndFW) continue;
                        {
                            versionNew = Path.GetFileName(file).Substring(_firmwareFileName.Length + 1, 4);
                            if (int.TryParse(versionNew, out i))
                            {
                                if (Convert.ToInt32(_versionOldFW.Substring(0, 4)) < Convert.ToInt32(versionNew.Substring(0, 4)))
                                {
                                    _newestVersionExistsFW = true;
                                    versionExist = true;
                                    _versionOldFW = versionNew;
                                    _newVersionFileFtpPath = _localPath + "\\" + Path.GetFileName(file);
                                    _newVersionFile = _fileStartFW + versionNew + _fileEndFW;
                                }
                            }
                        }
                    }
                }
            }

            if (versionExist)
            {
                _fileLocationFw = _newVersionFileFtpPath;
            }
        }

        /// <summary>
        /// Needs a prior FTP scan that set the checksum and firmware URLs. It fetches the checksum,
        /// asks where to save the file, records that folder in the registry, downloads and compares
        /// hashes. It returns true only when the saved file's hash matches; a cancelled dialog also
        /// clears _newestVersionExistsFW.
        /// </summary>
        public bool DownloadFW()
        {
            string downloadedMD5String;
            string downloadedFileMD5String;
            using (WebClient ftpWebClient = new WebClient())
            {
                //Find md5
                try
                {
                    ftpWebClient.Credentials = new NetworkCredential(_fttpLogin, _fttpPasword);
                    // A failed checksum download returns false before any dialog is shown.
                    byte[] downloadData = ftpWebClient.DownloadData(_newVersionFileFtpPathMD5);
                    downloadedMD5String = System.Text.Encoding.UTF8.GetString(downloadData).Trim().ToLower();
                }
                catch
                {
                    if (doLog)
                        File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Failed to download MD5 file.\r\n");
                    return false;
                }
            }
            
            // Start folder for the save dialog: the registry folder, or a default that uses the
            // full firmware name. If that folder cannot be created, "C:\" is used, but only as the
            // dialog's starting point.
            string newVersionLocalPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Mivotor\MivotorConfig", "MivotorConfigFWPath", null);
            if(newVersionLocalPath == null)
            {
                newVersionLocalPath = "C:\\MivotorConfig\\Firmwares\\" + _firmwareFileName;
            }
            if (!Directory.Exists(newVersionLocalPath))
            {
                try
                {
                    Directory.CreateDirectory(newVersionLocalPath);
                }
                catch
                {
                    if (doLog)
                        File.AppendAllText(_localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   There is no Update folder, and program failed to create it.\r\n");
                    newVersionLocalPath = "C:\\";
                }
            }
            

            // This is the WPF save dialog, whose ShowDialog returns a nullable bool. Only true
            // counts as a chosen file; false or null are treated as a cancel.
            Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog1.FileName = _newVersionFile;
            saveFileDialog1.DefaultExt = _fileEndFW;
            // With suffix ".enc" the filter reads "Configuration file (.enc)|*.enc".
            saveFileDialog1.Filter = "Configuration file (" + _fileEndFW + ")|*" + _fileEndFW;
            saveFileDialog1.InitialDirectory = newVersionLocalPath;
            bool? result = saveFileDialog1.ShowDialog();
            if (result == true)
            {
                // Save document

                newVersionLocalPath = saveFileDialog1.FileName;
                _fileLocationFw = newVersionLocalPath;

                Microsoft.Win32.RegistryKey key;
                // CreateSubKey opens the key or creates it. Storing the chosen directory makes it
                // the second folder scanned locally next time and the dialog's next starting
                // folder.
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Mivotor").CreateSubKey("MivotorConfig");
                string mivotorConfigDirectory = Path.GetDirectoryName(saveFileDialog1.FileName);
                key.SetValue("MivotorConfigFWPath", mivotorConfigDirectory); //Changes registry
                key.Close();
            }
            else
            {
                _newestVersionExistsFW = false;
                return false;
            }

            using (WebClient myWebClient = new WebClient())
            {
                //Download
                try
                {
                    myWebClient.Credentials = new NetworkCredential(_fttpLogin, _fttpPasword);
                    // Reads the FTP URL set by the FTP scan and writes the file to the path the
                    // user picked, overwriting any file already there.
                    byte[] downloadData = myWebClient.DownloadData(_newVersionFileFtpPath);
                    using (FileStream fs = File.Create(newVersionLocalPath))
                    {
                        fs.Write(downloadData, 0, downloadData.Length);
                        fs.Close();
                    }
                }
                catch
                {
                    if (doLog)
                        File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   Failed to download update file.\r\n");
                    return false;
                }

                //Check MD5
                using (var md5 = MD5.Create())
                {
                    // The hash step is outside any try block, so an error reading the saved file
                    // goes to the caller.
                    using (var stream = File.OpenRead(newVersionLocalPath))
                    {
                        downloadedFileMD5String = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
                    }
                }
                // On a mismatch the saved file is deleted (delete errors ignored), the location is
                // cleared, both hashes are logged, and the method returns false.
                if(!downloadedFileMD5String.Equals(downloadedMD5String))
                {
                    try
                    {
                        File.Delete(newVersionLocalPath);
                    }
                    catch
                    {
                    }
                    _fileLocationFw = "";
                    if (doLog)
                    {
                        File.AppendAllText(_localPath + _logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   This file's MD5 do not match MD5 from ftp.\r\n");
                        File.AppendAllText(_localPath + _logFilePath, "File's MD5: " + downloadedFileMD5String + "\r\n");
                        File.AppendAllText(_localPath + _logFilePath, "MD5 from ftp: " + downloadedMD5String + "\r\n");
                    }
                    return false;
                }
                if (doLog)
                    File.AppendAllText(_localPath + _logFilePath, "FW successfully downloaded\r\n");
                // The location is set again here after the earlier assignment, so after success it
                // points at the verified file.
                _fileLocationFw = newVersionLocalPath;
                return true;
            }
        }
    }
}
