/*
 * Defines which columns of a quality catalog item can be exported, pairing each resource label
 * with a selector that reads one property of QualityCatalogExportItem. The constructor passes the
 * item collection to the base export view model and then runs the user field loading step.
 * LoadExportableFields calls the base version first and then sets ExportableFields to the 25-entry
 * list built here.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.QualityCatalogs
{
    /// <summary>
    /// Closing the generic base over QualityCatalogExportItem lets each selector lambda below be
    /// type-checked against that item's properties.
    /// </summary>
    public class QualityCatalogsViewExportViewModel : BaseViewExportViewModel<QualityCatalogExportItem>
    {
        public QualityCatalogsViewExportViewModel(ObservableCollection<QualityCatalogExportItem> itemsCollection)
            : base(itemsCollection)
        {
            // This runs in the constructor body, so the base constructor has already received
            // itemsCollection by the time it executes.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base implementation runs before the assignment at the end of this method, so
            // anything it stores in ExportableFields is replaced by this list, not merged with it.
            base.LoadExportableFields();
            // The third constructor argument runs from 0 through 24 with no gaps, one value per
            // entry, so inserting a column in the middle means renumbering the entries after it to
            // keep the run unbroken. Every entry passes false as the fourth argument. Labels come
            // from shared resource keys, several named after other entities, such as the score
            // type label used for Type, so editing one of those strings also changes its text
            // wherever else that key is used. Price is read from ParsedPrice.
            ObservableCollection<BaseViewExportableField<QualityCatalogExportItem>> exportableFields = new ObservableCollection<BaseViewExportableField<QualityCatalogExportItem>>
            {
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.QualityCatalogExportItem_CatalogType_Label, x => x.CatalogType, 0, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_BomDetail_Properties_ScoreType_Label, x => x.Type, 1, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_Default_Properties_Code_Label, x => x.Code, 2, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_Default_Properties_Description_Label, x => x.Description, 3, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_ProductTransaction_Properties_Supplier_Label, x => x.SupplierFullName, 4, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_ProductTransaction_Properties_Customer_Label, x => x.CustomerFullName, 5, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_Rebate_Properties_EffectiveDate_Label, x => x.EffectiveDate, 6, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_Rebate_Properties_ExpirationDate_Label, x => x.ExpirationDate, 7, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.EntityTypes_MeasureUnit_Label, x => x.CatalogMeasureUnit, 8, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_PaperAdditionalCost_Properties_TrimPercent_Label, x => x.TrimPercent, 9, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_QualityCatalog_Properties_MinLm_Label, x => x.CatalogMinLm, 10, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_QualityCatalog_Properties_MinM2_Label, x => x.CatalogMinM2, 11, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_QualityCatalog_Properties_MinKg_Label, x => x.CatalogMinKg, 12, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_Default_Properties_ExternalCode_Label, x => x.ExternalCode, 13, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_BomDetail_Properties_QualityCode_Label, x => x.QualityCode, 14, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.EntityTypes_QualitySuppliers_Label, x => x.QualitySupplierCode, 15, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.QualityCatalogExportItem_QualityRowMeasureUnit_Label, x => x.QualityRowMeasureUnit, 16, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.EntityTypes_FluteDefinition_Label, x => x.Flute, 17, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_FluteDefinition_Properties_FluteCoefficient_Label, x => x.TakeUpFactor, 18, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_Customer_Properties_Discount_Label, x => x.Discount, 19, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.EntityTypes_PaperType_Label, x => x.PaperType, 20, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_Pallet_Properties_Quantity_Label, x => x.Quantity, 21, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.Entities_Default_Properties_Price_Label, x => x.ParsedPrice, 22, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.QualityCatalogExportItem_MinimumQuantityMinLm_Label, x => x.MinimumQuantityMinLm, 23, false),
                new BaseViewExportableField<QualityCatalogExportItem>(Resources.QualityCatalogExportItem_MinimumQuantityMinM2_Label, x => x.MinimumQuantityMinM2, 24, false)
            };
            // The collection initializer finishes all 25 entries before this assignment, so this
            // method never hands ExportableFields a partly filled list.
            ExportableFields = exportableFields;
        }
    }
}
