/*
 * Sets up the search for the suppliers and subcontractors list. InitializeViewModel attaches the
 * advanced filter panel, builds the filterable fields and stores a
 * SupplierSubcontractorFilterModel as FilterModel. Three fields match text columns against
 * MixedFilterString. The fourth reads SupplierId from that same filter model instance, so later
 * edits to FilterModel change what its captured expression matches.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.SuppliersSubcontractors;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for editing suppliers/subcontractors list filter.
    /// Extends the BaseFilterViewModel class.
    /// </summary>
    public class SuppliersSubcontractorsFilterViewModel : BaseFilterViewModel<SupplierModel, Supplier>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filter">The filter action.</param>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:Fields should be private", Justification = "Check if view model filter is active.")]
        public SuppliersSubcontractorsFilterViewModel(Action filter) : base(filter, true)
        {
            return;
        }

        /// <summary>
        /// Initializes the view model.
        /// Colocar as colunas que será feito a pesquisa em formato de preview
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            this.AdvancedFilter = new SuppliersSubcontractorsAdvancedFilter(this);
            this.HasCustomFilterableExpression = true;

            SupplierSubcontractorFilterModel filterModel = new SupplierSubcontractorFilterModel();

            // Because && binds tighter than ||, the fourth field reads (Id == SupplierId &&
            // SupplierId != null) || SupplierId == null. A SupplierId of 7 keeps only the supplier
            // with Id 7, and a null SupplierId lets every supplier through.
            this.FilterableFields = new List<FilterableField<Supplier>>()
            {
                new FilterableField<Supplier>(supplier => supplier.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Supplier>(supplier => supplier.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                new FilterableField<Supplier>(supplier => supplier.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Supplier.Properties.Name1.Label")),
                new FilterableField<Supplier>(supplier => supplier.Id == filterModel.SupplierId && filterModel.SupplierId != null || filterModel.SupplierId == null, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Suppliers.Text"), false, true),
            };

            // This must be the same filterModel object the fourth lambda captured; assigning a new
            // instance here would leave that field reading a different SupplierId.
            this.FilterModel = filterModel;
            return;
        }

        /// <summary>
        /// The base handler is not called, so a culture change does nothing in this view model and
        /// the labels fetched in InitializeViewModel stay as they were.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            return;
        }

        /// <summary>
        /// Updates the filterable fields.
        /// </summary>
        public override void UpdateFilterableFields()
        {
            SupplierSubcontractorFilterModel filterModel = (SupplierSubcontractorFilterModel)this.FilterModel;

            return;
        }
    }
}
