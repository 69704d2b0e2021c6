using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Carriage type edit form view model.
    /// </summary>
    public class CarriageTypeEditViewModel : BaseEditViewModel<CarriageTypeModel, CarriageType>
    {

        /// <summary>
        /// Constructor method for CarriageTypeEditViewModel class.
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="carriageTypeId"></param>
        public CarriageTypeEditViewModel(IEditableListViewModel<CarriageTypeModel, CarriageType> editableListViewModel, int carriageTypeId) : base(editableListViewModel, carriageTypeId)
        {
            // The model is loaded again by Id from this view model's own context, so the list's
            // entity is left unchanged until a save.
            this.Model = new(carriageTypeId, this.DbContext);
            // Must run after Model is set, since initialisation works on the loaded model.
            this.InitializeViewModel();
        }

        /// <summary>
        /// Method that accepts changes and saves the entity instance in database.
        /// </summary>
        /// <returns>Awaitable task for saving user changes.</returns>
        public override async Task<bool> SaveAsync()
        {
            // A null result from Save is treated as a failed save.
            CarriageType entity = this.Model.Save(DbContext);
            if (entity is not null)
            {
                // The list is refreshed so that the edited values show in it.
                this.SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null)); });
                return true;
            }

            // On failure the form stays open and false is returned.
            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)); });
            return false;
        }

        /// <summary>
        /// Method that proceeds discard edit form values.
        /// </summary>
        /// <returns>Awaitable task for deprecating user changes.</returns>
        public override async Task CancelAsync()
        {
        }
    }
}
