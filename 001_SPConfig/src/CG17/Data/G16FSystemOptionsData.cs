namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the G16F system options tab; its view binds nothing yet.
    /// </summary>
    public class G16FSystemOptionsData
    {
    }
}
