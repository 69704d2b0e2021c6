/*
 * Holds an employee's personal and contact data, a signature text, three cost ids and a
 * soft-delete flag, plus four link collections. The constructor creates all four collections
 * empty. Two properties share one deleted flag, so either name reads and writes the same field.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// An employee: name, contacts, signature, cost limits, cost centers, departments, deposits and product groups.
    /// </summary>
    public class Employee : BaseEntity
    {
        private string _email;
        /// <summary>
        /// The three cost ids are plain ints: a new employee has 0 in each until set, and none of
        /// them has a navigation property in this class.
        /// </summary>
        private int _maxCostId;
        private int _minCostId;
        private string _name;
        private string _phoneNumber;
        private string _signature;
        private int _silentCostId;
        private string _surname;
        /// <summary>
        /// Backs both isDeleted and the IsDeleted override; the override forwards to isDeleted, so
        /// a write under either name passes through the same SetProperty call.
        /// </summary>
        private bool _isDeleted;

        public Employee()
        {
            // Created here so a freshly built employee never exposes null link collections; the
            // public setters below can still replace them, including with null.
            EmployeeCostCenters = new ObservableCollection<EmployeeCostCenter>();
            EmployeeDepartments = new ObservableCollection<EmployeeDepartment>();
            EmployeeDeposits = new ObservableCollection<EmployeeDeposit>();
            EmployeeProductGroups = new ObservableCollection<EmployeeProductGroup>();
        }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public int MaxCostId
        {
            get { return _maxCostId; }
            set { SetProperty(ref _maxCostId, value); }
        }

        public int MinCostId
        {
            get { return _minCostId; }
            set { SetProperty(ref _minCostId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value); }
        }

        public string Signature
        {
            get { return _signature; }
            set { SetProperty(ref _signature, value); }
        }

        public int SilentCostId
        {
            get { return _silentCostId; }
            set { SetProperty(ref _silentCostId, value); }
        }

        public string Surname
        {
            get { return _surname; }
            set { SetProperty(ref _surname, value); }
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

        public virtual ObservableCollection<EmployeeCostCenter> EmployeeCostCenters { get; set; }
        public virtual ObservableCollection<EmployeeDepartment> EmployeeDepartments { get; set; }
        public virtual ObservableCollection<EmployeeDeposit> EmployeeDeposits { get; set; }
        public virtual ObservableCollection<EmployeeProductGroup> EmployeeProductGroups { get; set; }
    }
}
