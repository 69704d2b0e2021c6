/*
 * Builds the searchable fields of the tray assembly costs list. Four text fields match
 * MixedFilterString by substring against the supplier code, the supplier's Name1, the product code
 * and the tool family code. Three more compare supplier, customer and product ids against a
 * TrayAssemblyCostFilterModel, which the advanced filter control sets. That model is both captured
 * by the field expressions and exposed as FilterModel.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.TrayAssemblyCosts;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter of the tray assembly costs list: text search on supplier, product and tool family
    /// codes, and the supplier, customer and product chosen in the advanced filter.
    /// </summary>
    public class TrayAssemblyCostsFilterViewModel : BaseFilterViewModel<TrayAssemblyCostModel, TrayAssemblyCost>
    {
        public TrayAssemblyCostsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            AdvancedFilter = new TrayAssemblyCostsAdvancedFilter(this);

            // A local instance is captured by the expressions below. Each call to
            // InitializeViewModel makes a fresh one and assigns it to FilterModel, so the fields
            // and FilterModel always share the same object.
            TrayAssemblyCostFilterModel filterModel = new TrayAssemblyCostFilterModel();

            // The first four fields use Contains, so a cost matches when any of those codes or
            // names contains the typed text; their flags are true, false, against false, true for
            // the last three. In the id fields a null id in the filter model lets every cost
            // through, so an unset choice does not narrow the list. For example, SupplierId 5
            // keeps only costs with SupplierId 5, while a null SupplierId keeps all of them.
            FilterableFields = new List<FilterableField<TrayAssemblyCost>>()
            {
                new FilterableField<TrayAssemblyCost>(trayAssemblyCost => trayAssemblyCost.Supplier.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.SupplierCode.Label"), true, false),
                new FilterableField<TrayAssemblyCost>(trayAssemblyCost => trayAssemblyCost.Supplier.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Supplier.Properties.Name1.Label"), true, false),
                new FilterableField<TrayAssemblyCost>(trayAssemblyCost => trayAssemblyCost.Product.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), true, false),
                new FilterableField<TrayAssemblyCost>(trayAssemblyCost => trayAssemblyCost.ToolFamily.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ToolFamilies.Properties.ToolFamily.Label"), true, false),

                new FilterableField<TrayAssemblyCost>(trayAssemblyCost => filterModel.SupplierId == null || trayAssemblyCost.SupplierId == filterModel.SupplierId, App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"), false, true),
                new FilterableField<TrayAssemblyCost>(trayAssemblyCost => filterModel.CustomerId == null || trayAssemblyCost.CustomerId == filterModel.CustomerId, App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), false, true),
                new FilterableField<TrayAssemblyCost>(trayAssemblyCost => filterModel.ProductId == null || trayAssemblyCost.ProductId == filterModel.ProductId, App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), false, true),
            };

            // The expressions above read this instance, so it is the one the advanced filter edits.
            FilterModel = filterModel;
        }

        /// <summary>
        /// Empty override: a culture change does nothing here, so the field labels keep the text
        /// read in InitializeViewModel until it runs again.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
