/*
 * Defines the export settings for an alarm-stock product report. The view model is fed either by a
 * paginator of Product entities or by ProductModel items that are already built, and it declares
 * which columns can be exported. LoadExportableFields lets the base class load first and then
 * replaces ExportableFields with fifteen columns. Some columns read straight from the entity and
 * others from values the model exposes. Both constructors pass their source to the base class and
 * then call LoadUserDynaExportableFields, so that call always follows base construction.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class AlarmStocksProductsReportExportViewModel : DynaExportViewModel<ProductModel, Product>
    {
        #region Constructors 

        /// <summary>
        /// Paginator variant: rows arrive as Product entities, the type ModelBuilder accepts; the
        /// base receives false as its second argument, as in the other constructor.
        /// </summary>
        public AlarmStocksProductsReportExportViewModel(Paginator<Product> paginator) : base(paginator,false)
        {
            this.LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Variant taking ProductModel items directly instead of a paginator of entities.
        /// </summary>
        public AlarmStocksProductsReportExportViewModel(IEnumerable<ProductModel> query) : base(query,false)
        {
            this.LoadUserDynaExportableFields();
        }

        #endregion

        #region Methods

        /// <summary>
        ///  Instantiates the model for a given entity
        /// </summary>
        /// <param name="entity"> entity which the model must return entity of</param>
        /// <returns>a model for a given data model</returns>
        public override ProductModel ModelBuilder(Product entity = null)
        {
            // The entity, including the null default, is passed unchanged to the ProductModel
            // constructor; no lookup or copy happens here.
            return new ProductModel(entity);
        }


        public override void LoadExportableFields()
        {
            // The base call runs first; the collection assigned at the end of this method then
            // replaces any value ExportableFields held.
            base.LoadExportableFields();

            ObservableCollection<DynaExportableField<Product, ProductModel>> exportableFields = new ObservableCollection<DynaExportableField<Product, ProductModel>>();

            // Columns 0 to 4 read code, external code and the three descriptions straight from the
            // entity via x.Entity; the trailing integers run 0 to 14 in insertion order, so a new
            // column would take 15.
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_Default_Properties_Code_Label, x => x.Entity.Code, 0));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_Default_Properties_ExternalCode_Label, x => x.Entity.ExternalCode, 1));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_Default_Properties_Description_Label, x => x.Entity.Description1, 2));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.Entity.Description2, 3));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.Entity.Description3, 4));
            // Columns 5 to 8, 13 and 14 read values exposed by the model itself (parsed stocks,
            // reservations, requirements, state) rather than raw entity properties.
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_ProductStock_Properties_AdministrativeStock_Label, x => x.ParsedAdministrativeStock, 5));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_ProductStock_Properties_PurchaseOrderedStock_Label, x => x.ParsedPurchaseOrderedStock, 6));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_ProductStock_Properties_ReservationRowsStock_Label, x => x.ReservationRowsStock, 7));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_ProductStocks_Properties_AvailableStock_Label, x => x.ParsedAvailableStock, 8));
            // Columns 9 to 12 are the stock thresholds, reorder quantity and supply days stored on
            // the entity.
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_Product_Properties_AlarmStock_Label, x => x.Entity.AlarmStock, 9));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_Product_Properties_MinimumStock_Label, x => x.Entity.MinimumStock, 10));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_Product_Properties_ReOrderQuantity_Label, x => x.Entity.ReOrderQuantity, 11));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_Product_Properties_SupplingDays_Label, x => x.Entity.SupplingDays, 12));
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(Core.Properties.Resources.Entities_AlarmStocksReportFilter_Properties_RequirementsQuantity_Label, x => x.RequirementsQuantity, 13));
            // Unlike the other labels, this one is looked up by a string key at run time, so a
            // mistyped key is not caught by the compiler.
            exportableFields.Add(new DynaExportableField<Product, ProductModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.ProductStockState.Label"), x => x.State, 14));

            // Assigning a new collection replaces the previous one instead of adding to it.
            this.ExportableFields = exportableFields;
        }

        #endregion
    }
}
