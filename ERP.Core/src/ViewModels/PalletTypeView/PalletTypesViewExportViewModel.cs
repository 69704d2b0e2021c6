/*
 * Builds the column set for exporting pallet-type detail rows, one row per PalletTypeDetailItem,
 * to the export window opened by the pallet types list. The constructor passes the rows to the
 * base class and then calls LoadUserBaseViewExportableFields. The LoadExportableFields override
 * lets the base version run first and then replaces ExportableFields with its own collection. The
 * first seven columns read through PalletTypeItem, the parent pallet type, while the last five
 * read product fields directly from the detail row.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using ERP.Database;
using ERP.Core.Properties;
using System.Linq.Expressions;
using Resources = ERP.Core.Properties.Resources;
using System.Windows.Controls;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.PalletTypeView
{
    public class PalletTypesViewExportViewModel : BaseViewExportViewModel<PalletTypeDetailItem>
    {
        public PalletTypesViewExportViewModel(ObservableCollection<PalletTypeDetailItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base implementation runs first, and whatever it puts into ExportableFields is
            // then overwritten by the assignment at the end of this method.
            base.LoadExportableFields();

            ObservableCollection<BaseViewExportableField<PalletTypeDetailItem>> exportableFields = new ObservableCollection<BaseViewExportableField<PalletTypeDetailItem>>();
            // Each field pairs a localized header with a selector on the detail row and an
            // integer, and the integers run 0 to 11 in the order the fields are added. Selectors
            // through PalletTypeItem need that reference set; the list's Export sets it even on
            // the detail items it creates for pallet types without details.
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Default_Properties_Code_Label, x => x.PalletTypeItem.Code, 0));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Default_Properties_Description_Label, x => x.PalletTypeItem.Description1, 1));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Product_Properties_Description2_Label, x => x.PalletTypeItem.Description2, 2));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Product_Properties_Description3_Label, x => x.PalletTypeItem.Description3, 3));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Default_Properties_Dimensions_Label, x => x.PalletTypeItem.Dimensions, 4));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_PalletType_Properties_PalletTypeQuality_Label, x => x.PalletTypeItem.PalletTypeQualityFullName, 5));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Pallet_Properties_FromSupplier_Label, x => x.PalletTypeItem.IsFromSupplier_Export, 6));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Product_Properties_ProductGroupCode_Label, x => x.ProductGroupCode, 7));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupDescription, 8));
            // For a pallet type with no details, the list's Export creates a detail item with only
            // PalletTypeId and PalletTypeItem set, so these product columns read from an otherwise
            // empty item.
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Product_Properties_Code_Label, x => x.ProductCode, 9));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_Product_Properties_ProductDescription_Label, x => x.ProductDescription, 10));
            exportableFields.Add(new BaseViewExportableField<PalletTypeDetailItem>(Resources.Entities_CustomerRow_Properties_Quantity_Label, x => x.Quantity_Export, 11));

            

            // A new collection replaces the property as a whole rather than being merged into the
            // existing one.
            ExportableFields = exportableFields;
        }
    }
}
