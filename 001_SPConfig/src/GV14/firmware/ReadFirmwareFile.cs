using System;
using System.IO;
using System.Text.RegularExpressions;

namespace SPConfig.GV14.firmware
{
    /// <summary>
    /// Reads a GV14 firmware file (.prg): the image as hex text, two hex digits a byte, white
    /// space between them ignored. A missing file throws FileNotFoundException; an empty file or
    /// one holding anything else throws InvalidDataException.
    /// </summary>
    public class ReadFirmwareFile
    {
        private FirmwareData firmwareData;

        public ReadFirmwareFile(string fileName)
        {
            string hex = Regex.Replace(File.ReadAllText(fileName), @"\s", "");
            if (hex.Length == 0 || hex.Length % 2 != 0 || !Regex.IsMatch(hex, "^[0-9A-Fa-f]*$"))
                throw new InvalidDataException(fileName);

            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            firmwareData = new FirmwareData(data);
        }

        public FirmwareData GetFirmwareData
        {
            get { return firmwareData; }
        }
    }
}
