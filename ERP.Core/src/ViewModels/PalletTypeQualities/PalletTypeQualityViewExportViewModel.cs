/*
 * Defines the exportable columns for pallet type quality items: the code and then the description.
 * The constructor calls LoadUserBaseViewExportableFields on the base class. LoadExportableFields
 * runs the base version first and then puts its own two-column collection in ExportableFields.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.PalletTypeQualities
{
    public class PalletTypeQualityViewExportViewModel : BaseViewExportViewModel<PalletTypeQualityItem>
    {
        #region Constructors
        public PalletTypeQualityViewExportViewModel(ObservableCollection<PalletTypeQualityItem> itemsCollection) : base(itemsCollection)
        {
            this.LoadUserBaseViewExportableFields();
        }
        #endregion

        #region Methods
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // This assignment comes after the base call, so whatever the base left in
            // ExportableFields is replaced by these two columns.
            this.ExportableFields = new ObservableCollection<Base.BaseViewExportableField<PalletTypeQualityItem>>()
            {
                new Base.BaseViewExportableField<PalletTypeQualityItem>(Resources.Entities_Order_Properties_DocumentNumber_Label, x => x.Code, 0, false),
                new Base.BaseViewExportableField<PalletTypeQualityItem>(Resources.Entities_Default_Properties_Description_Label, x => x.Description, 1, false),
            };
        }
        #endregion
    }
}
