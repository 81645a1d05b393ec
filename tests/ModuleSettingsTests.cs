using System.Collections.Generic;
using SPConfig;
using Xunit;

namespace Tests
{
    public class ModuleSettingsTests
    {
        [Fact]
        public void WrittenSettingsReadBack()
        {
            using (ModulePair pair = new ModulePair("g16m"))
            {
                ModuleLink readWrite = pair.Link;
                // Keys are four hex digits. A value may hold commas or be empty, and each must
                // read back unchanged, the empty one too.
                Assert.True(readWrite.WriteSettings(new Dictionary<string, string> { { "002B", "0101" }, { "00A7", "1.1.1.1,8.8.8.8" }, { "0031", "" } }, ModulePair.Password));
                Dictionary<string, string> settings = readWrite.ReadSettings(ModulePair.Password);
                Assert.Equal("0101", settings["002B"]);
                Assert.Equal("1.1.1.1,8.8.8.8", settings["00A7"]);
                Assert.Equal("", settings["0031"]);
            }
        }
    }
}
