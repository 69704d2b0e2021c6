/*
 * Saves a new counter. SaveAsync first asks the model whether the same combination already exists,
 * then saves through the shared DbContext, refreshes the source list and posts a message to the
 * window's queue through its dispatcher. It returns true only when Save gives back an entity.
 */
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Adds a counter; one with the table, series, condition field and values of another counter
    /// in use is refused.
    /// </summary>
    public class CounterAddViewModel : BaseAddViewModel<CounterModel, Counter>
    {
        public CounterAddViewModel(IEditableListViewModel<CounterModel, Counter> editableListViewModel, CounterModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            if (await Model.IsCombinationExisting(DbContext))
            {
                // A duplicate is refused by returning false before Save is called, so nothing is
                // written.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Entitites.Counter.Properties.SameCombinationExisting.Label")));
                return false;
            }

            Counter savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            // A null result from Save counts as a failure, and the list is not refreshed.
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        public override async Task CancelAsync()
        {
            // Cancelling closes the dialog on the UI thread without saving.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }
    }
}
