using System.Windows;
using System.Windows.Controls;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Логика взаимодействия для Gv17Users.xaml
    /// </summary>
    public partial class Gv17Users : UserControl
    {
        /// <summary>
        /// Hosts the admin, user, schedule and blacklist tabs and has no logic of its own.
        /// </summary>
        public Gv17Users()
        {
            InitializeComponent();
        }
    }
}
