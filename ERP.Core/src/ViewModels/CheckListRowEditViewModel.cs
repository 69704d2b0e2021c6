/*
 * Edits an existing checklist row that belongs to a parent's father collection. Changes land on
 * the row's entity directly, so saving only raises a ModelsList notification to refresh the list,
 * and Cancel does nothing. Delete takes the entity out of the father collection and out of the
 * shared DbContext, renumbers the remaining non-deleted rows, and then notifies. The product
 * search list is seeded with the row's current product on first access.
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
    public class CheckListRowEditViewModel : BaseEditViewModel<CheckListRowModel, CheckListRow>
    {
        #region BaseProperties

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // GetValueOrDefault passes 0 when the row has no product, and the search list
                    // is built once with that value.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId.GetValueOrDefault(), Window);
                }
                return _productsSearchListViewModel;
            }
        }
        #endregion
        public CheckListRowEditViewModel(BaseInnerEditableListViewModel<CheckListRowModel, CheckListRow> editableListViewModel, CheckListRowModel model) : base(editableListViewModel, model)
        {
            // The base view model is initialized as soon as the model and owning list are set.
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // No copy step is done here; the save only tells the owning list to rebuild its
            // ModelsList.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override async Task CancelAsync()
        {
        }

        public override void Delete()
        {
            // The entity leaves the father collection first, so the renumbering below no longer
            // sees it.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.CheckListRows.Remove(Model.Entity);
            }

            // Renumbers after the removal: deleting the middle of three live rows leaves the other
            // two at 0 and 1.
            var query = SourceInnerEditableListViewModel.FatherCollection.Where(x => x.IsDeleted == false).ToList();

            foreach (var checkListRow in query)
            {
                checkListRow.Index = query.IndexOf(checkListRow);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
