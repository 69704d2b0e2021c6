/*
 * Loads an existing carrier location by id into a model that uses this view model's DbContext. It
 * saves the model back with a snackbar message, and on cancel it reloads the tracked entity from
 * the database.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.CarrierLocations
{
    public class CarrierLocationEditViewModel : BaseEditViewModel<CarrierLocationModel, CarrierLocation>
    {
        #region Constructors

        public CarrierLocationEditViewModel(int carrierLocationId) : base(carrierLocationId)
        {
            Model = new CarrierLocationModel(carrierLocationId, DbContext);
            // Called only after Model is assigned, so initialization sees the loaded carrier
            // location.
            InitializeViewModel();
        }
        #endregion Constructors

        #region Methods

        public override async Task<bool> SaveAsync()
        {
            CarrierLocation carrierLocationSaved = Model.Save(DbContext);
            // Unlike the add view model, no list is refreshed here; only the message is shown.
            if (carrierLocationSaved != null)
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

            return false;
        }

        public override async Task CancelAsync()
        {
            // Reloading overwrites in-memory edits on the tracked entity with the stored values,
            // so discarded changes don't stay in the context.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        #endregion Methods
    }
}
