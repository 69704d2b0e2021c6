/*
 * Records one user session on a named computer as a required user id, an online flag that starts
 * false and a computer name string, with writes going through SetProperty. Nothing here sets
 * IsOnline; callers change it.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A user's session on a computer, and whether it is online.
    /// </summary>
    public class Session : BaseEntity
    {
        private bool _isOnline;
        private int _userId;
        private string _computerFullName;

        public bool IsOnline
        {
            get { return _isOnline; }
            set { SetProperty(ref _isOnline, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public string ComputerFullName
        {
            get { return _computerFullName; }
            set { SetProperty(ref _computerFullName, value); }
        }
    }
}
