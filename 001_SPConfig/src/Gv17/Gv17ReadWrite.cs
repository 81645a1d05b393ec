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
        // The configuration image, by region:
        //   offset  length  what                                          class
        //       35       1  flag: do not change the top user              Gv17UsersUsersData
        //       36       1  SMS charset, the index in cmbSmsChar          Gv17Panel
        //      744     560  admins' settings, 7 x 80                      Gv17UsersUsersData from fw 2.00,
        //                                                                 Gv17UsersAdminsData before
        //      744     144  system events of a Cwi, 9 x 16 (no admins)    Gv17SystemEvents
        //     1344      48  top user                                      Gv17UsersUsersData
        //     1400       2  GPIO options: Wiegand type, flags             Gv17GpioSettingsData
        //     1408    2100  GPIO entries, 21 x 100                        Gv17GpioSettingsData
        //     3520      40  schedule timers, 10 x 4                       Gv17UsersScheduleData
        //     3584     224  acknowledgement texts, 7 x 32                 Gv17UsersAdminsData
        //     3840     576  RS modules, 8 x 72                            Gv17ModulesModulesData
        //     4648     392  admins' names, 7 x 56                         as the admins' settings
        //     5120    3200  blacklist, 50 x 64                            Gv17UsersBlacklistData
        //     8816     160  system events, 10 x 16                        Gv17SystemEvents
        // The SMS charset, GPIO, timer, acknowledgement-text, RS-module and blacklist regions are
        // the program's own layout.
        public const int ConfigurationSize = 10000;
        public const int SmsCharsetOffset = 36;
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
