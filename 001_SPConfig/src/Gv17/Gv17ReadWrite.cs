using System;
using System.Collections.Generic;
using System.Text;
using SPConfig;

namespace SPConfig.TConfig.ChangeConfig.Gv17
{
    /// <summary>
    /// The GV17 module's side of the link: the user list as 128-byte records (UR, UW, UC), the
    /// configuration image in blocks (RD, WR) and the module's settings (KR). Every method gives
    /// null or false when the module does not answer OK.
    /// </summary>
    public class Gv17ReadWrite
    {
        public const int ConfigurationSize = 10000;
        public const int BlockSize = 1024;

        private readonly ModuleLink link;

        public Gv17ReadWrite(ModuleLink link)
        {
            this.link = link;
        }

        public byte[] ReadUserListFromModule(string password)
        {
            return link.RequestData("UR", password, 0, null);
        }

        public bool WriteUserListToModule(byte[] data, string password)
        {
            return link.RequestData("UW", password, 0, data) != null;
        }

        public bool ClearUsersList(string password)
        {
            return link.RequestData("UC", password, 0, null) != null;
        }

        /// <summary>
        /// Opens the link again and checks that the module answers.
        /// </summary>
        public bool CreateHandle()
        {
            return link.ReadModuleType() != null;
        }

        /// <summary>
        /// Reads the configuration image block by block; null when any block fails.
        /// </summary>
        public byte[] ReadConfiguration(string password)
        {
            byte[] image = new byte[ConfigurationSize];
            for (int address = 0; address < ConfigurationSize; address += BlockSize)
            {
                int length = Math.Min(BlockSize, ConfigurationSize - address);
                byte[] block = link.RequestData("RD", password, address, new byte[] { (byte)(length >> 8), (byte)length });
                if (block == null || block.Length != length)
                {
                    return null;
                }
                Array.Copy(block, 0, image, address, length);
            }
            return image;
        }

        public bool WriteConfiguration(byte[] image, string password)
        {
            for (int address = 0; address < image.Length; address += BlockSize)
            {
                byte[] block = new byte[Math.Min(BlockSize, image.Length - address)];
                Array.Copy(image, address, block, 0, block.Length);
                if (link.RequestData("WR", password, address, block) == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The module's "key=value" settings, e.g. its firmware ("fw") and bootloader ("bl")
        /// versions; null when the module does not answer.
        /// </summary>
        public Dictionary<string, string> ReadSettings(string password)
        {
            byte[] data = link.RequestData("KR", password, 0, null);
            if (data == null)
            {
                return null;
            }
            Dictionary<string, string> settings = new Dictionary<string, string>();
            foreach (string line in Encoding.ASCII.GetString(data).Split('\n'))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    settings[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            return settings;
        }
    }
}
