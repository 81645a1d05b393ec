namespace SPConfig.E10.E10Functions
{
    /// <summary>
    /// The E10's requests over the module link.
    /// </summary>
    public class E10ReadWrite
    {
        /// <summary>
        /// The admin code lies at 1036 and the installer code at 1043 of the memory image, 7 bytes
        /// each, NUL-padded.
        /// </summary>
        public const int CodesAddress = 1036;

        private ModuleLink link;

        public E10ReadWrite(ModuleLink link)
        {
            this.link = link;
        }

        /// <summary>
        /// The admin and installer codes, or null when the module gives no answer.
        /// </summary>
        public string[] ReadCodes(string password)
        {
            byte[] data = link.RequestData("RD", password, CodesAddress, new byte[] { 0, 14 });
            if (data == null || data.Length != 14)
                return null;
            return new string[] { Functions.GetStringFromBytes(data, 0, 7, 1251), Functions.GetStringFromBytes(data, 7, 7, 1251) };
        }
    }
}
