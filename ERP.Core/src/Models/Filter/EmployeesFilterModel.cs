/*
 * Employee filter model with name, surname, email and number as text fields. Each setter stores
 * the value and raises a change notification, and property changes are forwarded to the base
 * model's entity handling.
 */
using ERP.Database.Authentication;

namespace ERP.Core.Models.Filter
{
    class EmployeesFilterModel : Domain.BaseFilterModel<Employee, Database.IGenericTable<Database.ITableField>>
    {
        private string _employeeName;
        private string _employeeSurname;
        private string _employeeEmail;
        private string _employeeNumber;

        public string EmployeeName
        {
            get { return _employeeName; }
            set
            {
                _employeeName = value;
                NotifyPropertyChanged();
            }
        }

        public string EmployeeSurname
        {
            get { return _employeeSurname; }
            set
            {
                _employeeSurname = value;
                NotifyPropertyChanged();
            }
        }

        public string EmployeeEmail
        {
            get { return _employeeEmail; }
            set
            {
                _employeeEmail = value;
                NotifyPropertyChanged();
            }
        }

        public string EmployeeNumber
        {
            get { return _employeeNumber; }
            set
            {
                _employeeNumber = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// When no entity is given, the base model gets a new empty Employee, so it never receives
        /// null.
        /// </summary>
        public EmployeesFilterModel(Employee entity = null)
            : base(entity ?? new Database.Authentication.Employee())
        {
            
        }

        /// <summary>
        /// Every notification goes to OnEntityPropertyChanged with the same sender and arguments,
        /// whichever property changed.
        /// </summary>
        public override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnEntityPropertyChanged(sender, e);
        }
    }
}
