/*
 * Defines the exportable columns of the purchase limits list. The constructor gives the items
 * collection to the base export view model and loads the user's exportable fields.
 * LoadExportableFields then replaces ExportableFields with three fields, each tied to a
 * PurchaseLimitsViewLists column id.
 */
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.PurchaseLimits
{
    public class PurchaseLimitsViewExportViewModel: BaseViewExportViewModel<PurchaseLimitItem>
    {
        #region Constructors

        public PurchaseLimitsViewExportViewModel(ObservableCollection<PurchaseLimitItem> itemsCollection): base(itemsCollection) 
        {
            LoadUserBaseViewExportableFields();
        }

        #endregion


        #region Methods

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // The three fields export TypeString, Username and Limit, under the Code, Description
            // and Dimensions labels in that order. Whatever the base call left in ExportableFields
            // is overwritten.
            ExportableFields = new ObservableCollection<BaseViewExportableField<PurchaseLimitItem>>
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<PurchaseLimitItem>(Resources.Entities_Default_Properties_Code_Label, x => x.TypeString, (int) ColumnsUserSettingsDefinitions.PurchaseLimitsViewLists.Code, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<PurchaseLimitItem>(Resources.Entities_Default_Properties_Description_Label, x => x.Username, (int) ColumnsUserSettingsDefinitions.PurchaseLimitsViewLists.Description, false),
                // ReSharper disable once UseObjectOrCollectionInitializer
                new BaseViewExportableField<PurchaseLimitItem>(Resources.Entities_Default_Properties_Dimensions_Label, x => x.Limit, (int) ColumnsUserSettingsDefinitions.PurchaseLimitsViewLists.Dimensions, false)
            };
        }

        #endregion
    }
}
