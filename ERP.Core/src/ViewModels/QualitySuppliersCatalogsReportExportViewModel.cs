/*
 * Defines the columns the quality suppliers catalogues grid can be exported with. Each field pairs
 * a localized header with a selector on the item and a column position. The constructor sets the
 * page limit and then loads the user's field choices.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Export columns of the quality suppliers catalogues report: one row per quality and supplier
    /// with the catalogue's validity and its price per m².
    /// </summary>
    public class QualitySuppliersCatalogsReportExportViewModel : BaseViewExportViewModel<QualitySuppliersCatalogItem>
    {
        public QualitySuppliersCatalogsReportExportViewModel(ObservableCollection<QualitySuppliersCatalogItem> itemsCollection) : base(itemsCollection)
        {
            PageLimit = 0;
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base list is built first and then replaced wholesale, so none of the fields it
            // created survive.
            base.LoadExportableFields();

            // The last argument is the column position, 0 to 4 in display order; a new column
            // needs the next free index.
            ExportableFields = new ObservableCollection<BaseViewExportableField<QualitySuppliersCatalogItem>>
            {
                new BaseViewExportableField<QualitySuppliersCatalogItem>(Resources.Entities_Product_Properties_Quality_Label, x => x.QualityDesc, 0),
                new BaseViewExportableField<QualitySuppliersCatalogItem>(Resources.Entities_Default_Properties_Supplier_Label, x => x.SupplierFullName, 1),
                new BaseViewExportableField<QualitySuppliersCatalogItem>(Resources.Entities_PaperTypeCatalog_Properties_EffectiveDate_Label, x => x.EffectiveDate, 2),
                new BaseViewExportableField<QualitySuppliersCatalogItem>(Resources.Entities_PaperTypeCatalog_Properties_ExpirationDate_Label, x => x.ExpirationDate, 3),
                new BaseViewExportableField<QualitySuppliersCatalogItem>(Resources.Entities_Default_Properties_Price_Label, x => x.Price, 4)
            };
        }
    }
}
