/*
 * Lists and edits the tools linked to a machine. The base class receives the shared collection and
 * context, and no filter is set here. Add opens a modal dialog for a fresh entity, Edit opens one
 * for an existing model, and ModelBuilder wraps each entity in a ToolMachineModel.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ToolMachines;
using ERP.Database;

namespace ERP.Core.ViewModels.ToolsMachines
{
    public class ToolsMachinesInnerEditableListViewModel : BaseInnerEditableListViewModel<ToolMachineModel, ToolMachine>
    {
        /// <summary>
        /// Unlike the sibling list view models, this constructor assigns no Predicate of its own.
        /// </summary>
        public ToolsMachinesInnerEditableListViewModel(ObservableCollection<ToolMachine> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            
        }

        public override void Add(object param)
        {
            // A new, unsaved ToolMachine is wrapped in a model and handed to the add dialog along
            // with this view model.
            WindowsManager.OpenWindowDialog(new AddWindow(new ToolMachineAdd(this, new ToolMachineModel(new ToolMachine()))), this.Window, "ToolsMachines.ToolMachineAdd.Title.Label");
        }

        public override void Delete(ToolMachineModel model)
        {
        }

        public override void Edit(ToolMachineModel model)
        {
            // The edit dialog works on the model instance passed in, the same object the list
            // holds.
            WindowsManager.OpenWindowDialog(new EditWindow(new ToolMachineEdit(this, model)), this.Window, "ToolsMachines.ToolMachineEdit.Title.Label");
        }

        public override ToolMachineModel ModelBuilder(ToolMachine entity)
        {
            return new ToolMachineModel(entity);
        }
    }
}
