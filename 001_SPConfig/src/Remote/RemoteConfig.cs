using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Controls;

namespace SPConfig.Remote
{
    /// <summary>
    /// Talks to a module through the cloud service instead of USB. The service takes a token
    /// (POST "token"), tells whether the device is online (GET "is_connected?partial_uid=...")
    /// and hands a request line to the device (POST "control_device"). The request line and the
    /// reply lines are those of the USB link (ModuleLink). The device is addressed by PartialUid
    /// and CloudAccessCode.
    /// </summary>
    public static class RemoteConfig
    {
        public static string ServiceAddress = "http://127.0.0.1:8080/";
        public static string PartialUid = "";
        public static string CloudAccessCode = "";
        /// <summary>
        /// Password for the time requests, whose callers pass none; the module's default.
        /// </summary>
        public static string Password = "123456";

        private const int defaultTimeout = 5000;
        private const int readBlockSize = 1024;
        /// <summary>
        /// The module's numbers for reading and writing the user list, as the callers pass them;
        /// on the link they are "UR" and "UW".
        /// </summary>
        private const int readUserListCommand = 9;
        private const int writeUserListCommand = 11;
        private static string token;
        private static readonly JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        public static bool IsConnected()
        {
            try
            {
                IsConnectedResponse response = serializer.Deserialize<IsConnectedResponse>(
                    Send("GET", "is_connected?partial_uid=" + Uri.EscapeDataString(PartialUid), null, defaultTimeout));
                return response != null && response.error == null && response.is_connected;
            }
            catch (Exception)
            {
                token = null;
                return false;
            }
        }

        /// <summary>
        /// The module's clock as "TIM:yyyy-MM-dd HH:mm:ss"; null when no try gets it.
        /// </summary>
        public static string G16GetTime(int timeout, int tries)
        {
            string reply = null;
            for (int i = 0; i < tries && reply == null; i++)
            {
                reply = Exchange("TR", Password, 0, null, timeout);
            }
            return reply != null && reply.StartsWith("TIM:") ? reply : null;
        }

        /// <summary>
        /// Sets the module's clock (data = ASCII "yyyy-MM-dd HH:mm:ss") and gives the clock read
        /// back after it, or null when the write fails.
        /// </summary>
        public static string G16SetTime(byte[] data)
        {
            if (ModuleLink.ParseData(Exchange("TW", Password, 0, data, defaultTimeout)) == null)
            {
                return null;
            }
            return G16GetTime(defaultTimeout, 1);
        }

        public static byte[] ReadFromModuleG16(Label lblStatus, string password, int blockCount, int command, int startBlock, int percentWhenDone)
        {
            return Read(password, blockCount, command, startBlock, percentWhenDone, percent => ShowProgress(lblStatus, percent));
        }

        public static bool WriteToModuleG16At(Label lblStatus, byte[] data, string password, int blockCount, int command, int startBlock, int percentWhenDone, int blockSize)
        {
            return Write(data, password, blockCount, command, startBlock, percentWhenDone, blockSize, percent => ShowProgress(lblStatus, percent));
        }

        private static void ShowProgress(Label lblStatus, int percent)
        {
            lblStatus.Dispatcher.Invoke(new Action(() => lblStatus.Content = percent + "%"));
        }

        /// <summary>
        /// Reads the user list (command 9) and gives blockCount blocks of 1024 bytes of it from
        /// startBlock on (fewer when the memory ends before), or null. progress gets 0 at the start
        /// and percentWhenDone at the end.
        /// </summary>
        public static byte[] Read(string password, int blockCount, int command, int startBlock, int percentWhenDone, Action<int> progress)
        {
            if (command != readUserListCommand)
            {
                return null;
            }
            progress(0);
            byte[] memory = ModuleLink.ParseData(Exchange("UR", password, 0, null, defaultTimeout));
            if (memory == null)
            {
                return null;
            }
            int start = Math.Min(startBlock * readBlockSize, memory.Length);
            byte[] data = new byte[Math.Min(blockCount * readBlockSize, memory.Length - start)];
            Array.Copy(memory, start, data, 0, data.Length);
            progress(percentWhenDone);
            return data;
        }

        /// <summary>
        /// Writes data into the user list (command 11) from block startBlock (of blockSize
        /// bytes) on: the blockCount whole blocks and the part block after them. What lies before
        /// startBlock is read first and kept. progress gets 0 at the start and percentWhenDone at
        /// the end.
        /// </summary>
        public static bool Write(byte[] data, string password, int blockCount, int command, int startBlock, int percentWhenDone, int blockSize, Action<int> progress)
        {
            if (data == null || command != writeUserListCommand)
            {
                return false;
            }
            progress(0);
            int start = startBlock * blockSize;
            int length = Math.Min(data.Length, (blockCount + 1) * blockSize);
            byte[] memory = new byte[start + length];
            if (start > 0)
            {
                byte[] before = ModuleLink.ParseData(Exchange("UR", password, 0, null, defaultTimeout));
                if (before == null)
                {
                    return false;
                }
                Array.Copy(before, memory, Math.Min(start, before.Length));
            }
            Array.Copy(data, 0, memory, start, length);
            if (ModuleLink.ParseData(Exchange("UW", password, 0, memory, defaultTimeout)) == null)
            {
                return false;
            }
            progress(percentWhenDone);
            return true;
        }

        /// <summary>
        /// Hands one link request to the device and gives its reply line, or null.
        /// </summary>
        private static string Exchange(string command, string password, int block, byte[] data, int timeout)
        {
            try
            {
                ControlDeviceRequest request = new ControlDeviceRequest
                {
                    partial_uid = PartialUid,
                    request_id = Guid.NewGuid().ToString(),
                    data = ModuleLink.Frame(command, password, block, data),
                    cloud_access_code = CloudAccessCode,
                    response_required = true
                };
                ControlDeviceResponse response = serializer.Deserialize<ControlDeviceResponse>(
                    Send("POST", "control_device", serializer.Serialize(request), timeout));
                if (response == null || response.error != null || response.request_id != request.request_id
                    || response.data == null || response.data.Count == 0)
                {
                    return null;
                }
                return response.data[0];
            }
            catch (Exception)
            {
                token = null;
                return null;
            }
        }

        private static string Send(string method, string path, string body, int timeout)
        {
            if (token == null)
            {
                string credentials = serializer.Serialize(new Dictionary<string, string>
                {
                    { "partial_uid", PartialUid },
                    { "cloud_access_code", CloudAccessCode }
                });
                token = serializer.Deserialize<TokenResponse>(Http("POST", "token", credentials, null, timeout)).token;
            }
            return Http(method, path, body, token, timeout);
        }

        private static string Http(string method, string path, string body, string bearer, int timeout)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(ServiceAddress), path));
            request.Method = method;
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;
            if (bearer != null)
            {
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + bearer;
            }
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/json";
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
