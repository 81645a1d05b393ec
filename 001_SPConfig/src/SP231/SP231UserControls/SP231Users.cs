using System.Windows.Controls;
using SPConfig.SP231.Data;

namespace SPConfig.SP231.SP231UserControls
{
    /// <summary>
    /// The users screen, as far as the partitions tab uses it: its users.
    /// </summary>
    public class SP231Users : UserControl
    {
        SP231UsersData sp231UsersData = new SP231UsersData();

        public SP231UsersData GetSP231UsersData
        {
            get { return sp231UsersData; }
        }
    }
}
