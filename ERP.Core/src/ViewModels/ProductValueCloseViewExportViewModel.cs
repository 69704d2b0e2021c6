/*
 * Export view over ProductValueError rows. The constructor hands the collection to the base and
 * loads the user's saved export choices. LoadExportableFields defines six columns: product group
 * code and description, product code and description, translated error, and error info.
 */
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class ProductValueCloseViewExportViewModel : BaseViewExportViewModel<ProductValueError>
    {

        public ProductValueCloseViewExportViewModel(ObservableCollection<ProductValueError> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            // Assigns a new collection, which replaces any set by the base call above. Three
            // columns share the Description label but read the group description, the product
            // description and ErrorInfo.
            ExportableFields = new ObservableCollection<BaseViewExportableField<ProductValueError>>()
            {
                new BaseViewExportableField<ProductValueError>(App.Resources.GetByKey("Entities.ProductValues.Properties.ProductGroup.Label"), x => x.ProductGroup.Code, 0),
                new BaseViewExportableField<ProductValueError>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.ProductGroup.Description, 1),
                new BaseViewExportableField<ProductValueError>(App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box"), x => x.Code, 2),
                new BaseViewExportableField<ProductValueError>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.Description, 3),
                new BaseViewExportableField<ProductValueError>(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), x => x.TranslatedError, 4),
                new BaseViewExportableField<ProductValueError>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.ErrorInfo, 5),
            };


        }
    }
}
