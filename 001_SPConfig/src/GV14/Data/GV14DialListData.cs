using System.Collections.ObjectModel;

namespace SPConfig.GV14.Data
{
    /// <summary>
    /// The GV14 dial list. The grid makes its columns from Phone's properties in their order:
    /// column 0 the name, column 1 the number.
    /// </summary>
    public class GV14DialListData
    {
        public GV14DialListData()
        {
            PhonesList = new ObservableCollection<Phone>();
        }

        public ObservableCollection<Phone> PhonesList { get; set; }
    }

    /// <summary>
    /// One row of the dial list.
    /// </summary>
    public class Phone
    {
        public string Name { get; set; }
        public string Number { get; set; }
    }
}
