/*
 * Filter model over PalletMovement holding a date range whose setters refuse an inverted range,
 * plus static combo-box item ids read from app settings. Each date setter compares the new value
 * with the other bound and stores null instead of a value that would put start after end. Both
 * setters raise change notification either way.
 */
using ERP.Database;
using ERP.Domain;
using System;

namespace ERP.Core.Models
{
    public class PalletMovementFilterModel : BaseFilterModel<PalletMovement, IGenericTable<ITableField>>
    {
        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // With EndDate at 10 March, setting 5 March stores it, but 12 March stores null; a
                // null value also stores null.
                if (EndDate == null || value <= EndDate)
                    _startDate = value;
                else
                    _startDate = null;

                NotifyPropertyChanged();
            }
        }


        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // With StartDate at 5 March, setting 3 March stores null rather than an end before
                // the start.
                if (StartDate == null || value >= StartDate)
                    _endDate = value;
                else
                    _endDate = null;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Each id is read from app settings on every access.
        /// </summary>
        public static int OnlyCustomers { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletMovementsEditableListFilters:OnlyCustomers"); } }
        public static int OnlySuppliers { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletMovementsEditableListFilters:OnlySuppliers"); } }
        public static int OnlyCarriers { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletMovementsEditableListFilters:OnlyCarriers"); } }
        public static int OnlyDeposits { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletMovementsEditableListFilters:OnlyDeposits"); } }
        public static int AllSubjects { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletMovementsEditableListFilters:AllSubjects"); } }

        public PalletMovementFilterModel(PalletMovement entity = null) : base(entity ?? new PalletMovement())
        {
            // Going through the setters raises a change notification for each bound and starts the
            // range unbounded.
            StartDate = null;
            EndDate = null;
        }
    }
}
