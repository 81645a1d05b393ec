namespace SPConfig.CG17
{
    /// <summary>
    /// The CG17 panel's requests over the module link: the configuration image is read with RD
    /// in blocks; the module clock is read with TR and set with TW.
    /// </summary>
    public class Cg17ReadWrite
    {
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
