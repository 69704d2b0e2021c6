using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Session : BaseEntity
    {
        private bool _isOnline;
        private int _userId;
        private string _computerFullName;

        public bool IsOnline
        {
            get { return _isOnline; }
            set { SetProperty(ref _isOnline, value, nameof(IsOnline)); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public string ComputerFullName
        {
            get { return _computerFullName; }
            set { SetProperty(ref _computerFullName, value, nameof(ComputerFullName)); }
        }
    }
}
