using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// A user role with its login type and cost centers.
    /// </summary>
    public class Role : BaseEntity
    {
        private string _name;
        private bool _isDeleted;
        private int _loginTypeId;

        public Role()
        {
            RoleCostCenters = new ObservableCollection<RoleCostCenter>();
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public bool isDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        /// <summary>
        /// The same deleted flag under the base entity's name; queries name it isDeleted.
        /// </summary>
        public override bool IsDeleted { get => isDeleted; set => isDeleted = value; }

        public int LoginTypeId
        {
            get { return _loginTypeId; }
            set { SetProperty(ref _loginTypeId, value); }
        }

        public virtual ObservableCollection<RoleCostCenter> RoleCostCenters { get; set; }
    }
}
