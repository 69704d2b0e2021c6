using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit view model for a purchase order row. From an order's inner list the edits act on the
    /// tracked row and are saved with the order; from the rows list the row is saved at once.
    /// </summary>
    public class PurchaseOrderRowEditViewModel : BaseEditViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        public PurchaseOrderRowEditViewModel(IEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> editableListViewModel, PurchaseOrderRowModel entityModel) : base(editableListViewModel, entityModel)
        {
            InitializeViewModel();
        }

        public PurchaseOrderRowEditViewModel(BaseInnerEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> innerEditableListViewModel, PurchaseOrderRowModel entityModel) : base(innerEditableListViewModel, entityModel, innerEditableListViewModel.DbContext)
        {
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            if (SourceInnerEditableListViewModel != null)
            {
                SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
                return true;
            }

            if (Model.Save(DbContext) != null)
            {
                SourceEditableListViewModel?.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }
    }
}
