/*
 * Holds the filter values for a purchase order row list and raises a change notification after
 * each property set. StartDate/EndDate and the delivery date pair keep start no later than end,
 * and a setter that would break this stores null instead of the value. ClosedOnly is stored
 * without checks. The three static ids read the closed and open choices from application settings
 * on every access. The constructor clears all filters, so each new instance starts unfiltered.
 */
using System;

using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    public class PurchaseOrderRowFilterModel : BaseFilterModel<PurchaseOrderRow, IGenericTable<ITableField>>
    {
        #region Properties

        // Filters
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // Equal dates are accepted, and a null value fails the lifted comparison but still
                // ends as null. Example: with EndDate on the 10th, setting the 12th stores null,
                // while the 9th is kept.
                if (value <= EndDate || EndDate == null)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _startDate;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Mirrors the StartDate rule, so on a conflict the bound set second is the one
                // discarded.
                if(value >= StartDate || StartDate == null)
                    _endDate = value;
                else
                    _endDate = null;

                NotifyPropertyChanged("EndDate");
            }
        }

        private DateTime? _endDate;

        public DateTime? DeliveryStartDate
        {
            get { return _deliveryStartDate; }
            set
            {
                // Same rule as StartDate, applied to the delivery range.
                if (value <= DeliveryEndDate || DeliveryEndDate == null)
                    _deliveryStartDate = value;
                else
                    _deliveryStartDate = null;

                NotifyPropertyChanged("DeliveryStartDate");
            }
        }

        private DateTime? _deliveryStartDate;

        public DateTime? DeliveryEndDate
        {
            get { return _deliveryEndDate; }
            set
            {
                if (value >= DeliveryStartDate || DeliveryStartDate == null)
                    _deliveryEndDate = value;
                else
                    _deliveryEndDate = null;

                NotifyPropertyChanged("DeliveryEndDate");
            }
        }

        private DateTime? _deliveryEndDate;

        private bool? _closedOnly { get; set; }
        public bool? ClosedOnly
        {
            get => _closedOnly;
            set
            {
                _closedOnly = value;
                NotifyPropertyChanged("ClosedOnly");
            }
        }

        // int values
        public static int OnlyClosed => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyClosed");
        public static int OnlyOpen => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyOpen");
        public static int ClosedAndOpen => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:ClosedAndOpen");
        #endregion
        /// <summary>
        /// Constructor for the model from the entity
        /// </summary>
        /// <param name="entity">The entity. New entity is created if this is null</param>
        public PurchaseOrderRowFilterModel(PurchaseOrderRow entity = null) : base(entity ?? new PurchaseOrderRow())
        {
            ClearProperties();
        }


        /// <summary>
        /// Setting null always ends as null whatever the other bound holds, so the order of these
        /// resets does not matter.
        /// </summary>
        public void ClearProperties()
        {
            StartDate = null;
            EndDate = null;
            DeliveryStartDate = null;
            DeliveryEndDate = null;
            ClosedOnly = null;
        }
    }
}
