using System.Collections.Generic;

namespace SPConfig.CG17
{
    // The configuration image (ConfigurationLength bytes); each data class keeps its offsets
    // beside it; bytes outside these rows are written back as they were read.
    //    0-1471  zone names, 64 x 23 characters (12 x 48 on a module of 12 zones)  Cg17ZoneSettingsData
    // 1472-3007  zone settings, 64 x 24                                            Cg17ZoneSettingsData
    // 3008-3647  PGM events, 20 x 32                                               Cg17PGMEventsData
    // 3648-3697  PGM timers, 10 x 5                                                Cg17PGMTimerData
    // 3698-3721  PGM outputs, 8 x 3                                                Cg17PgmOutputData
    // 3722-3729  sensors, 8 x 1                                                    Cg17SensorsData
    // 3730-3857  keypad serial numbers, 8 x 16 characters                          Cg17TransmKeypadsData
    // 3858-3985  zone restore events, 64 x 2 characters                            Cg17ZoneRestoreData
    // 4000-5558  users: 8 users, 8 iButtons, flags, Protegus code                  Cg17UsersData
    // 5560-5815  users 2: SMS acknowledgement texts, 8 x 32                        Cg17Users2TabData
    // 5816-6377  transmission modules: 8 RS485 slots, TLL areas, slave address,
    //            FC interface, TLL                                                 Cg17TransmitionModulesData
    // 6378-6428  internal GPRS receiver: areas, zones, periods, server             Cg17TransModInternalGprsReciever
    // 6430-6629  G16F zones, 8 x 25                                                G16FZonesData
    // 6630-6837  G16F system options                                               G16FSystemOptionsData
    // 6840-7449  G16F BMS events, 10 x 61                                          G16FBmsEventsData
    // 7450-7799  G16F event summary, 10 x 35                                       G16FEventSummuryData
    // 7800-8107  system options: areas in test, number of areas, options, 2 SIMs   Cg17SystemOptionSystemTabData
    // 8120-8149  Protegus host name (28 characters) and settings version (UInt16)  Cg17Users.CheckIfToShowButton
    // 8192-8703  linked zones, 64 x 8 (a bit each)                                 Cg17ZoneSettingsData
    // 8704-9215  zones' custom alarm and restore, 64 x 2 x 4 characters            Cg17ZoneSettingsData

    /// <summary>
    /// The CG17 panel's requests over the module link: the configuration image is read with RD
    /// and written with WR in blocks; the module's key/value settings are read with KR; the
    /// module clock is read with TR and set with TW.
    /// </summary>
    public class Cg17ReadWrite
    {
        public const int ConfigurationLength = 9216;
        public const int BlockLength = 1024;

        private readonly ModuleLink link;
        public string password;

        public Cg17ReadWrite(ModuleLink link, string password)
        {
            this.link = link;
            this.password = password;
        }

        /// <summary>
        /// The configuration image, or null when a block fails.
        /// </summary>
        public byte[] ReadConfiguration()
        {
            return link.ReadImage(password, ConfigurationLength, BlockLength);
        }

        /// <summary>
        /// Writes the image; false when a block is refused.
        /// </summary>
        public bool WriteConfiguration(byte[] image)
        {
            return link.WriteImage(password, image, BlockLength);
        }

        /// <summary>
        /// The module's "key=value" settings, e.g. its firmware version ("fw") and type
        /// ("fwtype"); null when the module does not answer.
        /// </summary>
        public Dictionary<string, string> ReadSettings()
        {
            return link.ReadSettings(password);
        }

        /// <summary>
        /// The module clock as its "TIM:yyyy-MM-dd HH:mm:ss" reply line, or null.
        /// </summary>
        public string GetTime()
        {
            string reply = link.Request("TR", password, 0, null);
            if (reply == null || !reply.StartsWith("TIM:"))
            {
                return null;
            }
            return reply;
        }

        /// <summary>
        /// Sets the module clock; time is the ASCII text "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public bool SetTime(byte[] time)
        {
            return link.Request("TW", password, 0, time) == "OK:";
        }
    }
}
