/*
 * Covers the shared helpers. It looks up translations in a tab-separated table, falling back to
 * the key, and checks that the shipped translation file has text on every line. It also checks
 * byte conversion in a given code page and the input filters used for phone numbers and hex
 * columns.
 */
using System.IO;
using SPConfig;
using SPConfig.SP231.Validations;
using Xunit;

namespace Tests
{
    public class CoreTests
    {
        [Fact]
        public void Translator_GivesTextOfKey_OrKeyWhenMissing()
        {
            string path = Path.GetTempFileName();
            // The header row names the columns. lblEmpty has an empty English text, which the
            // lookup treats like a missing key, as does a language column that is not there.
            File.WriteAllText(path, "Key\tEnglish\nmsgPortIsUsed\tThe port is used.\nlblEmpty\t\n");
            var dt = Translator.ReadTable(path);
            File.Delete(path);

            Assert.Equal("The port is used.", Translator.GetTranslation("msgPortIsUsed", "English", dt));
            Assert.Equal("msgMissing", Translator.GetTranslation("msgMissing", "English", dt));
            Assert.Equal("lblEmpty", Translator.GetTranslation("lblEmpty", "English", dt));
            Assert.Equal("msgPortIsUsed", Translator.GetTranslation("msgPortIsUsed", "German", dt));
        }

        [Fact]
        public void ShippedTranslations_HaveAKeyAndTextOnEveryLine()
        {
            var dt = Translator.ReadTable(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Translations.txt"));
            Assert.Equal("OK", Translator.GetTranslation("btnOK", "English", dt));
            foreach (System.Data.DataRow row in dt.Rows)
            {
                Assert.False(string.IsNullOrEmpty(row["English"] as string), (string)row["Key"]);
            }
        }

        [Fact]
        public void Charset_PadsCutsAndStopsAtNul()
        {
            // Bytes are padded with zeros or cut to the given length. In code page 1251 the
            // Cyrillic А becomes 0xC0.
            Assert.Equal(new byte[] { 0x41, 0x42, 0, 0 }, Functions.getBytesFromStringChangedCharset("AB", 4, 1257));
            Assert.Equal(new byte[] { 0x41, 0x42 }, Functions.getBytesFromStringChangedCharset("ABCD", 2, 1257));
            Assert.Equal(new byte[] { 0xC0 }, Functions.getBytesFromStringChangedCharset("А", 1, 1251));

            byte[] data = { 0x31, 0x41, 0x42, 0, 0x43, 0xC0 };
            // Reading stops at the first zero: from offset 1 with length 4 the bytes are 41 42 00
            // 43, giving AB. A length running past the array end still gives the bytes that exist,
            // and length 0 gives an empty string.
            Assert.Equal("AB", Functions.GetStringFromBytesChangedCharset(data, 1, 4, 1257));
            Assert.Equal("А", Functions.GetStringFromBytesChangedCharset(data, 5, 9, 1251));
            Assert.Equal("", Functions.GetStringFromBytesChangedCharset(data, 3, 0, 1257));
        }

        [Fact]
        public void PhoneAndColumnFilters_RejectWhatTheyMust()
        {
            // True here marks input the filter turns away: a plus typed after the start, or a
            // letter. A leading plus and appended digits pass with false.
            Assert.False(Functions.getHandledStatus("", 0, "+370"));
            Assert.False(Functions.getHandledStatus("+370", 4, "61"));
            Assert.True(Functions.getHandledStatus("370", 2, "+"));
            Assert.True(Functions.getHandledStatus("", 0, "12a"));

            Assert.False(ValidationFunctions.GetColumnValidation("1A", 2, "fF", "[^0-9A-Fa-f]"));
            Assert.True(ValidationFunctions.GetColumnValidation("1A", 2, "G", "[^0-9A-Fa-f]"));
        }
    }
}
