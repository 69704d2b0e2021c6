/*
 * Filters production order rows for the material pickings view. A search matches the order's
 * document number, and advanced conditions cover the production date range, the machine and the
 * product quality. The advanced conditions read a ProductionOrderRowFilterModel that the lambdas
 * capture and that is then published as FilterModel. Values set on that model later therefore
 * change what the query matches.
 */
using ERP.Core.UserControls.MaterialPickings;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class MaterialPickingsFilterViewModel : BaseFilterViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        public MaterialPickingsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The advanced filter control receives this view model as its owner.
            AdvancedFilter = new MaterialPickingsAdvancedFilter(this);
            // The filter model is created before the lambdas so they can capture it, and the same
            // instance is assigned to FilterModel below.
            ProductionOrderRowFilterModel filterModel = new(null);

            FilterableFields = new List<FilterableField<ProductionOrderRow>>()
            {
                new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Order.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"), true),
                new FilterableField<ProductionOrderRow>(x => filterModel.StartDate == null || x.ProductionDate >= filterModel.StartDate, Resources.Entities_Default_Properties_From_Label, false, true),
                new FilterableField<ProductionOrderRow>(x => filterModel.EndDate == null || x.ProductionDate <= filterModel.EndDate, App.Resources.GetByKey("Entities.Default.Properties.To.Label"), isAdvanced: true),
                new FilterableField<ProductionOrderRow>(x => filterModel.MachineId == null || (x.ProductionOrderRowRoutings.FirstOrDefault() != null && x.ProductionOrderRowRoutingStatus.FirstOrDefault() != null && x.ProductionOrderRowRoutingStatus.FirstOrDefault().MachineId == filterModel.MachineId), App.Resources.GetByKey("ComboBoxes.TransactionTypeAccountTypes.Items.Machine"), isAdvanced: true),
                new FilterableField<ProductionOrderRow>(x => filterModel.QualityId == null || (x.Product.QualityId != null && x.Product.QualityId == filterModel.QualityId), App.Resources.GetByKey("Entities.Product.Properties.Quality.Label"), isAdvanced: true)
            };

            FilterModel = filterModel;
        }

        /// <summary>
        /// The override has an empty body and no base call, so culture changes trigger nothing in
        /// this filter.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
    }
}
