/*
 * Edits an existing counter. The constructor loads it by id into a model on this view model's
 * DbContext, then initializes the view model. SaveAsync checks for a duplicate combination, saves,
 * refreshes the source list and reports through the window's queue; it returns true only when Save
 * gives back an entity.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edits a counter; a change that gives it the combination of another counter in use is
    /// refused.
    /// </summary>
    public class CounterEditViewModel : BaseEditViewModel<CounterModel, Counter>
    {
        public CounterEditViewModel(IEditableListViewModel<CounterModel, Counter> editableListViewModel, int counterId) : base(editableListViewModel, counterId)
        {
            // The model must use the same DbContext as Save and CancelAsync, because cancelling
            // reloads this same tracked entity; it is set before InitializeViewModel runs.
            Model = new CounterModel(counterId, DbContext);
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            if (await Model.IsCombinationExisting(DbContext))
            {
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

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        public override async Task CancelAsync()
        {
            // Reload discards the in-memory edits by reading the row from the database back into
            // the tracked entity.
            DbContext.Entry(Model.Entity).Reload();
        }
    }
}
