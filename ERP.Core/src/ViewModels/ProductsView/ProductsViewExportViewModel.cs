/*
 * Defines which columns of a product list can be exported and how each value is read from a
 * ProductItem. The constructor hands the rows to the base class and then calls
 * LoadUserBaseViewExportableFields. LoadExportableFields replaces whatever the base class set with
 * a fixed set of fifteen product columns. Each column carries a localized header, a value selector
 * and a position.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.ProductsView
{
    public class ProductsViewExportViewModel : BaseViewExportViewModel<ProductItem>
    {
        /// <summary>
        /// The base constructor receives the rows to export before the user-specific field setup in
        /// the body runs.
        /// </summary>
        public ProductsViewExportViewModel(ObservableCollection<ProductItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base call runs first, but whatever it stored in ExportableFields is overwritten
            // by the assignment at the end. Only the fields added here are offered.
            base.LoadExportableFields();

            // The fields are gathered in a new collection and assigned as a whole, rather than
            // added one by one to the existing ExportableFields.
            ObservableCollection<BaseViewExportableField<ProductItem>> DefaultExportableFields = new ObservableCollection<BaseViewExportableField<ProductItem>>();
            // Each field takes a header resolved from a resource key when the list loads, a
            // selector over ProductItem and an index. Indexes run from 0 to 14 in the order added:
            // the product code is 4, the grammage is 10 and ProductConaiWeight is 14.
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroupCode.Label"), x => x.ProductGroupCode, 0));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), x => x.ProductGroupDescription, 1));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductCategoryCode.Label"), x => x.ProductCategoryCode, 2));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"), x => x.ProductCategoryDescription, 3));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), x => x.ProductCode, 4));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), x => x.ProductExternalCode, 5));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), x => x.ProductDescription1, 6));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.ProductDescription2, 7));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), x => x.ProductDescription3, 8));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Header.Properties.Dimensions.Label"), x => x.ProductDimensions, 9));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.Grammage.Label"), x => x.ProductGrammage, 10));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.Vat.Label"), x => x.VatDescription, 11));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Products.Properties.ProductStatus.Label"), x => x.StatusDescription, 12));
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("Entities.Product.Properties.ConaiManagment.Label"), x => x.ConaiDescription, 13));
            // The header for this column comes from a combo-box resource key rather than a product
            // property key.
            DefaultExportableFields.Add(new BaseViewExportableField<ProductItem>(App.Resources.GetByKey("ComboBoxes.FefcoBoxExpressionsProperties.Items.ConaiWeight"), x => x.ProductConaiWeight, 14));

            // Assigning the new collection discards the base set, so the export offers exactly
            // these fifteen columns.
            ExportableFields = DefaultExportableFields;
        }
    }
}
