/*
 * Edits the machine rows of a subcontractor work through modal dialogs. The base class is built
 * over the parent work's machine collection and the caller's database context. Add and Edit both
 * give their dialog this view model, so the dialog can report back to this list. ModelBuilder is
 * how the base turns each stored entity into the model that the list shows.
 */
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SubcontractorWorkMachines;
using ERP.Database;

namespace ERP.Core.ViewModels.SubcontractorWorkMachines
{
    /// <summary>
    /// Editable list of the machines a subcontractor work is done for, kept in the work's own collection.
    /// </summary>
    public class SubcontractorWorkMachinesInnerEditableListViewModel : BaseInnerEditableListViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine>
    {
        public SubcontractorWorkMachinesInnerEditableListViewModel(ObservableCollection<SubcontractorWorkMachine> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            // Add creates a new empty entity wrapped in a new model, and the dialog's title comes
            // from a resource key. The dialog is owned by this view model's Window.
            WindowsManager.OpenWindowDialog(new AddWindow(new SubcontractorWorkMachineAdd(this, new SubcontractorWorkMachineModel(new SubcontractorWorkMachine()))), this.Window, "SubcontractorWorkMachines.SubcontractorWorkMachineAdd.Title.Label");
        }

        public override void Delete(SubcontractorWorkMachineModel model)
        {
        }

        public override void Edit(SubcontractorWorkMachineModel model)
        {
            // Edit opens the dialog on the model that is already in the list, not on a fresh copy.
            WindowsManager.OpenWindowDialog(new EditWindow(new SubcontractorWorkMachineEdit(this, model)), this.Window, "SubcontractorWorkMachines.SubcontractorWorkMachineEdit.Title.Label");
        }

        public override SubcontractorWorkMachineModel ModelBuilder(SubcontractorWorkMachine entity)
        {
            // Each entity maps one-to-one to a model that wraps it.
            return new SubcontractorWorkMachineModel(entity);
        }
    }
}
