/*
 * Defines which columns of delivery-mode rows can be exported, each pairing a localized header
 * with a value selector and a position. The constructor hands the rows collection to the base
 * export view model and then calls LoadUserBaseViewExportableFields. LoadExportableFields runs the
 * base version first and then replaces ExportableFields with its own seven-column list.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class DeliveryModesViewExportViewModel : BaseViewExportViewModel<Database.Views.DeliveryModeItem>
    {
        public DeliveryModesViewExportViewModel(ObservableCollection<Database.Views.DeliveryModeItem> itemsCollection) : base(itemsCollection)
        {
            // Runs after base(itemsCollection), so the base already holds the rows when this call
            // is made.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // Fields are gathered here and assigned to ExportableFields in one step at the end,
            // replacing whatever the base call left there.
            ObservableCollection<BaseViewExportableField<Database.Views.DeliveryModeItem>> exportableFieldsAux = new ObservableCollection<BaseViewExportableField<Database.Views.DeliveryModeItem>>();

            exportableFieldsAux.Add(new BaseViewExportableField<Database.Views.DeliveryModeItem>(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), x => x.Code, 0));
            exportableFieldsAux.Add(new BaseViewExportableField<Database.Views.DeliveryModeItem>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.Description, 1));
            exportableFieldsAux.Add(new BaseViewExportableField<Database.Views.DeliveryModeItem>(App.Resources.GetByKey("Entities.DeliveryModes.Properties.Priority.Label"), x => x.PriorityName, 2));
            // The flag columns export the string properties rather than the raw booleans.
            exportableFieldsAux.Add(new BaseViewExportableField<Database.Views.DeliveryModeItem>(App.Resources.GetByKey("Entities.CustomerDestination.Properties.ShortDefaultDestination.Label"), x => x.IsDefaultString, 3));
            exportableFieldsAux.Add(new BaseViewExportableField<Database.Views.DeliveryModeItem>(App.Resources.GetByKey("Entities.DeliveryMode.Properties.IsBlocking.Label"), x => x.IsBlockingString, 4));
            exportableFieldsAux.Add(new BaseViewExportableField<Database.Views.DeliveryModeItem>(App.Resources.GetByKey("Entities.DeliveryMode.Properties.IsExecutive.Label"), x => x.IsExecutiveString, 5));
            exportableFieldsAux.Add(new BaseViewExportableField<Database.Views.DeliveryModeItem>(App.Resources.GetByKey("Entities.DeliveryModes.Properties.DefaultCarriageType.Label"), x => x.DefaultCarriageTypeFullName, 6));

            ExportableFields = exportableFieldsAux;
        }
    }
}
