/*
 * Edits an intervention checklist row that sits in a parent's father collection. Saving only
 * raises ModelsList so the owning list redraws from the already edited entity. Delete removes the
 * entity from the father collection and from the shared DbContext. It then renumbers the remaining
 * non-deleted rows from 0 and notifies the list. The product search list is created on first
 * access, preselected with the row's product id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Data.Entity;
using ERP.Core.Models;
using System.Threading.Tasks;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class InterventionCheckListRowEditViewModel : BaseEditViewModel<InterventionCheckListRowModel, InterventionCheckListRow>
    {
        #region BaseProperties

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // A null ProductId becomes 0 through GetValueOrDefault, and the search list is
                    // built once with it.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId.GetValueOrDefault(), Window);
                }
                return _productsSearchListViewModel;
            }
        }
        #endregion
        public InterventionCheckListRowEditViewModel(BaseInnerEditableListViewModel<InterventionCheckListRowModel, InterventionCheckListRow> editableListViewModel, InterventionCheckListRowModel model) : base(editableListViewModel, model)
        {

        }
        public override async Task<bool> SaveAsync()
        {
            // Edits are made on the entity itself, so the only step left is to refresh the owning
            // list.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override void Delete()
        {
            // Removed from the father collection before renumbering, so the deleted row takes no
            // index.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.InterventionCheckListRows.Remove(Model.Entity);
            }

            // Rows flagged IsDeleted are skipped: with live rows 0, 1, 2 and row 1 removed, the
            // remaining two become 0 and 1.
            var query = SourceInnerEditableListViewModel.FatherCollection.Where(x => x.IsDeleted == false).ToList();

            foreach (var interventionCheckListRow in query)
            {
                interventionCheckListRow.Index = query.IndexOf(interventionCheckListRow);
            }

            // Raised last, once indexes are final, so the list redraws in the new order.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
