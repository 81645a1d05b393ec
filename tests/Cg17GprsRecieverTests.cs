using SPConfig.CG17.Data;
using Xunit;

namespace Tests
{
    public class Cg17GprsRecieverTests
    {
        [Fact]
        public void UncheckedZoneIsClearedInItsByteAndTheOthersStay()
        {
            byte[] image = new byte[8192];
            for (int i = 0; i < 8; i++)
            {
                image[Cg17TransModInternalGprsReciever.ZonesOffset + i] = 0xFF;
            }
            Cg17TransModInternalGprsReciever data = new Cg17TransModInternalGprsReciever();
            data.SetData(image);
            data.ZoneList[9].IsChecked = false;
            data.GetData(image);
            Assert.Equal(0xFF, image[Cg17TransModInternalGprsReciever.ZonesOffset]);
            Assert.Equal(0xFD, image[Cg17TransModInternalGprsReciever.ZonesOffset + 1]);
        }
    }
}
