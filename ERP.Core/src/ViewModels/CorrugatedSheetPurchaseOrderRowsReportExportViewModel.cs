/*
 * Describes how corrugated sheet purchase order rows are exported, on top of the shared
 * DynaExportViewModel. The constructor hands the prepared rows to the base class and then loads
 * the fields the user has chosen to export. LoadExportableFields lists every column the export can
 * offer, each with a localized label, a selector on the row model and a number. ModelBuilder lets
 * the base class turn a PurchaseOrderRow entity into a row model.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    /// <summary>
    ///     Export View Model of CorrugatedSheetPurchaseOrderRowModel
    /// </summary>
    public class CorrugatedSheetPurchaseOrderRowsReportExportViewModel : DynaExportViewModel<CorrugatedSheetPurchaseOrderRowModel, PurchaseOrderRow>
    {
        /// <summary>
        /// The rows are passed straight to the base class along with a false flag. The user's field
        /// choices are loaded only after the base constructor has run.
        /// </summary>
        public CorrugatedSheetPurchaseOrderRowsReportExportViewModel(IEnumerable<CorrugatedSheetPurchaseOrderRowModel> models) : base(models, false)
        {
            LoadUserDynaExportableFields();
        }
        
        #region Basic Implementations
        
        /// <summary>
        /// Wraps the entity in the entity constructor of the row model, which assigns none of the
        /// row's own values. The default null argument passes straight through.
        /// </summary>
        public override CorrugatedSheetPurchaseOrderRowModel ModelBuilder(PurchaseOrderRow entity = null) => 
            new CorrugatedSheetPurchaseOrderRowModel(entity);

        /// <summary>
        ///     Method to load all exportable fields for the purchase order row model
        /// </summary>
        public override void LoadExportableFields()
        {
            // The list is filled completely before it is assigned, so ExportableFields is never
            // seen half-built. The trailing number on each field runs from 0 to 11, in the same
            // order the fields are added.
            ObservableCollection<DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>>
                exportableFields = new ObservableCollection<DynaExportableField<PurchaseOrderRow, CorrugatedSheetPurchaseOrderRowModel>>();
                
            // The first two columns read through the row's Supplier: its Code, then its Name1.
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_Default_Properties_SupplierCode_Label,
                x => x.Supplier.Code,0));

            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_ProductTransaction_Properties_Supplier_Label,
                x => x.Supplier.Name1,1));
            
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label,
                x => x.DocumentNumber, 2));
            
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,
                x => x.DocumentDate, 3));
            
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_ProductTransaction_Properties_DeliveryDate_Label,
                x => x.DeliveryDate, 4));
            
            // Both quality columns read through the row's Quality: Code, then Description.
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_BomDetail_Properties_QualityCode_Label,
                x => x.Quality.Code,5));
            
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_ProductionOrderRow_Properties_QualityFullName_Label,
                x => x.Quality.Description,6));
            
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_ProductionOrderRow_Properties_Quantity_Label,
                x => x.MainQuantity, 7));
            
            // AlternativeQuantity is exported under the M2 label, and AlternativeValuePerUnit
            // under the M2 price label, so the alternative unit shown in the export is square
            // metres.
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_Widget_Properties_M2_Label,
                x => x.AlternativeQuantity, 8));
            
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_ProductValues_Properties_Price_Label,
                x => x.ValuePerUnit, 9));
            
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_SalesCatalogRowLot_Properties_M2Price_Label,
                x => x.AlternativeValuePerUnit, 10));
            
            
            exportableFields.Add(new DynaExportableField<PurchaseOrderRow , CorrugatedSheetPurchaseOrderRowModel>(
                Resources.Entities_ProductTransactionRow_Properties_Amount_Label,
                x => x.Amount, 11));

            // Replaces whatever field list was there before.
            ExportableFields = exportableFields;
        }
        #endregion
    }
}
