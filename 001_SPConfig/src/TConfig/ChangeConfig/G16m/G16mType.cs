/*
 * Names two G16m device types and nine G16m subtypes.
 */
namespace SPConfig.TConfig.ChangeConfig.G16m
{
    public enum G16mType
    {
        G16,
        G16T_6
    }

    public enum G16mSubType
    {
        x42,
        x43,
        x45,
        x46,
        x47,
        x50,
        Ge16,
        GT,
        GTplus
    }
}
