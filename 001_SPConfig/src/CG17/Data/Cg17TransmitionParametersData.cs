namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the transmission parameters tab; its view binds nothing yet.
    /// </summary>
    public class Cg17TransmitionParametersData
    {
    }
}
