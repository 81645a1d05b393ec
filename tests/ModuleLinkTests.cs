using SPConfig;
using Xunit;

namespace Tests
{
    public class ModuleLinkTests
    {
        [Fact]
        public void FrameIsCommandPasswordBlockAndHexLine()
        {
            // Fields are command, password, decimal block and uppercase hex, joined by semicolons
            // and ended by a newline; null data gives an empty hex field.
            Assert.Equal("WR;123456;16;DEAD01\n", ModuleLink.Frame("WR", "123456", 16, new byte[] { 0xDE, 0xAD, 0x01 }));
            Assert.Equal("TYPE;;0;\n", ModuleLink.Frame("TYPE", "", 0, null));
        }

        [Fact]
        public void ParseDataTakesOnlyWholeHexOfAnOkReply()
        {
            // Only an OK: reply with whole hex pairs yields bytes. An odd digit count, a bad
            // digit, another prefix or null gives null, and OK: alone gives an empty array.
            Assert.Equal(new byte[] { 0xDE, 0xAD }, ModuleLink.ParseData("OK:DEAD"));
            Assert.Empty(ModuleLink.ParseData("OK:"));
            Assert.Null(ModuleLink.ParseData("OK:DEA"));
            Assert.Null(ModuleLink.ParseData("OK:ZZ"));
            Assert.Null(ModuleLink.ParseData("ERR:password"));
            Assert.Null(ModuleLink.ParseData("TIM:2024-01-02 03:04:05"));
            Assert.Null(ModuleLink.ParseData(null));
        }

        [Fact]
        public void ReadsModuleTypeFromModule()
        {
            using (ModulePair pair = new ModulePair("gv17"))
            {
                Assert.Equal("gv17", pair.Link.ReadModuleType());
            }
        }

        [Fact]
        public void WrittenBytesReadBackAndWrongPasswordIsRefused()
        {
            using (ModulePair pair = new ModulePair("cg17"))
            {
                byte[] data = { 0x12, 0x34, 0xAB, 0xCD };
                Assert.Equal("OK:", pair.Link.Request("WR", ModulePair.Password, 300, data));
                Assert.Equal(data, pair.Link.RequestData("RD", ModulePair.Password, 300, new byte[] { 0, 4 }));
                // Request hands back the raw refusal, while RequestData turns the same refusal
                // into null.
                Assert.Equal("ERR:password", pair.Link.Request("RD", "000000", 300, new byte[] { 0, 4 }));
                Assert.Null(pair.Link.RequestData("RD", "000000", 300, new byte[] { 0, 4 }));
            }
        }

        [Fact]
        public void NoAnswerGivesNullAfterTimeout()
        {
            using (ModulePair pair = new ModulePair(null, 300))
            {
                Assert.Null(pair.Link.Request("TYPE", "", 0, null));
                Assert.Null(pair.Link.ReadModuleType());
            }
        }
    }
}
