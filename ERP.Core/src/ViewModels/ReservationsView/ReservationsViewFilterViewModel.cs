/*
 * Supplies the reservation list's text filter as two predicates on ReservationItem: one matches
 * the document number and one matches the document date. The field list is built on first access
 * and then reused. Each predicate reads MixedFilterString when it is evaluated, so the cached list
 * still follows the current filter text. The filter callback goes to the base class unchanged.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.ReservationsView
{
    public class ReservationsViewFilterViewModel : BaseViewFilterViewModel<ReservationItem>
    {
        private List<FilterableViewField<ReservationItem>> _filterableFields;
        public override List<FilterableViewField<ReservationItem>> FilterableFields
        {
            get
            {
                // Built on the first read only. Later reads return the same list instance.
                if (_filterableFields == null)
                {
                    // The date is matched through ToString(), so a match depends on the current
                    // culture's date format. For example, typing part of the year matches every
                    // reservation dated in that year.
                    _filterableFields = new List<FilterableViewField<ReservationItem>>
                    {
                        new FilterableViewField<ReservationItem>(purchaseOrder => purchaseOrder.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),
                        new FilterableViewField<ReservationItem>(purchaseOrder => purchaseOrder.DocumentDate.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"))
                    };
                }
                return _filterableFields;
            }
        }
        /// <summary>
        /// Intentionally empty: these filters need no setup beyond the lazily built field list.
        /// </summary>
        public override void InitializeViewModel()
        {

        }
        /// <summary>
        /// The callback, BuildList in the reservations list, is stored by the base class so that
        /// changing the filter can reload the list.
        /// </summary>
        public ReservationsViewFilterViewModel(Func<Task> filter) : base(filter) { }
    }
}
