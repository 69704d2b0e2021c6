/*
 * Adds a new routing to a production order row without saving to the database: the entity is added
 * to the shared context's set and the model to the list that opened the dialog, then the dialog
 * closes.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Extensions;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowRoutingAddViewModel : BaseAddViewModel<ProductionOrderRowRoutingModel, ProductionOrderRowRouting>
    {
        public ProductionOrderRowRoutingAddViewModel(IEditableListViewModel<ProductionOrderRowRoutingModel, ProductionOrderRowRouting> sourceEditableList, ProductionOrderRowRoutingModel model) : base(sourceEditableList, model)
        {
        }

        public override void Cancel()
        {
            CloseDialog();
        }

        public async override Task<bool> SaveAsync()
        {
            try
            {
                App.DatabaseContext.ProductionOrderRowRoutings.Add(Model.Entity);

                if (SourceEditableListViewModel != null)
                {
                    // The list change is raised through a cast to the base editable list; if the
                    // source list is another type, the cast gives null, the call throws and the
                    // catch shows the save error message instead.
                    SourceEditableListViewModel.ModelsList.Add(Model);
                    (SourceEditableListViewModel as BaseEditableListViewModel<ProductionOrderRowRoutingModel, ProductionOrderRowRouting>).NotifyPropertyChanged(nameof(SourceEditableListViewModel.ModelsList));
                }

                CloseDialog();

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)); });
                return false;
            }
        }
    }
}
