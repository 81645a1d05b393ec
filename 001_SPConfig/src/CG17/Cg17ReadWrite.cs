namespace SPConfig.CG17
{
    /// <summary>
    /// The CG17 panel's requests over the module link: the configuration image is read with RD
    /// and written with WR in blocks; the module clock is read with TR and set with TW.
    /// </summary>
    public class Cg17ReadWrite
    {
        // Regions of the configuration image (offset-end, bytes):
        //   4000-5558  users: 8 users, 8 iButtons, flags, Protegus code (Cg17UsersData)
        //   5560-5815  users 2: SMS acknowledgement texts (Cg17Users2TabData)
        //   5816-6377  transmission modules: 8 RS485 slots, TLL areas, slave address, FC interface, TLL (Cg17TransmitionModulesData)
        //   6378-6428  internal GPRS receiver: areas, zones, periods, server (Cg17TransModInternalGprsReciever)
        //   6430-6629  G16F zones (G16FZonesData)
        //   6630-6837  G16F system options (G16FSystemOptionsData)
        //   6840-7449  G16F BMS events (G16FBmsEventsData)
        //   7450-7799  G16F event summary (G16FEventSummuryData)
        //   7800-8107  system options: areas in test, number of areas, options, 2 SIM cards (Cg17SystemOptionSystemTabData)
        //   8120-8149  host and firmware version (Cg17Users.CheckIfToShowButton)

        public const int ConfigurationLength = 8192;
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
        /// Writes the configuration image with WR in blocks; false when a block is refused.
        /// </summary>
        public bool WriteConfiguration(byte[] data)
        {
            return link.WriteImage(password, data, BlockLength);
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
