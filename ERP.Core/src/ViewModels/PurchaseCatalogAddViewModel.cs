using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add view model for one purchase catalog, built on the model the list hands in and saved
    /// through the screen's context, as the edit screen saves.
    /// </summary>
    public class PurchaseCatalogAddViewModel : BaseAddViewModel<PurchaseCatalogModel, PurchaseCatalog>
    {
        public PurchaseCatalogAddViewModel(IEditableListViewModel<PurchaseCatalogModel, PurchaseCatalog> editableListViewModel, PurchaseCatalogModel model) : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// A null result from Save is a failure and only shows the error message; the opener's list
        /// (none when opened from a product) is refreshed after a save.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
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
