/*
 * Defines the export columns for recycling-code rows. The constructor calls
 * LoadUserBaseViewExportableFields. LoadExportableFields runs the base logic and then replaces
 * ExportableFields with three columns, code, description and percentage, at positions 0 to 2.
 */
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.RecyclingCodes
{
    public class RecyclingCodesViewExportViewModel : BaseViewExportViewModel<RecyclingCodeItem>
    {
        public RecyclingCodesViewExportViewModel(ObservableCollection<RecyclingCodeItem> itemsCollection) :
            base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            var fields = new ObservableCollection<BaseViewExportableField<RecyclingCodeItem>>
            {
                new BaseViewExportableField<RecyclingCodeItem>(Resources.Entities_Default_Properties_Code_Label, item => item.Code, 0),
                new BaseViewExportableField<RecyclingCodeItem>(Resources.Entities_Default_Properties_Description_Label, item => item.Description, 1),
                new BaseViewExportableField<RecyclingCodeItem>(Resources.Entities_Certification_Properties_Percentage_Label, item => item.Percentage, 2)
            };

            // The assignment replaces anything the base call put into ExportableFields, so only
            // these three columns remain.
            ExportableFields = fields;
        }
    }
}
