using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add view model for a purchase order row. From an order's inner list the row only joins the
    /// order's rows (saved with the order); from the rows list it is saved at once.
    /// </summary>
    public class PurchaseOrderRowAddViewModel : BaseAddViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        /// <summary>
        /// The order's supplier, read by the inner list for the new row's defaults; null without one.
        /// </summary>
        public Supplier Supplier { get; }

        public PurchaseOrderRowAddViewModel(IEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> editableListViewModel, PurchaseOrderRowModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public PurchaseOrderRowAddViewModel(BaseInnerEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> innerEditableListViewModel, PurchaseOrderRowModel entityModel, Supplier supplier) : base(innerEditableListViewModel, entityModel)
        {
            Supplier = supplier;
        }

        /// <summary>
        /// The inner list orders rows by RowNumber, so a new row without one goes after the others.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (SourceInnerEditableListViewModel != null)
            {
                var fatherCollection = SourceInnerEditableListViewModel.FatherCollection;
                if (!fatherCollection.Contains(Model.Entity))
                {
                    if (Model.Entity.RowNumber == 0)
                        Model.Entity.RowNumber = fatherCollection.Where(x => !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1;
                    fatherCollection.Add(Model.Entity);
                }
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

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }
    }
}
