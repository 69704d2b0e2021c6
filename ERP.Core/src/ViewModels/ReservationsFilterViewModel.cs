/*
 * Defines the quick-filter rules for reservations: the text in MixedFilterString is matched as a
 * substring against the document number or the text form of the document date, and each rule
 * carries a localized label.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;

using System;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ReservationsFilterViewModel viewmodel.
    /// </summary>
    public class ReservationsFilterViewModel : BaseFilterViewModel<ReservationModel, Reservation>
    {
        #region Public Methods

        /// <summary>
        /// ReservationsFilterViewModel default constructor.
        /// </summary>
        public ReservationsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        /// <summary>
        /// Filtering logics definition.
        /// </summary>
        public override void InitializeViewModel(Boolean shouldLoadAdvancedFilters = true)
        {
            // The date rule compares against DocumentDate.ToString(), so a match depends on how
            // the date is formatted as text, not on its date value.
            FilterableFields = new()
            {
                new(customer => customer.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),
                new(customer => customer.DocumentDate.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label")),
            };
        }


        /// <summary>
        /// The empty override means the base handler is not invoked when the culture property
        /// changes.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        #endregion
    }
}
