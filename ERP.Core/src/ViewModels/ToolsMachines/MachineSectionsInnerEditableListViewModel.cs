/*
 * Lists and edits the sections of a machine as a tree. The base class is given a filter that keeps
 * only non-deleted root sections. Add can create either a root section or a child of the section
 * passed as its parameter. Edit and Add both open modal dialogs that receive this view model, and
 * ModelBuilder wraps each entity in a MachineSectionModel.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MachineSections;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.ToolsMachines
{
    public class MachineSectionsInnerEditableListViewModel : BaseInnerEditableListViewModel<MachineSectionModel, MachineSection>
    {
        public MachineSectionsInnerEditableListViewModel(ObservableCollection<MachineSection> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
            // A section counts as a root only when its father id is null or zero and its father
            // navigation is also empty. This keeps a new child section, whose father is set only
            // through the navigation, out of the root filter.
            this.Predicate = machineSection =>
                !machineSection.IsDeleted &&
                machineSection.FatherMachineSectionId.IsNullOrZero() && 
                machineSection.FatherMachineSection == null;
        }
        public override void Add(object param)
        {
            var machineSectionModel = new MachineSectionModel(new MachineSection());
            // When the parameter is not a MachineSectionModel, including when it is null, the new
            // section stays at the root level.
            var fatherMachineSection = param as MachineSectionModel;
            if (fatherMachineSection != null)
            {
                // Only the navigation property is set here; the father id is left as it is on the
                // new entity.
                machineSectionModel.Entity.FatherMachineSection = fatherMachineSection.Entity;   
            }

            WindowsManager.OpenWindowDialog(new AddWindow(new MachineSectionAdd(this, machineSectionModel)), this.Window, "MachineSections.MachineSectionAdd.Title.Label");
        }

        public override void Delete(MachineSectionModel model)
        {
        }

        public override void Edit(MachineSectionModel model)
        {
            // The edit dialog receives the existing model itself, not a copy.
            WindowsManager.OpenWindowDialog(new EditWindow(new MachineSectionEdit(this, model)), this.Window, "MachineSections.MachineSectionEdit.Title.Label");
        }

        public override MachineSectionModel ModelBuilder(MachineSection entity)
        {
            return new MachineSectionModel(entity); ;
        }
    }
}
