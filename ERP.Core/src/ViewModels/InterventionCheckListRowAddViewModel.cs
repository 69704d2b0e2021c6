/*
 * Adds a new intervention checklist row to the father collection held by an inner editable list
 * view model. Saving appends the row's entity once and renumbers the collection's non-deleted rows
 * by position. It then raises a ModelsList notification so the bound list refreshes. Cancel closes
 * the dialog on the UI thread. A product search list for picking the row's product is created
 * lazily on first read and then reused.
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
    public class InterventionCheckListRowAddViewModel : BaseAddViewModel<InterventionCheckListRowModel, InterventionCheckListRow>
    {
        #region BaseProperties

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Created only when first read, and kept for the life of this view model.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
        }

        #endregion
        public InterventionCheckListRowAddViewModel(BaseInnerEditableListViewModel<InterventionCheckListRowModel, InterventionCheckListRow> editableListViewModel, InterventionCheckListRowModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public override async Task CancelAsync()
        {
            // Invoke marshals CloseDialog onto the UI thread's dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(() => {
                CloseDialog();
            }));
        }

        public override async Task<bool> SaveAsync()
        {
            // Contains keeps a second save of the same dialog from adding the entity twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
                // Only rows not flagged IsDeleted get an index, counted from 0 in collection
                // order: live rows X, Y and new Z become 0, 1, 2.
                var query = SourceInnerEditableListViewModel.FatherCollection.Where(x => x.IsDeleted == false).ToList();

                foreach (var interventionCheckListRow in query)
                {
                    interventionCheckListRow.Index = query.IndexOf(interventionCheckListRow);
                }
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }
    }
}
