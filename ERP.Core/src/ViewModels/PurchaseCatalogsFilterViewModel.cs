/*
 * Builds the search fields for the purchase catalog list. Text fields match MixedFilterString
 * against the supplier name, the subcontractor work description, the product code and its three
 * descriptions, and the product's supplier references that are not flagged deleted. The other
 * fields read one PurchaseCatalogFilterModel, and that same instance becomes FilterModel, so
 * values later set on FilterModel change which catalogs match. A last field keeps only catalogs
 * valid today. InitializeViewModel ends by creating the PurchaseCatalogsAdvancedFilter control
 * around this view model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.PurchaseCatalogs;
using ERP.Database;
using Humanizer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PurchaseCatalogsFilterViewModel : BaseFilterViewModel<PurchaseCatalogModel, PurchaseCatalog>
    {
        public PurchaseCatalogsFilterViewModel(Action filter) : base(filter)
        {

        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // This one filter model is captured by every predicate below; its properties are read
            // when a predicate is evaluated, not now.
            PurchaseCatalogFilterModel filterModel = new PurchaseCatalogFilterModel(null);

            // Every id field follows the pattern null-or-equal, so an unset value matches every
            // catalog. With ProductGroupId null all catalogs pass; with 5, only catalogs whose
            // product is in group 5 pass. The date fields reach the same result through operator
            // precedence, because && binds before ||, so a null EffectiveDate or ExpirationDate
            // also lets every catalog through.
            FilterableFields = new List<FilterableField<PurchaseCatalog>>
            {

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => purchaseCatalog.Supplier.Name1.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Supplier.Properties.Name1.Label"),
                    true,
                    false,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => purchaseCatalog.SubcontractorWork.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Machine.Properties.Description.Label"),
                    true,
                    false,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => purchaseCatalog.Product.Code.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Code.Label"),
                    true,
                    false,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => purchaseCatalog.Product.Description1.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Description.Label"),
                    true,
                    false,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => purchaseCatalog.Product.Description2.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"),
                    true,
                    false,
                    null),
                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => purchaseCatalog.Product.Description3.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"),
                    true,
                    false,
                    null),
                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => purchaseCatalog.Product.ProductSupplierReferences.Any(productCustomer => !productCustomer.IsDeleted && productCustomer.Reference.Contains(MixedFilterString)),
                    App.Resources.GetByKey("Entities.AlarmStocks.Properties.ProductSupplierReference.Label"),
                    true,
                    false,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => filterModel.ProductGroupId == null || filterModel.ProductGroupId != null && filterModel.ProductGroupId.Value == purchaseCatalog.Product.ProductGroupId,
                    App.Resources.GetByKey("Entities.PurchaseCatalogs.Properties.ProductGroup.Label"),
                    true,
                    true,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => filterModel.ProductId == null || filterModel.ProductId != null && filterModel.ProductId.Value == purchaseCatalog.ProductId,
                    App.Resources.GetByKey("Entities.PurchaseCatalogs.Properties.Product.Label"),
                    true,
                    true,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => filterModel.ProductCategoryId == null || filterModel.ProductCategoryId != null && filterModel.ProductCategoryId.Value == purchaseCatalog.Product.ProductCategoryId,
                    App.Resources.GetByKey("Entities.PurchaseCatalogs.Properties.ProductCategory.Label"),
                    true,
                    true,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => filterModel.SupplierId == null || filterModel.SupplierId != null && filterModel.SupplierId.Value == purchaseCatalog.SupplierId,
                    App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"),
                    true,
                    true,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => DbFunctions.TruncateTime(purchaseCatalog.EffectiveDate) >= filterModel.EffectiveDate && filterModel.EffectiveDate != null || filterModel.EffectiveDate == null,
                    App.Resources.GetByKey("Entities.SalesCatalog.Properties.EffectiveDate.Label"),
                    false,
                    true,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => DbFunctions.TruncateTime(purchaseCatalog.ExpirationDate) <= filterModel.ExpirationDate && filterModel.ExpirationDate != null || filterModel.ExpirationDate == null,
                    App.Resources.GetByKey("Entities.SalesCatalog.Properties.ExpirationDate.Label"),
                    false,
                    true,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog => filterModel.SubcontractorWorkId == null || filterModel.SubcontractorWorkId != null && filterModel.SubcontractorWorkId.Value == purchaseCatalog.SubcontractorWorkId,
                    App.Resources.GetByKey("ComboBoxes.DepositTypes.Items.SubcontractorWork"),
                    false,
                    true,
                    null),

                new FilterableField<PurchaseCatalog>(
                    purchaseCatalog =>
                                        DbFunctions.TruncateTime(purchaseCatalog.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Now) &&
                                        DbFunctions.TruncateTime(purchaseCatalog.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Now),
                    App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"),
                    true,
                    true,
                    null)

            };

            // Hands the filterModel instance that the predicates captured to FilterModel, so
            // values set through FilterModel are the ones the predicates read.
            FilterModel = filterModel;
            // The advanced filter control is built after the fields and the filter model exist,
            // and it receives this view model.
            AdvancedFilter = new PurchaseCatalogsAdvancedFilter(this);
        }

        /// <summary>
        /// Labels were read from resources when the fields were built, so they keep their language
        /// until InitializeViewModel runs again.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
    }
}
