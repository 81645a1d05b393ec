using Xunit;
namespace Tests
{
    public class TmpProbe
    {
        [Fact]
        public void Probe1() { var d = new SPConfig.Gv17.Data.Gv17UsersBlacklistData(); Assert.Equal(50, d.BlackListLst.Count); }
        [Fact]
        public void Probe2() { var d = new SPConfig.Gv17.Data.Gv17GpioSettingsData(); Assert.Equal(21, d.GpioSettingsList.Count); }
        [Fact]
        public void Probe3() { var d = new SPConfig.Gv17.Data.Gv17UsersAdminsData(); Assert.Equal(7, d.AdminsList.Count); }
    }
}
