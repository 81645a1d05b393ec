using SPConfig.SP13.CMSReporting;
using Xunit;

namespace Tests
{
    public class SP231Tests
    {
        [Fact]
        public void CmsVisibility_FollowsPrimaryAndBackupChoice()
        {
            var visibility = new CMSReportingControlsVisibility();
            var codes = visibility.getControlsList;
            Assert.Equal(2, codes["txbSMSTel1"]);

            visibility.setControlsValue(1, 0);
            Assert.Equal(new[] { 2, 1, 0, 1 }, new[] { codes["txbRemoteHost"], codes["txbSMSTel1"], codes["grbBackup2"], codes["tx2RemoteHost"] });

            visibility.setControlsValue(2, 1);
            Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { codes["txbRemoteHost"], codes["txbSMSTel1"], codes["grbGPRSSettings"], codes["tx2RemoteHost"] });

            // A disabled primary ignores the backup; a pair outside the table changes nothing.
            visibility.setControlsValue(0, 2);
            visibility.setControlsValue(1, 3);
            Assert.Equal(new[] { 0, 0, 2 }, new[] { codes["grbBackup1"], codes["txbRemoteHost"], codes["cmbPrimary"] });
        }

        [Fact]
        public void CmsVisibility_KeysAreCleanNames_SoModesUpdateThem()
        {
            var visibility = new CMSReportingControlsVisibility();
            visibility.setControlsValue(2, 2);
            Assert.Equal(49, visibility.getControlsList.Count);
            Assert.All(visibility.getControlsList.Keys, key => Assert.Equal(key.Trim(), key));
        }
    }
}
