using System.Windows.Controls;

namespace SPConfig
{
    /// <summary>
    /// Grid columns that carry a name, so code can find a column by it.
    /// </summary>
    public class DataGridTextColumnNamed : DataGridTextColumn
    {
        public string Name { get; set; }
    }

    public class DataGridTemplateColumnNamed : DataGridTemplateColumn
    {
        public string Name { get; set; }
    }

    public class DataGridCheckBoxColumnNamed : DataGridCheckBoxColumn
    {
        public string Name { get; set; }
    }
}
