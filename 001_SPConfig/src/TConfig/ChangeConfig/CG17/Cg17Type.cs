/*
 * Names the three device types of the CG17 configuration.
 */
namespace SPConfig.TConfig.ChangeConfig.CG17
{
    public enum Cg17Type
    {
        Cg17,
        Cg17_21,
        Sp3
    }
}
