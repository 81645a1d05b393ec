using System.Collections.Generic;

namespace SPConfig.SP231.Data
{
    /// <summary>
    /// The users of the SP231 module, as the partitions tab looks them up.
    /// </summary>
    public class SP231UsersData
    {
        public List<User> UsersList = new List<User>();
    }

    /// <summary>
    /// P1..P8 are read by name, so they stay public properties. The four partition numbers count
    /// from 1.
    /// </summary>
    public class User
    {
        public string UserType { get; set; }
        public bool P1 { get; set; }
        public bool P2 { get; set; }
        public bool P3 { get; set; }
        public bool P4 { get; set; }
        public bool P5 { get; set; }
        public bool P6 { get; set; }
        public bool P7 { get; set; }
        public bool P8 { get; set; }
        public int RfKeyfob { get; set; }
        public int DialP { get; set; }
        public int IbuttP { get; set; }
        public int RFP { get; set; }
    }
}
