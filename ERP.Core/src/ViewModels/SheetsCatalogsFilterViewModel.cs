/*
 * Builds the filter for sheets catalogs, with an advanced filter control and two groups of
 * filterable fields. Three quick-search fields match the filter text against the description and
 * the customer's name and code. Four further fields test customer, effective date, expiration date
 * and current validity against one SheetsCatalogFilterModel, which is then exposed as FilterModel.
 * Each of these four is written as "match when the criterion is set, or pass when it is not", so
 * an empty criterion lets every catalog through.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.SheetsCatalogs;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogsFilterViewModel : BaseFilterViewModel<SheetsCatalogModel, SheetsCatalog>
    {
        public SheetsCatalogsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            AdvancedFilter = new SheetsCatalogsAdvancedFilter(this);
            // This single instance is captured by the lambdas below and assigned to FilterModel at
            // the end, so values set on FilterModel later change what those lambdas test.
            SheetsCatalogFilterModel filterModel = new SheetsCatalogFilterModel();
            // Today's date is taken once, at initialization, and the status field keeps comparing
            // against it until InitializeViewModel runs again.
            var today = DateTime.Now.Date;
            // Because && binds tighter than ||, each criterion field reads (row matches && value
            // set) || value not set. DbFunctions.TruncateTime drops the time part inside the
            // query, so a catalog that becomes effective at 10:30 on the chosen day still passes
            // the >= test.
            FilterableFields = new List<FilterableField<SheetsCatalog>>()
            {
                new FilterableField<SheetsCatalog>(sheetsCatalog => sheetsCatalog.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), false),
                new FilterableField<SheetsCatalog>(sheetsCatalog => sheetsCatalog.Customer.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label"), false),
                new FilterableField<SheetsCatalog>(sheetsCatalog => sheetsCatalog.Customer.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), false),
                new FilterableField<SheetsCatalog>(salesCatalogRow => salesCatalogRow.CustomerId == filterModel.CustomerId && filterModel.CustomerId != null || filterModel.CustomerId == null, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Customers.Text"), false, true),
                new FilterableField<SheetsCatalog>(salesCatalogRow => DbFunctions.TruncateTime(salesCatalogRow.EffectiveDate) >= filterModel.EffectiveDate && filterModel.EffectiveDate != null || filterModel.EffectiveDate == null, App.Resources.GetByKey("Entities.SalesCatalog.Properties.EffectiveDate.Label"), false, true),
                new FilterableField<SheetsCatalog>(salesCatalogRow => DbFunctions.TruncateTime(salesCatalogRow.ExpirationDate) <= filterModel.ExpirationDate && filterModel.ExpirationDate != null || filterModel.ExpirationDate == null, App.Resources.GetByKey("Entities.SalesCatalog.Properties.ExpirationDate.Label"), false, true),
                new FilterableField<SheetsCatalog>(salesCatalogRow => DbFunctions.TruncateTime(salesCatalogRow.EffectiveDate) <= today && DbFunctions.TruncateTime(salesCatalogRow.ExpirationDate) >= today && filterModel.IsActive || !filterModel.IsActive, App.Resources.GetByKey("Entities.Default.Properties.Status.Label"), false, true)
            };

            FilterModel = filterModel;
        }

        /// <summary>
        /// The empty override replaces the base handler without calling it, so a culture change
        /// runs nothing for this filter.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
