/*
 * Builds the eight export columns for the tray assembly costs list: supplier, customer, product,
 * tool family, assembly and transport cost, and the effective and expiration dates. Each column
 * pairs a localized label with a getter on TrayAssemblyCostItem and an integer from 0 to 7. The
 * list view model constructs this class over its own item collection. LoadExportableFields runs
 * the base version first and then replaces ExportableFields with a newly built collection.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.TrayAssemblyCosts
{
    public class TrayAssemblyCostsViewExportViewModel : BaseViewExportViewModel<TrayAssemblyCostItem>
    {
        #region Constructors

        public TrayAssemblyCostsViewExportViewModel(ObservableCollection<TrayAssemblyCostItem> itemsCollection) :
            base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        #endregion Constructors

        #region Methods

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            ObservableCollection<BaseViewExportableField<TrayAssemblyCostItem>> exportableFields =
                new ObservableCollection<BaseViewExportableField<TrayAssemblyCostItem>>();

            // The integers follow insertion order without gaps. Keep that pattern when a column is
            // inserted or removed.
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyCostItem>(
                Properties.Resources.Entities_Product_Properties_Supplier_Label, x => x.SupplierName1, 0));

            exportableFields.Add(new BaseViewExportableField<TrayAssemblyCostItem>(
                Properties.Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerName1, 1));

            exportableFields.Add(new BaseViewExportableField<TrayAssemblyCostItem>(
                Properties.Resources.Entities_Product_Properties_Product_Label, x => x.ProductFullName, 2));

            exportableFields.Add(new BaseViewExportableField<TrayAssemblyCostItem>(
                Properties.Resources.Entities_ToolFamilies_Properties_ToolFamily_Label, x => x.ToolFamilyFullName, 3));

            exportableFields.Add(new BaseViewExportableField<TrayAssemblyCostItem>(
                Properties.Resources.TrayAssemblyCosts_TrayAssemblyCost_AssemblyCost_Label, x => x.AssemblyCost, 4));

            exportableFields.Add(new BaseViewExportableField<TrayAssemblyCostItem>(
                Properties.Resources.Entities_SheetsCatalogRow_Properties_TransportCost_Label, x => x.TransportCost, 5));

            // The date columns reuse labels from rebate resources. The getters, not the key names,
            // decide which value is exported.
            exportableFields.Add(new BaseViewExportableField<TrayAssemblyCostItem>(
                Properties.Resources.Entities_Rebate_Properties_EffectiveDate_Label, x => x.EffectiveDate, 6));

            exportableFields.Add(new BaseViewExportableField<TrayAssemblyCostItem>(
                Properties.Resources.Entities_Rebate_Properties_ExpirationDate_Label, x => x.ExpirationDate, 7));

            // Replaced as a whole after every column is added, so repeated calls never accumulate
            // duplicates.
            ExportableFields = exportableFields;
        }

        #endregion Methods
    }
}
