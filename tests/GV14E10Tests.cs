using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using SPConfig.E10.E10Functions;
using SPConfig.GV14.Data;
using SPConfig.GV14.firmware;
using SPConfig.GV14.PhonesListCSV;
using Xunit;

namespace Tests
{
    public class GV14E10Tests
    {
        [Fact]
        public void DialListExportThenImportGivesTheSameList()
        {
            string file = Path.GetTempFileName();
            ObservableCollection<Phone> phones = new ObservableCollection<Phone>
            {
                new Phone { Name = "Guard", Number = "+37061234567" },
                new Phone { Name = "Home", Number = "+" }
            };
            // The constructor writes the file; the object itself is not needed afterwards.
            new ExportPhones(phones, file);
            ImportPhones import = new ImportPhones(file);

            Assert.False(import.GetCSVHasError);
            Assert.Equal(2, import.GetPhonesList.Count);
            Assert.Equal("Guard", import.GetPhonesList[0].Name);
            Assert.Equal("+37061234567", import.GetPhonesList[0].Number);
            // A number that is only a plus must survive the round trip unchanged.
            Assert.Equal("+", import.GetPhonesList[1].Number);
            File.Delete(file);
        }

        [Fact]
        public void DialListImportTakesCommaSeparatorsAndSkipsEmptyLines()
        {
            string file = Path.GetTempFileName();
            // Comma separator, CRLF line ends and a trailing blank line that must not become an
            // entry.
            File.WriteAllText(file, "Office,0037052000000\r\n\r\n");
            ImportPhones import = new ImportPhones(file);

            Assert.False(import.GetCSVHasError);
            Assert.Single(import.GetPhonesList);
            Assert.Equal("0037052000000", import.GetPhonesList[0].Number);
            File.Delete(file);
        }

        [Fact]
        public void FirmwareFileIsReadAsHexText()
        {
            string file = Path.GetTempFileName();
            // Hex pairs split by spaces and line breaks, in either letter case.
            File.WriteAllText(file, "00 1A ff\r\n7e");

            Assert.Equal(new byte[] { 0x00, 0x1A, 0xFF, 0x7E }, new ReadFirmwareFile(file).GetFirmwareData.Data);

            // A non-hex digit must throw InvalidDataException rather than give a byte.
            File.WriteAllText(file, "0G");
            Assert.Throws<InvalidDataException>(() => new ReadFirmwareFile(file));
            File.Delete(file);
            // The firmware screen tells a missing file by this exception.
            Assert.Throws<FileNotFoundException>(() => new ReadFirmwareFile(file));
        }

        [Fact]
        public void FirmwareIsWrittenInBlocksWithProgress()
        {
            using (ModulePair pair = new ModulePair("gv14"))
            {
                List<int> progress = new List<int>();
                // 300 zero bytes are expected to give three progress calls with whole percents,
                // 33, 66 and 100, the last at completion.
                Assert.True(RewriteFirmware.WriteBlocks(pair.Link, ModulePair.Password, new byte[300], progress.Add));
                Assert.Equal(new[] { 33, 66, 100 }, progress);
            }
        }

        [Fact]
        public void E10CodesAreReadFromTheModule()
        {
            string file = Path.GetTempFileName();
            byte[] image = new byte[2048];
            // Codes seeded at offsets 1036 and 1043 of a 2048-byte image; ReadCodes must give them
            // back without the zero bytes around them.
            System.Text.Encoding.ASCII.GetBytes("1111").CopyTo(image, 1036);
            System.Text.Encoding.ASCII.GetBytes("222222").CopyTo(image, 1043);
            File.WriteAllBytes(file, image);
            using (ModulePair pair = new ModulePair("e10", options: "--image " + file))
            {
                Assert.Equal(new[] { "1111", "222222" }, new E10ReadWrite(pair.Link).ReadCodes(ModulePair.Password));
            }
            File.Delete(file);
        }
    }
}
