/*
 * Represents a cash register by code and description and groups its CashRegisterUsers and
 * CashRegisterClosures. Both collections are created empty in the constructor, so items can be
 * added to a new register without null checks.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A cash register with its users and closures.
    /// </summary>
    public class CashRegister : BaseEntity
    {
        private string _code;
        private string _description;

        public CashRegister()
        {
            CashRegisterClosures = new ObservableCollection<CashRegisterClosure>();
            CashRegisterUsers = new ObservableCollection<CashRegisterUser>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        /// <summary>
        /// Each collection raises CollectionChanged when items are added or removed.
        /// </summary>
        public virtual ObservableCollection<CashRegisterUser> CashRegisterUsers { get; set; }
        public virtual ObservableCollection<CashRegisterClosure> CashRegisterClosures { get; set; }
    }
}
