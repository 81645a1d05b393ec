using System.IO;
using System.Text;
using SPConfig.CG17;
using SPConfig.CG17.Data;
using Xunit;

namespace Tests
{
    public class Cg17ReadWriteTests
    {
        [Fact]
        public void SetTimeThenGetTimeGivesTheModuleClock()
        {
            using (ModulePair pair = new ModulePair("cg17"))
            {
                Cg17ReadWrite readWrite = new Cg17ReadWrite(pair.Link, ModulePair.Password);
                Assert.True(readWrite.SetTime(Encoding.ASCII.GetBytes("2030-01-02 03:04:05")));
                Assert.StartsWith("TIM:2030-01-02 03:04:", readWrite.GetTime());
            }
        }

        [Fact]
        public void TimerReadFromTheServedImageIsWrittenBackChanged()
        {
            string file = Path.GetTempFileName();
            byte[] image = new byte[Cg17ReadWrite.ConfigurationLength];
            // Third timer entry (index 2). Bytes 0 to 4 are read by the test as enabled, start
            // 07:30 and stop 18:45.
            int at = Cg17PGMTimerData.TimersAt + 2 * Cg17PGMTimerData.TimerLength;
            new byte[] { 1, 7, 30, 18, 45 }.CopyTo(image, at);
            File.WriteAllBytes(file, image);
            using (ModulePair pair = new ModulePair("cg17", options: "--image " + file))
            {
                Cg17ReadWrite readWrite = new Cg17ReadWrite(pair.Link, ModulePair.Password);
                Cg17PGMTimerData timers = new Cg17PGMTimerData();
                byte[] data = readWrite.ReadConfiguration();
                timers.SetData(data);
                Assert.True(timers.TimerList[2].En);
                Assert.Equal("07:30", timers.TimerList[2].Start);
                timers.TimerList[2].Stop = "19:05";
                // GetData is given the bytes just read, and the image compare below expects every
                // byte outside the edited stop time to come back unchanged.
                Assert.True(readWrite.WriteConfiguration(timers.GetData(data)));
                // The expected image is the seeded one with only the stop hour and minute (19, 5)
                // changed.
                image[at + 3] = 19;
                image[at + 4] = 5;
                Assert.Equal(image, readWrite.ReadConfiguration());
            }
            File.Delete(file);
        }
    }
}
