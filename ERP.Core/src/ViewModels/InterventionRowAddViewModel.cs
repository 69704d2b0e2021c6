/*
 * Adds a new intervention row to the father collection of an inner editable list view model.
 * Saving appends the entity once and raises ModelsList so the list refreshes; unlike the checklist
 * rows, no index is assigned. Cancel closes the dialog on the UI thread. A product search list for
 * picking the row's product is created on first read.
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
    public class InterventionRowAddViewModel : BaseAddViewModel<InterventionRowModel, InterventionRow>
    {
        #region BaseProperties

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Created lazily, without a preselected product, and reused on later reads.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
        }

        #endregion
        public InterventionRowAddViewModel(BaseInnerEditableListViewModel<InterventionRowModel, InterventionRow> editableListViewModel, InterventionRowModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public override async Task CancelAsync()
        {
            // The dialog is closed through the dispatcher, so the call is safe from a non-UI
            // thread.
            Application.Current.Dispatcher.Invoke(new Action(() => {
                CloseDialog();
            }));
        }

        public override async Task<bool> SaveAsync()
        {
            // Skipping an entity already present keeps repeated saves from adding duplicates.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }
    }
}
