using System.Text;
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

        [Fact]
        public void ConfigurationImageAndVersionsComeBackFromTheModule()
        {
            using (ModulePair pair = new ModulePair("gv17"))
            {
                Gv17ReadWrite readWrite = new Gv17ReadWrite(pair.Link);
                byte[] image = new byte[Gv17ReadWrite.ConfigurationSize];
                image[35] = 1;
                image[8816] = 0x21;
                image[image.Length - 1] = 0x7F;
                Assert.True(readWrite.WriteConfiguration(image, ModulePair.Password));
                Assert.Equal(image, readWrite.ReadConfiguration(ModulePair.Password));
                pair.Link.Request("KW", ModulePair.Password, 0, Encoding.ASCII.GetBytes("fw=2.16\nbl=1.2"));
                Assert.Equal("2.16", readWrite.ReadSettings(ModulePair.Password)["fw"]);
                Assert.Equal("1.2", readWrite.ReadSettings(ModulePair.Password)["bl"]);
            }
        }
    }
}
