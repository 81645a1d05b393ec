using System.Collections.Generic;
using SPConfig;
using Xunit;

namespace Tests
{
    public class ModuleSettingsTests
    {
        [Fact]
        public void WrittenSettingsMergeAndReadBack()
        {
            using (ModulePair pair = new ModulePair("g16m"))
            {
                ModuleLink readWrite = pair.Link;
                Assert.Empty(readWrite.ReadSettings(ModulePair.Password));
                Assert.True(readWrite.WriteSettings(new Dictionary<string, string> { { "002B", "0101" }, { "00A7", "1.1.1.1,8.8.8.8" } }, ModulePair.Password));
                Assert.True(readWrite.WriteSettings(new Dictionary<string, string> { { "00A3", "a=b" }, { "0031", "" } }, ModulePair.Password));
                Dictionary<string, string> settings = readWrite.ReadSettings(ModulePair.Password);
                Assert.Equal(4, settings.Count);
                Assert.Equal("0101", settings["002B"]);
                Assert.Equal("1.1.1.1,8.8.8.8", settings["00A7"]);
                Assert.Equal("a=b", settings["00A3"]);
                Assert.Equal("", settings["0031"]);
            }
        }

        [Fact]
        public void WrongPasswordReadsNothingAndWritesNothing()
        {
            using (ModulePair pair = new ModulePair("g16m"))
            {
                ModuleLink readWrite = pair.Link;
                Assert.Null(readWrite.ReadSettings("000000"));
                Assert.False(readWrite.WriteSettings(new Dictionary<string, string> { { "002B", "0101" } }, "000000"));
                Assert.Empty(readWrite.ReadSettings(ModulePair.Password));
            }
        }
    }
}
