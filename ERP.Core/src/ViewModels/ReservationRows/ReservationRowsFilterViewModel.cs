/*
 * Builds the reservation-row filter, whose fields are predicates that all read one shared
 * ReservationRowFilterModel. InitializeViewModel creates the advanced filter control on the UI
 * thread, builds the fields, and then publishes the model as FilterModel. For the date, closed and
 * product criteria, a null value makes the predicate true, so that criterion does not narrow the
 * rows. The culture and field-update overrides are left empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Models;
using System.Windows;
using ERP.Core.UserControls.ReservationRows;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.ReservationRows
{
    /// <summary>
    /// Filter for reservation rows, by document number, document date range, closed state and
    /// product.
    /// </summary>
    public class ReservationRowsFilterViewModel : BaseFilterViewModel<ReservationRowModel, ReservationRow>
    {

        #region Methods 

        public ReservationRowsFilterViewModel(Action filter) : base(filter, true) { }

        #endregion Methods 

        #region Method 

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {

            // The advanced filter control is created on the UI thread, because this method may run
            // from a worker thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.AdvancedFilter = new ReservationRowsAdvancedFilter(this);
            });

            // All the filter expressions capture this one filterModel instance. It is also
            // assigned to FilterModel below, so edits to FilterModel change the expressions'
            // results.
            var filterModel = new ReservationRowFilterModel();

            // Date bounds are inclusive, so StartDate 2 and EndDate 5 keep rows dated 2 through 5.
            // A ClosedOnly of null passes every row, true keeps only closed rows, and false keeps
            // only open ones. For the product, null and 0 both mean any product.
            FilterableFields = new List<FilterableField<ReservationRow>>()
                {
                    new FilterableField<ReservationRow>(reservationRow => reservationRow.Reservation.DocumentNumber.Contains(filterModel.DocumentNumber),
                                                       App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), isActive: true, isAdvanced: true),

                    new FilterableField<ReservationRow>(reservationRow => filterModel.StartDate==null||
                                                      (filterModel.StartDate!=null&&reservationRow.Reservation.DocumentDate >= filterModel.StartDate),
                                                      App.Resources.GetByKey("Entities.Default.Properties.From.Label"),
                                                      isActive: true, isAdvanced: true),

                    new FilterableField<ReservationRow>( reservationRow => filterModel.EndDate==null||
                                                      (filterModel.EndDate!=null&&reservationRow.Reservation.DocumentDate <= filterModel.EndDate),
                                                       App.Resources.GetByKey("Entities.Default.Properties.To.Label"),isActive: true, isAdvanced: true),

                    new FilterableField<ReservationRow>( reservationRow => filterModel.ClosedOnly==null||
                                                        (filterModel.ClosedOnly==reservationRow.IsClosed),
                                                        "",isActive: true, isAdvanced: true),

                    new FilterableField<ReservationRow>( reservationRow => filterModel.ProductId==null||
                                                        (filterModel.ProductId==0)||
                                                        (filterModel.ProductId!=null && filterModel.ProductId!=0&&
                                                         filterModel.ProductId==reservationRow.ProductId),
                                                        App.Resources.GetByKey("Entities.Default.Properties.To.Label"),isActive: true, isAdvanced: true)
                };
            // This is the same instance the predicates captured.
            // ReservationRowsAdvancedFilterViewModel.ClearFilter casts FilterModel back to
            // ReservationRowFilterModel and clears it, which makes the date, closed and product
            // predicates pass every row again.
            this.FilterModel = filterModel;
        }


        #endregion Method 

        /// <summary>
        /// Empty, so the labels resolved in InitializeViewModel keep the culture they were built
        /// in.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
        /// <summary>
        /// Empty, so the fields built in InitializeViewModel are not rebuilt by this call.
        /// </summary>
        public override void UpdateFilterableFields()
        {

        }
    }
}
