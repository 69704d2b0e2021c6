/*
 * Declares which columns of a sheet product row can be exported, each given as a localized label,
 * a selector on SheetProductItem and an integer. The constructor hands the row collection to the
 * base and then calls LoadUserBaseViewExportableFields. LoadExportableFields first runs the base
 * version, then builds a fresh list of 27 fields and assigns it to ExportableFields. The fields
 * cover product group, codes and descriptions, deposit location, quality, sheet size and stock
 * quantities.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.SheetProducts
{
    public class SheetProductsViewExportViewModel : BaseViewExportViewModel<SheetProductItem>
    {
        public SheetProductsViewExportViewModel(ObservableCollection<SheetProductItem> itemsCollection) : base(
            itemsCollection)
        {
            // Called once per instance, after the base constructor has run with itemsCollection;
            // the constructor does nothing else.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        ///     Carica la lista dei campi disponibili all'esportazione
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base version runs first. The assignment at the end then replaces
            // ExportableFields with the collection built here, rather than adding to an existing
            // one.
            base.LoadExportableFields();

            // A new collection is built on every call, so calling LoadExportableFields twice still
            // leaves one set of 27 fields, not duplicates.
            var exportableFields = new ObservableCollection<BaseViewExportableField<SheetProductItem>>();

            // The last argument runs from 0 to 26 in the same order the fields are added. If a
            // field is inserted or removed, renumber the later ones so the sequence keeps matching
            // the add order.
            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_Product_Properties_ProductGroupCode_Label,
                x => x.ProductGroupCode, 0));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_Product_Properties_ProductGroup_Label,
                x => x.ProductGroupDescription, 1));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_Product_Properties_Code_Label,
                x => x.ProductCode, 2));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_Product_Properties_ProductDescription_Label,
                x => x.ProductDescription1, 3));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_Product_Properties_Description2_Label,
                x => x.ProductDescription2, 4));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_Product_Properties_Description3_Label,
                x => x.ProductDescription3, 5));

            // The label key comes from the pallet resources, while the selector reads
            // DepositLocationCode; the selector, not the key name, decides which property is
            // exported.
            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_Pallet_Properties_DepositCode_Label,
                x => x.DepositLocationCode, 6));

            // Quality code and description both take their labels from BomDetail resources, but
            // their values come from this row's QualityCode and QualityDescription.
            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_BomDetail_Properties_QualityCode_Label,
                x => x.QualityCode, 7));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_BomDetail_Properties_ProductionQuality_Label,
                x => x.QualityDescription, 8));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_BomDetail_Properties_SheetLength_Label,
                x => x.SheetLength, 9));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_BomDetail_Properties_SheetWidth_Label,
                x => x.SheetWidth, 10));

            // From here on, each stock quantity is followed by its M2 counterpart at the next
            // index, e.g. AdministrativeStock at 11 and AdministrativeStockM2 at 12, up to the
            // subcontractor pair at 25 and 26.
            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_Requirements_Properties_AdministrativeStock_Label,
                x => x.AdministrativeStock, 11));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_Requirements_Properties_AdministrativeStockM2_Label,
                x => x.AdministrativeStockM2, 12));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStock_Properties_InternalDepositsStock_Label,
                x => x.InternalDepositStock, 13));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStock_Properties_InternalDepositsStockM2_Label,
                x => x.InternalDepositStockM2, 14));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStock_Properties_ExternDepositsStock_Label,
                x => x.ExternalDepositStock, 15));

            // This label and the quality deposit pair at 21 and 22 come from ProductionOrderRow
            // resources. Several labels use an MQ key where the property name uses M2.
            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductionOrderRow_Properties_ExternalDepositStockMQ_Label,
                x => x.ExternalDepositStockM2, 16));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStocks_Properties_ImmediateAvailableStock_Label,
                x => x.ImmediateAvailableStock, 17));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStocks_Properties_ImmediateAvailableStockMQ_Label,
                x => x.ImmediateAvailableStockM2, 18));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStock_Properties_PurchaseOrderedStock_Label,
                x => x.PurchaseOrderedStock, 19));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStock_Properties_PurchaseOrderedStockMQ_Label,
                x => x.PurchaseOrderedStockM2, 20));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductionOrderRow_Properties_QualityDepositStock_Label,
                x => x.QualityDepositStock, 21));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductionOrderRow_Properties_QualityDepositStockMQ_Label,
                x => x.QualityDepositStockM2, 22));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStock_Properties_ReservedStock_Label,
                x => x.ReservedStock, 23));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStock_Properties_ReservedStockMQ_Label,
                x => x.ReservedStockM2, 24));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStock_Properties_SubcontractorWorkDepositsStock_Label,
                x => x.SubcontractorWorkDepositStock, 25));

            exportableFields.Add(new BaseViewExportableField<SheetProductItem>(
                Resources.Entities_ProductStock_Properties_SubcontractorWorkDepositsStockMQ_Label,
                x => x.SubcontractorWorkDepositStockM2, 26));

            // The property is set only after all 27 fields have been added, so this method never
            // leaves a half-built list in ExportableFields.
            ExportableFields = exportableFields;
        }
    }
}
