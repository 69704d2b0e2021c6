/*
 * Defines the columns offered when sales catalog lot rows are exported. Each field has a localized
 * header, a selector on a SalesCatalogRowLotItem, and a position. The third argument runs from 0
 * to 19 in list order, with false passed in every case. Quantity, Price and M2Price come from the
 * lot itself. The other columns come from its parent SalesCatalogRowItem, so every lot of the same
 * row carries the same values in them.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.SalesCatalogRowsView
{
    public class SalesCatalogRowsViewExportViewModel : BaseViewExportViewModel<SalesCatalogRowLotItem>
    {
        /// <summary>
        /// User preferences for the export fields are loaded right at construction, so the export
        /// starts from the user's saved choices.
        /// </summary>
        public SalesCatalogRowsViewExportViewModel(ObservableCollection<SalesCatalogRowLotItem> itemsCollection) : base(itemsCollection)
        {
            // Ładujemy preferencje użytkownika
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// The base implementation runs first, and then the final assignment replaces
        /// ExportableFields with the list built here.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // Definicje pól
            ObservableCollection<BaseViewExportableField<SalesCatalogRowLotItem>> fields = new ObservableCollection<BaseViewExportableField<SalesCatalogRowLotItem>>();
            // A new column should take the next free position, 20, so the sequence stays unbroken.
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Default_Properties_Customer_Label, x => x.SalesCatalogRowItem.CustomerName1, 0, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Default_Properties_Destination_Label, x => x.SalesCatalogRowItem.DestinationName, 1, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_SalesCatalog_Properties_EffectiveDate_Label, x => x.SalesCatalogRowItem.EffectiveDate, 2, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_SalesCatalog_Properties_ExpirationDate_Label, x => x.SalesCatalogRowItem.ExpirationDate, 3, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Default_Properties_Code_Label, x => x.SalesCatalogRowItem.ProductCode, 4, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Default_Properties_Description_Label, x => x.SalesCatalogRowItem.Description1, 5, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Default_Properties_InternalDimensions_Label, x => x.SalesCatalogRowItem.ExportBoxInternalDimensions, 6, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Default_Properties_ExternalDimensions_Label, x => x.SalesCatalogRowItem.ExportBoxExternalDimensions, 7, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.BomDetails_BomDetail_MinimumProductionOrderQuantity_Label, x => x.SalesCatalogRowItem.MinimumOrderQuantity, 8, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.SalesCatalogRowItem.ProductCustomerReferences, 9, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_BomDetail_Properties_QualityCode_Label, x => x.SalesCatalogRowItem.ProductQualityCode, 10, false));
            // Quantity is read from the lot and not from the catalog row, so it differs between
            // lots of the same row.
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Default_Properties_Quantity_Label, x => x.Quantity, 11, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Default_Properties_Price_Label, x => x.Price, 12, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Settings_Items_Dimensions, x => x.SalesCatalogRowItem.ExportSheetDimensions, 13, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_BomDetail_Properties_M2Unit_Label, x => x.SalesCatalogRowItem.M2Unit, 14, false));
            // M2Price is also read from the lot, next to M2Unit, which comes from the row.
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_SalesCatalogRowLot_Properties_M2Price_Label, x => x.M2Price, 15, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_BomDetail_Properties_RequestQuality_Label, x => x.SalesCatalogRowItem.RequestQualityCode, 16, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_Quality_Properties_IsProductionQuality_Label, x => x.SalesCatalogRowItem.ProductionQualityCode, 17, false));
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_BomDetail_Properties_PieceSize_Label, x => x.SalesCatalogRowItem.ExportPieceDimensions, 18, false));
            // The renewal column exports the text form of the row's renewal flag.
            fields.Add(new BaseViewExportableField<SalesCatalogRowLotItem>(Resources.Entities_SalesCatalogRow_Properties_Renewed_Label, x => x.SalesCatalogRowItem.HasRenewalToString, 19, false));

            // Przypisz pola
            this.ExportableFields = fields;
        }

    }
}
