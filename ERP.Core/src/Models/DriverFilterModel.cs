/*
 * Holds the driver status chosen for filtering, raising a change notification when it is set, and
 * forwards property changes to the entity handler.
 */
using System.ComponentModel;
using ERP.Database;
using ERP.Core.ViewModels;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class DriverFilterModel : BaseFilterModel<Driver, IGenericTable<ITableField>>
    {
        private DriversFilterViewModel.DriverStatus _selectedDriverStatus;
        public DriversFilterViewModel.DriverStatus SelectedDriverStatus
        {
            get => _selectedDriverStatus;
            set
            {
                _selectedDriverStatus = value;
                NotifyPropertyChanged("SelectedDriverStatus");
            }
        }

        /// <summary>
        /// A null argument is replaced by a new Driver, so the base always receives an entity.
        /// </summary>
        public DriverFilterModel(Driver entity = null):
            base(entity??new Driver())
        {
        }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => OnEntityPropertyChanged(sender, e);
    }
}
