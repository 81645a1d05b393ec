using System.Text;
using SPConfig.CG17;
using Xunit;

namespace Tests
{
    public class Cg17ClockTests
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
    }
}
