/*
 * Saves a new carrier location through its model. When the save returns an entity, it refreshes
 * the list that opened the add window and queues a success message on the window's snackbar
 * through the window's dispatcher. When the save returns null, it queues an error message and
 * reports false.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.CarrierLocations
{
    public class CarrierLocationAddViewModel : BaseAddViewModel<CarrierLocationModel, CarrierLocation>
    {
        #region Methods

        public override async Task<bool> SaveAsync()
        {
            CarrierLocation newCarrierLocation = Model.Save(DbContext);
            if (newCarrierLocation != null)
            {
                // Re-runs the source list's filter so the new row shows up. The null-conditional
                // skips this when no source list was given.
                SourceEditableListViewModel?.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }

            // A null result from Model.Save counts as a failed save.
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

            return false;
        }

        #endregion Methods

        #region Constructors

        public CarrierLocationAddViewModel(IEditableListViewModel<CarrierLocationModel, CarrierLocation> editableListViewModel, CarrierLocationModel entityModel) : base(editableListViewModel, entityModel) { }

        #endregion Constructors
    }
}
