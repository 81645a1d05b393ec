using System.Collections.Generic;

namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// Numbers or names the module ignores, up to 64 characters each; a row is shaped like the
    /// admins' acknowledgement texts.
    /// </summary>
    public class Gv17UsersBlacklistData
    {
        public List<Gv17UsersAdminsData.TextAck> BlackListLst { get; private set; }

        public Gv17UsersBlacklistData()
        {
            BlackListLst = new List<Gv17UsersAdminsData.TextAck>();
            for (int i = 0; i < 50; i++)
            {
                BlackListLst.Add(new Gv17UsersAdminsData.TextAck { Id = i + 1 });
            }
        }
    }
}
