/*
 * Saves a new wrapping type, refreshes the source list on success and reports the result as a
 * queued message on the window.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.WrappingTypes
{
    public class WrappingTypeAddViewModel : BaseAddViewModel<WrappingTypeModel, WrappingType>
    {
        public WrappingTypeAddViewModel(IEditableListViewModel<WrappingTypeModel, WrappingType> editableListViewModel, WrappingTypeModel model) : base(editableListViewModel, model)
        {

        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save counts as failure, and any non-null entity counts as saved.
            WrappingType savedWrappingType = Model.Save(DbContext);

            if (savedWrappingType != null)
            {
                // The source list is refiltered so it picks up the saved row before the
                // confirmation is queued.
                SourceEditableListViewModel.Filter();
                // Enqueue goes through the window's dispatcher so the message is posted on that
                // window's UI thread.
                Window.Dispatcher.Invoke(() =>
                {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
            Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar",""));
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
