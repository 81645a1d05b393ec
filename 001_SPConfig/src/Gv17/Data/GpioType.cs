namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// The first five entries of Gv17GpioSettingsData.GpioSettingsList, by index.
    /// </summary>
    public enum GpioType
    {
        Input1 = 0,
        Input2 = 1,
        Output1 = 2,
        Output2 = 3,
        Button = 4
    }
}
