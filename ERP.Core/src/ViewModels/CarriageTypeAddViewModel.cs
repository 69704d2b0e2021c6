using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Carriage type add form view model.
    /// </summary>
    public class CarriageTypeAddViewModel : BaseAddViewModel<CarriageTypeModel, CarriageType>
    {

        /// <summary>
        /// Constructor method for CarriageTypeAddViewModel class.
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="entityModel"></param>
        public CarriageTypeAddViewModel(IEditableListViewModel<CarriageTypeModel, CarriageType> editableListViewModel, CarriageTypeModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Method that proceeds to discard add form values.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        /// <summary>
        /// Method that accepts changes and creates a new entity instance in database.
        /// </summary>
        /// <returns>Awaitable task for saving user changes.</returns>
        public override async Task<bool> SaveAsync()
        {
            // A null result from Save is treated as a failed save.
            CarriageType entity = this.Model.Save(DbContext);
            
            if(entity is not null)
            {
                // The source list is refreshed before the message is shown, so the new row is
                // visible at once.
                this.SourceEditableListViewModel.Filter();

                // Enqueue is marshalled to the window's dispatcher because the snackbar belongs to
                // the UI thread.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null)); });
                return true;
            }
            
            // The error key is looked up with "" where the success key uses null.
            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)); });
            return false;
        }
    }
}
