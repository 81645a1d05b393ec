/*
 * Downloads an update file, checks it against an MD5 text and starts it. The caller sets the
 * public fields before showing the form. On Shown, one WebClient first fetches the MD5 text; only
 * when that completes does it fetch the update into inputFilePathTemp. The temp file is then
 * hashed and compared, and on a match it is copied over inputFilePath, deleted and started. Every
 * failure goes through Fail, which removes the temp file, shows the caller's message, logs the
 * reason and closes the form, and closing disposes the client.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace UpdateChecker
{
    public class DownloadBar : Form
    {
        #region PublicVariables
        /// <summary>
        /// True makes a successful start end the whole process with Environment.Exit(0) instead of
        /// only closing this form.
        /// </summary>
        public bool forceClose;
        public string inputFilePath;
        /// <summary>
        /// Download target; the update reaches inputFilePath only after its MD5 matches.
        /// </summary>
        public string inputFilePathTemp;
        public string fttpLogin;
        public string fttpPasword;
        public string newVersionFile;
        public string newVersionFileFtpPath;
        public string newVersionFileMD5;
        public string newVersionFileFtpPathMD5;
        /// <summary>
        /// Fail shows this same text for every failure; the specific reason goes only to the log.
        /// </summary>
        public string errorMessageText;
        public string errorMessageCaption;
        public string localPath;
        public Label label2;
        #endregion PublicVariables

        #region PrivateVariables
        private ProgressBar _progressBar;
        private WebClient _webClient;
        /// <summary>
        /// Set by the first download; it is trimmed and lowercased so that it compares with the
        /// lowercase hex computed in DownloadFileCompleted.
        /// </summary>
        private string _downloadedMD5String;
        private bool _doLog;
        #endregion PrivateVariables

        public DownloadBar(bool doLog)
        {
            _doLog = doLog;

            label2 = new Label();
            label2.AutoSize = false;
            label2.Location = new Point(12, 12);
            label2.Size = new Size(336, 20);

            _progressBar = new ProgressBar();
            _progressBar.Location = new Point(12, 40);
            _progressBar.Size = new Size(336, 23);
            _progressBar.Minimum = 0;
            _progressBar.Maximum = 100;

            ClientSize = new Size(360, 75);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.Add(label2);
            Controls.Add(_progressBar);

            // The work starts on Shown, so the form is visible while the asynchronous downloads
            // run and update its controls.
            Shown += DownloadBar_Shown;
            FormClosed += DownloadBar_FormClosed;
        }

        private void DownloadBar_Shown(object sender, EventArgs e)
        {
            _webClient = new WebClient();
            _webClient.Credentials = new NetworkCredential(fttpLogin, fttpPasword);
            // Both downloads share this client: DownloadDataCompleted answers the MD5 request and
            // DownloadFileCompleted the file request, while progress events come from both.
            _webClient.DownloadDataCompleted += DownloadMD5Completed;
            _webClient.DownloadProgressChanged += DownloadProgressChanged;
            _webClient.DownloadFileCompleted += DownloadFileCompleted;

            try
            {
                // Only starting the request can throw here; network errors arrive later in e.Error
                // of the completed handler.
                _webClient.DownloadDataAsync(new Uri(newVersionFileFtpPathMD5));
            }
            catch
            {
                Fail("Failed to download MD5 file.");
            }
        }

        private void DownloadMD5Completed(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                Fail("Failed to download MD5 file.");
                return;
            }
            // The whole text counts as the hash, so the file must hold nothing but it:
            // "ABC123\r\n" becomes "abc123".
            _downloadedMD5String = System.Text.Encoding.UTF8.GetString(e.Result).Trim().ToLower();

            try
            {
                // The file download starts only here, after the MD5 is known, so the later
                // comparison always has a value to check against.
                _webClient.DownloadFileAsync(new Uri(newVersionFileFtpPath), inputFilePathTemp);
            }
            catch
            {
                Fail("Failed to download update file.");
            }
        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // WebClient reports -1 when the server gives no size; the bar then shows a marquee.
            // The clamp keeps Value in 0..100, since a value outside the bar's range throws.
            if (e.TotalBytesToReceive > 0)
            {
                _progressBar.Style = ProgressBarStyle.Blocks;
                _progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
            }
            else
            {
                _progressBar.Style = ProgressBarStyle.Marquee;
            }
        }

        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                Fail("Failed to download update file.");
                return;
            }
            // The last progress event may report less than 100, so the bar is filled here.
            _progressBar.Style = ProgressBarStyle.Blocks;
            _progressBar.Value = 100;

            //Check MD5
            string downloadedFileMD5String;
            try
            {
                using (var md5 = MD5.Create())
                {
                    using (var stream = File.OpenRead(inputFilePathTemp))
                    {
                        // BitConverter gives uppercase pairs joined by dashes, e.g. "AB-CD";
                        // removing the dashes and lowercasing gives "abcd", the same form as the
                        // downloaded text.
                        downloadedFileMD5String = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
                    }
                }
            }
            catch
            {
                // A file that cannot be read leaves null, which fails the comparison below.
                downloadedFileMD5String = null;
            }
            if (downloadedFileMD5String == null || !downloadedFileMD5String.Equals(_downloadedMD5String))
            {
                Fail("This file's MD5 do not match MD5 from ftp.\r\nFile's MD5: " + downloadedFileMD5String + "\r\nMD5 from ftp: " + _downloadedMD5String);
                return;
            }

            try
            {
                // The true argument overwrites an existing file at inputFilePath. The temp file is
                // deleted before the start, so a later failure leaves only the copy.
                File.Copy(inputFilePathTemp, inputFilePath, true);
                File.Delete(inputFilePathTemp);
                Process.Start(inputFilePath);
            }
            catch
            {
                Fail("Failed to open update and/or close program.");
                return;
            }

            Log("Update " + newVersionFile + " downloaded and started.");
            // Exit ends the process at once, so Close and the FormClosed handler do not run.
            if (forceClose)
                Environment.Exit(0);
            Close();
        }

        /// <summary>
        /// Errors while deleting are ignored, e.g. when the file download never created the temp
        /// file.
        /// </summary>
        private void Fail(string logText)
        {
            try
            {
                File.Delete(inputFilePathTemp);
            }
            catch
            {
            }
            MessageBox.Show(errorMessageText, errorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Log(logText);
            Close();
        }

        private void Log(string text)
        {
            // Without doLog nothing is written; write errors are ignored too, so logging never
            // stops the update.
            if (!_doLog)
                return;
            try
            {
                // One line per entry: a timestamp to the millisecond, three spaces, then the text.
                File.AppendAllText(localPath + "\\UpdateFtp.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   " + text + "\r\n");
            }
            catch
            {
            }
        }

        private void DownloadBar_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The client is set to null after disposal, so a second close does not dispose it
            // again.
            if (_webClient != null)
            {
                _webClient.Dispose();
                _webClient = null;
            }
        }
    }
}
