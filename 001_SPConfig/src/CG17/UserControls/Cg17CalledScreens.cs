/*
 * Builds the CG17 screens in code as plain UserControls, each keeping its data object in
 * GetDataContext. MakeGrid gives every grid empty text columns. Each grid screen then binds its
 * first columns to row properties and sets ItemsSource to a list from its data object. Some
 * screens hold only a data object and show nothing. Cg17Sensors shows or collapses its fuel group
 * through ShowHideFuelSettings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SPConfig.CG17.Data;

namespace SPConfig.CG17.UserControls
{
    // CG17 screens that the other screens reach; they hold only what those use.

    /// <summary>
    /// A reporting table: a header of 8 channels and the rows with two columns per channel from
    /// column 2 on (SMS, then the other one).
    /// </summary>
    public class Cg17Reporting : UserControl
    {
        /// <summary>
        /// 18 columns is 2 leading columns plus 8 channels of 2 columns each (2 + 8 × 2).
        /// </summary>
        public DataGrid dtgZnRpHeader = MakeGrid(8);
        public DataGrid dtgZoneReporting = MakeGrid(18);
        public DataGrid dtgZoneReportingCheckAll = MakeGrid(18);
        public DataGrid dtgZoneReportingData = MakeGrid(18);

        public Cg17Reporting(Cg17ZoneReportingData data)
        {
            // Set before binding, so the caller's object is the one whose ZoneRepList fills the
            // grid; only dtgZoneReporting gets bindings and rows here.
            GetDataContext = data;
            ((DataGridTextColumn)dtgZoneReporting.Columns[0]).Binding = new Binding("ZnStr");
            ((DataGridTextColumn)dtgZoneReporting.Columns[1]).Binding = new Binding("Text");
            dtgZoneReporting.ItemsSource = data.ZoneRepList;
            // The grids are stacked top to bottom in the order they are added: header, check-all
            // row, rows, then the data grid.
            StackPanel panel = new StackPanel();
            panel.Children.Add(dtgZnRpHeader);
            panel.Children.Add(dtgZoneReportingCheckAll);
            panel.Children.Add(dtgZoneReporting);
            panel.Children.Add(dtgZoneReportingData);
            Content = panel;
        }

        public Cg17ZoneReportingData GetDataContext { get; set; }

        /// <summary>
        /// The columns have no header or binding until a caller sets them; a count of zero or less
        /// gives a grid with no columns.
        /// </summary>
        public static DataGrid MakeGrid(int columns)
        {
            DataGrid grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false };
            for (int i = 0; i < columns; i++)
            {
                grid.Columns.Add(new DataGridTextColumn());
            }
            return grid;
        }
    }

    public class Cg17UsersSmsRs485 : UserControl
    {
        public DataGrid dtgSmsRs485Header = Cg17Reporting.MakeGrid(8);
        /// <summary>
        /// Only columns 0 and 1 are bound below; the other 17 are left as MakeGrid made them.
        /// </summary>
        public DataGrid dtgSmsRs485 = Cg17Reporting.MakeGrid(19);

        public Cg17UsersSmsRs485()
        {
            // Unlike Cg17Reporting, this screen makes its own data object instead of taking one.
            GetDataContext = new Cg17UsersSmsRs485Data();
            ((DataGridTextColumn)dtgSmsRs485.Columns[0]).Binding = new Binding("IdStr");
            ((DataGridTextColumn)dtgSmsRs485.Columns[1]).Binding = new Binding("Tel");
            dtgSmsRs485.ItemsSource = GetDataContext.UserTelList;
            StackPanel panel = new StackPanel();
            panel.Children.Add(dtgSmsRs485Header);
            panel.Children.Add(dtgSmsRs485);
            Content = panel;
        }

        public Cg17UsersSmsRs485Data GetDataContext { get; set; }
    }

    public class Cg17Wireless : UserControl
    {
        public Label lblWirelessNoFWModulSlected = new Label();

        public Cg17Wireless()
        {
            Content = lblWirelessNoFWModulSlected;
        }
    }

    /// <summary>
    /// The keypads: a read-only grid of their numbers and serial numbers.
    /// </summary>
    public class Cg17TransmKeypads : UserControl
    {
        public Cg17TransmKeypads()
        {
            DataGrid dtgKeypads = Cg17Reporting.MakeGrid(2);
            dtgKeypads.IsReadOnly = true;
            dtgKeypads.Columns[0].Header = "Nr.";
            dtgKeypads.Columns[1].Header = "Serial number";
            ((DataGridTextColumn)dtgKeypads.Columns[0]).Binding = new Binding("IdStr");
            ((DataGridTextColumn)dtgKeypads.Columns[1]).Binding = new Binding("KeyPadSN");
            // GetDataContext is already set here, because property initializers run before the
            // constructor body.
            dtgKeypads.ItemsSource = GetDataContext.KeypadList;
            Content = dtgKeypads;
        }

        public Cg17TransmKeypadsData GetDataContext { get; set; } = new Cg17TransmKeypadsData();
    }

    public class Cg17ArcRep : UserControl
    {
        public Cg17ArcRepData GetDataContext { get; set; } = new Cg17ArcRepData();
    }

    public class Cg17PgmOutput : UserControl
    {
        public Cg17PgmOutputData GetDataContext { get; set; } = new Cg17PgmOutputData();
    }

    public class Cg17ZoneRestore : UserControl
    {
        public Cg17ZoneRestore(int zoneCount)
        {
            // The zone count is known only at construction, so this data object cannot come from
            // an initializer.
            GetDataContext = new Cg17ZoneRestoreData(zoneCount);
        }

        public Cg17ZoneRestoreData GetDataContext { get; set; }
    }

    public class Cg17Sensors : UserControl
    {
        /// <summary>
        /// Starts collapsed until ShowHideFuelSettings(true) is called.
        /// </summary>
        public GroupBox grbFuelSettings = new GroupBox { Header = "Fuel", Visibility = Visibility.Collapsed };

        public Cg17Sensors()
        {
            Content = grbFuelSettings;
        }

        public Cg17SensorsData GetDataContext { get; set; } = new Cg17SensorsData();

        /// <summary>
        /// Shows the fuel settings while a fuel module is among the RS485 modules.
        /// </summary>
        public void ShowHideFuelSettings(bool show)
        {
            // Collapsed rather than Hidden, so the hidden group takes no room in the layout.
            grbFuelSettings.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
