/*
 * Saves a new product line through its model and tells the user how it went. On success it reruns
 * the source list's filter so the new row can appear, then queues a save message on the window. On
 * failure it queues an error message instead and returns false.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductLines;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.ProductLines
{
    public class ProductLineAddViewModel : BaseAddViewModel<ProductLineModel, ProductLine>
    {
        public ProductLineAddViewModel(IEditableListViewModel<ProductLineModel, ProductLine> editableListViewModel, ProductLineModel entityModel) : base(editableListViewModel, entityModel)
        { }

        /// <summary>
        /// Cancelling does nothing here, because the add view has no stored state to restore.
        /// </summary>
        public override async Task CancelAsync() { }

        public override async Task<bool> SaveAsync()
        {
            var savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                SourceEditableListViewModel.Filter();

                // The message is queued through the window's dispatcher so that Enqueue runs on
                // the thread that owns the window.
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
