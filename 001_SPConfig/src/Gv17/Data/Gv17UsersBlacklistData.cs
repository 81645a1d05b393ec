using System;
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

        /// <summary>
        /// The rows in the configuration image, EntryLength bytes each.
        /// </summary>
        public const int BlackListOffset = 5120;
        public const int EntryLength = 64;

        public Gv17UsersBlacklistData()
        {
            BlackListLst = new List<Gv17UsersAdminsData.TextAck>();
            for (int i = 0; i < 50; i++)
            {
                BlackListLst.Add(new Gv17UsersAdminsData.TextAck { Id = i + 1 });
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < BlackListLst.Count; i++)
            {
                BlackListLst[i].Name = Functions.GetStringFromBytesChangedCharset(data, BlackListOffset + i * EntryLength, EntryLength, Globals.CodePage);
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < BlackListLst.Count; i++)
            {
                Array.Copy(Functions.getBytesFromStringChangedCharset(BlackListLst[i].Name, EntryLength, Globals.CodePage), 0, data, BlackListOffset + i * EntryLength, EntryLength);
            }
            return data;
        }
    }
}
