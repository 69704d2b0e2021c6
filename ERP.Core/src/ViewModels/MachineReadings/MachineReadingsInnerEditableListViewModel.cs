/*
 * Backs the editable list of a machine's readings. Add and edit each open a modal window that
 * receives this view model and a MachineReadingModel. Add passes a model around a new, empty
 * MachineReading, while edit passes the model of the selected row. The last argument of each call
 * is a title label key.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MachineReadings;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.MachineReadings
{
         [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1649:File name must match first type name", Justification = "<Pending>")]
    public class MachineReadingsInnerEditableListViewModel : BaseInnerEditableListViewModel<MachineReadingModel, MachineReading>
    {
        public MachineReadingsInnerEditableListViewModel(ObservableCollection<MachineReading> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }
        public override void Add(object param)
        {
            WindowsManager.OpenWindowDialog(new AddWindow(new MachineReadingAdd(this, new MachineReadingModel(new MachineReading()))), Window, "MachineReadings.MachineReadingAdd.Title.Label");
        }

        public override void Delete(MachineReadingModel model)
        {
        }

        public override void Edit(MachineReadingModel model)
        {
            // Hands the dialog the row's existing model instead of a new wrapper.
            WindowsManager.OpenWindowDialog(new EditWindow(new MachineReadingEdit(this, model)), Window, "MachineReadings.MachineReadingEdit.Title.Label");
        }

        public override MachineReadingModel ModelBuilder(MachineReading entity)
        {
            // Wraps each entity in its own model, one model per entity.
            return new MachineReadingModel(entity);
        }
    }
}
