/*
 * Builds the set of machine columns that the shared export base offers for the machines grid. Each
 * column pairs a localized header with a selector on MachineItem and an index from 0 to 11. The
 * constructor gives the grid's live item collection to the base, then calls the base's user
 * exportable-field loader, then keeps the machines filter view model.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.Machines
{
    public class MachinesViewExportViewModel : BaseViewExportViewModel<MachineItem>
    {
        public MachinesViewExportViewModel(ObservableCollection<MachineItem> itemsCollection, MachinesViewFilterViewModel machinesViewFilterViewModel) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
            FilterViewModel = machinesViewFilterViewModel;
        }

        /// <summary>
        /// Runs the base loading first and then assigns ExportableFields the machine-specific list,
        /// so any value the base put there is replaced.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // The third argument counts up from 0 in list order, so a column inserted in the
            // middle means renumbering the ones after it. Headers come from resource keys, so a
            // header text change belongs in the resources, not here.
            ObservableCollection<BaseViewExportableField<MachineItem>> exportableFields = new()
            {
                new(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), x => x.Code, 0),
                new(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.Description, 1),
                new(App.Resources.GetByKey("Entities.Machine.Properties.MachineGroup.Label"), x => x.TranslatedMachineGroup, 2),
                new(App.Resources.GetByKey("Entities.Machine.Properties.CuttingMode.Label"), x => x.TranslateMachineCuttingType, 3),
                new(App.Resources.GetByKey("Entities.Machine.Properties.PrintingUnits.Label"), x => x.PrintingUnits, 4),
                new(App.Resources.GetByKey("Entities.Machine.Properties.PaintingUnits.Label"), x => x.PaintingUnits, 5),
                new(App.Resources.GetByKey("Entities.Machine.Properties.GluingUnits.Label"), x => x.GluingUnits, 6),
                new(App.Resources.GetByKey("Entities.Machine.Properties.CanInfeederRotate.label"), x => x.CanInfeederRotate_Export, 7),
                new(App.Resources.GetByKey("Entities.Machine.Properties.SkipFeed.Label"), x => x.SkipFeed, 8),
                new(App.Resources.GetByKey("Entities.Customer.Properties.LeadTime.Label"), x => x.LeadTime, 9),
                new(App.Resources.GetByKey("Default.Tooltips.IsActive.Text"), x => x.IsActive, 10),
                new(App.Resources.GetByKey("Entities.Machine.Properties.CommercialDescription.Label"), x => x.CommercialDescription, 11),
            };

            ExportableFields = exportableFields;
        }
    }
}
