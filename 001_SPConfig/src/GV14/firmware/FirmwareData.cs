namespace SPConfig.GV14.firmware
{
    /// <summary>
    /// The firmware image read from a file, as it is written to the module.
    /// </summary>
    public class FirmwareData
    {
        public FirmwareData(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
}
