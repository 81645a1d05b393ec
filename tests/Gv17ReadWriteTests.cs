using System.IO;
using SPConfig;
using SPConfig.Gv17.Data;
using SPConfig.TConfig.ChangeConfig.Gv17;
using Xunit;

namespace Tests
{
    public class Gv17ReadWriteTests
    {
        [Fact]
        public void UserListIsWrittenReadAndClearedThroughTheLink()
        {
            using (ModulePair pair = new ModulePair("gv17"))
            {
                Gv17ReadWrite readWrite = new Gv17ReadWrite(pair.Link);
                byte[] users = new byte[256];
                users[1] = 4;
                users[16] = 1;
                users[128 + 16] = 2;
                Assert.True(readWrite.WriteUserListToModule(users, ModulePair.Password));
                Assert.Equal(users, readWrite.ReadUserListFromModule(ModulePair.Password));
                Assert.True(readWrite.ClearUsersList(ModulePair.Password));
                Assert.True(readWrite.CreateHandle());
            }
        }

        /// <summary>
        /// The GPIO and blacklist data classes decode their texts with Globals.CodePage and the GPIO
        /// entries hold a WPF type, so they do not load here: the bytes go through the link at the
        /// data classes' offsets, encoded as they encode them.
        /// </summary>
        [Fact]
        public void ServedImageWithGpioAndBlacklistIsReadChangedAndWrittenBack()
        {
            string file = Path.GetTempFileName();
            byte[] image = new byte[Gv17ReadWrite.ConfigurationSize];
            image[Gv17GpioSettingsData.OptionsOffset + 1] = 1;
            image[Gv17GpioSettingsData.SettingsOffset] = 3;
            Functions.getBytesFromStringChangedCharset("+37060000001", Gv17UsersBlacklistData.EntryLength, 1252).CopyTo(image, Gv17UsersBlacklistData.BlackListOffset);
            File.WriteAllBytes(file, image);
            using (ModulePair pair = new ModulePair("gv17", options: "--image " + file + " --set fw=2.16"))
            {
                Gv17ReadWrite readWrite = new Gv17ReadWrite(pair.Link);
                Assert.Equal("2.16", readWrite.ReadSettings(ModulePair.Password)["fw"]);
                byte[] read = readWrite.ReadConfiguration(ModulePair.Password);
                Assert.Equal(image, read);
                Functions.getBytesFromStringChangedCharset("Neighbour", Gv17UsersBlacklistData.EntryLength, 1252).CopyTo(read, Gv17UsersBlacklistData.BlackListOffset + Gv17UsersBlacklistData.EntryLength);
                Assert.True(readWrite.WriteConfiguration(read, ModulePair.Password));
                Assert.Equal(read, readWrite.ReadConfiguration(ModulePair.Password));
            }
            File.Delete(file);
        }
    }
}
