/*
 * Adds a machine section in memory to an inner editable list and, when a parent is set, under that
 * parent's children. Nothing is written to the database: SaveAsync only updates collections and
 * raises a ModelsList change, and CancelAsync closes the dialog on the application dispatcher.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class MachineSectionAddViewModel : BaseAddViewModel<MachineSectionModel, MachineSection>
    {

        public MachineSectionAddViewModel(IEditableListViewModel<MachineSectionModel, MachineSection> editableListViewModel, MachineSectionModel entityModel) : base(editableListViewModel, entityModel) { }
        public MachineSectionAddViewModel(BaseInnerEditableListViewModel<MachineSectionModel, MachineSection> innerEditableListViewModel, MachineSectionModel entityModel) : base(innerEditableListViewModel, entityModel) { }

        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });           
        }

        public override async Task<bool> SaveAsync()
        {
            // SaveAsync relies on SourceInnerEditableListViewModel, which the inner-list
            // constructor supplies; Contains keeps a repeated save from adding the entity twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // Linking under the parent in memory lets the tree show the new section without
            // reloading.
            if (Model.Entity.FatherMachineSection != null)
            {
                Model.Entity.FatherMachineSection.ChildrenMachineSections.Add(Model.Entity);
            }


            // Raising ModelsList tells bindings on the inner list to refresh.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
    }
}
