using System.Collections.Generic;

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
            return link.ReadImage(password, ConfigurationSize, BlockSize);
        }

        public bool WriteConfiguration(byte[] image, string password)
        {
            return link.WriteImage(password, image, BlockSize);
        }

        /// <summary>
        /// The module's "key=value" settings, e.g. its firmware ("fw") and bootloader ("bl")
        /// versions; null when the module does not answer.
        /// </summary>
        public Dictionary<string, string> ReadSettings(string password)
        {
            return link.ReadSettings(password);
        }
    }
}
