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
                // Bytes are set at 1, 16 and 144, so a write or read covering only the first 128
                // bytes would not compare equal.
                byte[] users = new byte[256];
                users[1] = 4;
                users[16] = 1;
                users[128 + 16] = 2;
                Assert.True(readWrite.WriteUserListToModule(users, ModulePair.Password));
                Assert.Equal(users, readWrite.ReadUserListFromModule(ModulePair.Password));
                Assert.True(readWrite.ClearUsersList(ModulePair.Password));
            }
        }
    }
}
