/*
 * Lists and edits a machine's materials, with each instance limited to the input materials or to
 * the materials whose IsInputMaterial flag is false. The flag is fixed at construction, used in
 * the filter given to the base class, and copied onto each new entity in Add so that new materials
 * fall into the same list. Add and Edit open modal dialogs that receive this view model and the
 * model.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MachinesMaterials;
using ERP.Database;

namespace ERP.Core.ViewModels.ToolsMachines
{
    public class MachineMaterialsInnerEditableListViewModel : BaseInnerEditableListViewModel<MachineMaterialModel, MachineMaterial>
    {
        public bool IsInputMaterial { get; private set; }
        public MachineMaterialsInnerEditableListViewModel(ObservableCollection<MachineMaterial> fatherCollection, ErpDatabaseContainer dbContext, bool isInputMaterial) : base(fatherCollection, dbContext)
        {
            this.IsInputMaterial = isInputMaterial;
            // The filter reads the IsInputMaterial property, not the constructor argument, and
            // that property has a private setter and is set just above, so the filter stays fixed
            // for this instance.
            this.Predicate = e => !e.IsDeleted && e.IsInputMaterial == this.IsInputMaterial;
        }
        public override void Add(object param)
        {
            var model = new MachineMaterialModel(new MachineMaterial());

            // Stamping the flag before the dialog opens makes the new material match this list's
            // filter.
            model.Entity.IsInputMaterial = IsInputMaterial;
            WindowsManager.OpenWindowDialog(new AddWindow(new MachineMaterialAdd(this, model)), this.Window, "MachinesMaterials.MachineMaterialAdd.Title.Label");
        }

        public override void Delete(MachineMaterialModel model)
        {
        }

        public override void Edit(MachineMaterialModel model)
        {
            // The existing model instance is passed to the edit dialog as it is.
            WindowsManager.OpenWindowDialog(new EditWindow(new MachineMaterialEdit(this, model)), this.Window, "MachinesMaterials.MachineMaterialEdit.Title.Label");
        }

        public override MachineMaterialModel ModelBuilder(MachineMaterial entity)
        {
            return new MachineMaterialModel(entity);
        }
    }
}
