/*
 * Declares which fields of a series item can be exported, with their labels and positions, for the
 * shared export view model.
 */
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.Series
{
    /// <summary>
    /// The series columns that can be exported, in their order.
    /// </summary>
    public class SeriesViewExportViewModel : BaseViewExportViewModel<SeriesItem>
    {
        public SeriesViewExportViewModel(ObservableCollection<SeriesItem> itemsCollection) :
            base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // This replaces whatever the base call set with three fields; each field is a resource
            // label, a value selector and its position, from 0 to 2.
            ExportableFields = new ObservableCollection<BaseViewExportableField<SeriesItem>>
            {
                new BaseViewExportableField<SeriesItem>(Resources.Entities_Default_Properties_Code_Label, item => item.Code, 0),
                new BaseViewExportableField<SeriesItem>(Resources.Entities_Default_Properties_ExternalCode_Label, item => item.ExternalCode, 1),
                new BaseViewExportableField<SeriesItem>(Resources.Entities_Default_Properties_Description_Label, item => item.Description, 2)
            };
        }
    }
}
