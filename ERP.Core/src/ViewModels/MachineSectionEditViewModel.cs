/*
 * Edits, cancels and deletes a machine section inside an inner editable list. Saving only keeps
 * the entity in the parent collection and raises a ModelsList change. Cancelling closes the dialog
 * and reloads the entity from the database, and deleting removes the section together with its
 * whole subtree.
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
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class MachineSectionEditViewModel : BaseEditViewModel<MachineSectionModel, MachineSection>
    {
        public MachineSectionEditViewModel(IEditableListViewModel<MachineSectionModel, MachineSection> editableListViewModel, MachineSectionModel model) : base(editableListViewModel, model)
        {
            canDuplicate = false;
        }

        public MachineSectionEditViewModel(BaseInnerEditableListViewModel<MachineSectionModel, MachineSection> innerEditableListViewModel, MachineSectionModel model) : base(innerEditableListViewModel, model)
        {
            canDuplicate = false;
        }
        public override async Task<bool> SaveAsync()
        {
            // The entity is added only if it is not already in the father collection; nothing is
            // written to the database here.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public override async Task CancelAsync()
        {
            #region Testes Concorrência

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // After the dialog closes, the entity's values are reloaded from the database,
            // discarding edits made in the dialog.
            await this.DbContext.Entry(this.Model.Entity).ReloadAsync();

            #endregion
        }

        public override void Delete()
        {
            // The whole subtree is removed first, then ModelsList is raised once.
            ChildDelete(Model, SourceInnerEditableListViewModel.DbContext);
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        /// <summary>
        /// Depth-first, children before their parent. New entities are detached and dropped from
        /// the father collection; stored ones are marked for removal in dbContext. Example: section
        /// A with a new child B and a stored child C: B is detached, C is marked removed, then A is
        /// handled the same way.
        /// </summary>
        private void ChildDelete(MachineSectionModel m, ErpDatabaseContainer dbContext)
        {
            var machineSections = m.ChildrenMachineSections;
            for (int i = 0; i < machineSections.Count; i++)
            {
                ChildDelete(machineSections[i], dbContext);
            }

            if (m.Entity.IsNew)
            {
                dbContext.Entry(m.Entity).State = System.Data.Entity.EntityState.Detached;
                SourceInnerEditableListViewModel.FatherCollection.Remove(m.Entity);
            }
            else
            {
                dbContext.MachineSections.Remove(m.Entity);
            }
        }
    }
}
