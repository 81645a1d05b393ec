namespace SPConfig.TConfig.ChangeConfig.Gv17
{
    /// <summary>
    /// The kinds of module the GV17 panel drives; they differ in layout and in the features each
    /// firmware brings.
    /// </summary>
    public enum Gv17Type
    {
        Gv17 = 0,
        Cwi = 1,
        Wp17 = 2,
        AP114 = 3,
        Pt114 = 4
    }
}
