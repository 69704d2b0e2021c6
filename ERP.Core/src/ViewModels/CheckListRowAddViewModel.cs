/*
 * Adds a new checklist row to a list owned by a parent record, through an inner editable list view
 * model. On save, the row's entity is appended to the shared father collection once. The
 * non-deleted rows are then renumbered by position, and a ModelsList change notification makes the
 * list refresh. Cancel closes the dialog on the UI thread. A product search view model is built on
 * first access for choosing the row's product.
 */
using System;
using System.Linq;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class CheckListRowAddViewModel : BaseAddViewModel<CheckListRowModel, CheckListRow>
    {
        #region BaseProperties

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Built lazily, so the search list is only created if the view binds to it; later
                // reads return the same instance.
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
        }

        #endregion
        public CheckListRowAddViewModel(BaseInnerEditableListViewModel<CheckListRowModel, CheckListRow> editableListViewModel, CheckListRowModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public override async Task CancelAsync()
        {
            // Dispatcher.Invoke runs CloseDialog on the UI thread, whichever thread calls
            // CancelAsync.
            Application.Current.Dispatcher.Invoke(new Action(() => {
                CloseDialog();
            }));
        }


        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a repeated save from adding the same entity twice and from
            // renumbering again.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
                // Deleted rows are left out before numbering, so indexes stay gapless: with rows A
                // (deleted), B, C and the new D, B, C and D get 0, 1 and 2.
                var query = SourceInnerEditableListViewModel.FatherCollection.Where(x => x.IsDeleted == false).ToList();

                foreach (var checkListRow in query)
                {
                    checkListRow.Index = query.IndexOf(checkListRow);
                }
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }
    }
}
