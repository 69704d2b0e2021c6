/*
 * Backs the editable grid of rows inside one purchase catalog. Rows live in FatherCollection,
 * which is shared with the caller, and the DbContext from the constructor also tracks deletions of
 * saved rows. Add and Delete both raise ModelsList and HasRows notifications so bindings refresh.
 * The parent PurchaseCatalogModel supplies the product and supplier that set default discounts for
 * new rows, as well as the measure unit and price precision shown with them. ModelBuilder wraps
 * every row with that same parent.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PurchaseCatalogRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<PurchaseCatalogRowModel, PurchaseCatalogRow>
    {
        /// <summary>
        /// Cache for MeasureUnit: a non-null value is returned as is, while null means the lookup
        /// runs again on the next read.
        /// </summary>
        private string _measureUnit;

        public PurchaseCatalogModel PurchaseCatalogModel { get; set; }

        public string MeasureUnit
        {
            get
            {
                // Once a code is cached it is kept, so a later change of product on the catalog
                // does not change it unless the setter replaces it.
                if (_measureUnit != null) return _measureUnit;

                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (PurchaseCatalogModel != null)
                    {
                        // Without a product id the cache stays null and the getter returns null.
                        if (PurchaseCatalogModel.ProductId.HasValue)
                        {
                            _measureUnit = PurchaseCatalogModel.Product.MainMeasureUnit.Code;
                        }
                    }
                }

                return _measureUnit;
            }

            set
            {
                _measureUnit = value;
                NotifyPropertyChanged("MeasureUnit");
            }
        }

        public int PriceDecimalsNumber
        {
            get
            {
                // With no product on the catalog, the precision comes from the application
                // setting; otherwise every read opens a new context and queries the product's
                // group.
                if (PurchaseCatalogModel.Product == null)
                {
                    return AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");
                }

                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var priceDecimalsNumber = db.Products.Where(x => x.Id == PurchaseCatalogModel.ProductId)
                                                .Select(x => x.ProductGroup.PriceDecimalsNumber)
                                                .FirstOrDefault();

                    return priceDecimalsNumber;
                }
            }
        }

        public bool HasRows
        {
            // Rows flagged IsDeleted are ignored, so a collection holding only such rows reports
            // no rows.
            get { return FatherCollection.Any(x => !x.IsDeleted); }
        }

        public bool ArePurchaseCatalogRowsDiscountsEnabled
        {
            get
            {
                return AppSettings.GetValue<bool>("ManufacturingInformations.ArePurchaseCatalogRowsDiscountsEnabled");
            }

            // Assignments are discarded; reads always come from the application setting.
            set
            {
                // Nothing to do here
            }
        }

        public PurchaseCatalogRowsInnerEditableListViewModel(ObservableCollection<PurchaseCatalogRow> fatherCollection, ErpDatabaseContainer dbContext, PurchaseCatalogModel purchaseCatalogModel)
            : base(fatherCollection, dbContext)
        {
            PurchaseCatalogModel = purchaseCatalogModel;
        }

        public override PurchaseCatalogRowModel ModelBuilder(PurchaseCatalogRow entity)
        {
            // Every row model gets the same parent catalog model that this list holds.
            return new PurchaseCatalogRowModel(entity, PurchaseCatalogModel);
        }

        public override void Add(object param)
        {
            // Discounts default from the product category and the catalog's supplier; when there
            // is no product, category id 0 is passed.
            var purchaseCatalogRow = new PurchaseCatalogRow
            {
                Discount1 = ProductCategoryDiscountModel.GetSupplierRowDiscount1(PurchaseCatalogModel.Product?.ProductCategoryId ?? 0, PurchaseCatalogModel.Entity.SupplierId),
                Discount2 = ProductCategoryDiscountModel.GetSupplierRowDiscount2(PurchaseCatalogModel.Product?.ProductCategoryId ?? 0, PurchaseCatalogModel.Entity.SupplierId),
                PurchaseCatalog = PurchaseCatalogModel.Entity,
            };

            FatherCollection.Add(purchaseCatalogRow);
            // Raised so that bindings on the model list and on HasRows re-read them after the new
            // row is added.
            NotifyPropertyChanged("ModelsList");
            NotifyPropertyChanged("HasRows");
        }

        public override void Edit(PurchaseCatalogRowModel model)
        {
           
        }

        public override void Delete(PurchaseCatalogRowModel model)
        {
            FatherCollection.Remove(model.Entity);
            // Rows never saved only leave the collection. Saved rows are also removed from the
            // shared context, so they are deleted from the database when that context is saved.
            if (!model.Entity.IsNew)
            {
                DbContext.Set<PurchaseCatalogRow>().Remove(model.Entity);
            }
            NotifyPropertyChanged("ModelsList");
            NotifyPropertyChanged("HasRows");
        }
    }
}
