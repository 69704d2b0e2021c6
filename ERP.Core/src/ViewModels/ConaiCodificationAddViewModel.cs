using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that represents the view model for the ConaiCodification Add.
    /// </summary>

    public class ConaiCodificationAddViewModel : BaseAddViewModel<ConaiCodificationModel, ConaiCodification>
    {
        #region Instance

        /// <summary>
        /// Field that represents the EditableList ViewModel of ConaiCodificationPrices.
        /// </summary>
        private ConaiCodificationPricesInnerEditableListViewModel _conaiCodificationPricesInnerEditableListViewModel;

        /// <summary>
        /// Public getter for ConaiCodificationPricesInnerEditableListViewModel.
        /// </summary>
        public ConaiCodificationPricesInnerEditableListViewModel ConaiCodificationPricesInnerEditableListViewModel
        {
            get
            {
                // The inner price list is created on first access, over the entity's own
                // ConaiCodificationPrices collection and this view model's DbContext, so price
                // edits share the codification's context.
                if (this._conaiCodificationPricesInnerEditableListViewModel is null)
                {
                    this._conaiCodificationPricesInnerEditableListViewModel = new ConaiCodificationPricesInnerEditableListViewModel(this.Model.Entity.ConaiCodificationPrices, this.DbContext);
                }
                return this._conaiCodificationPricesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Public constructor that initializes a new instance of the ConaiCodificationAddViewModel class.
        /// </summary>
        /// <param name="editableListViewModel">The list of ConaiCodifications</param>
        /// <param name="entityModel">The model of the ConaiCodification to add</param>
        public ConaiCodificationAddViewModel(IEditableListViewModel<ConaiCodificationModel, ConaiCodification> editableListViewModel, ConaiCodificationModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Public method that creates the Save ICommand
        /// </summary>
        /// <returns>An awaitable Task</returns>
        public override async Task<bool> SaveAsync()
        {
            // Save returns null on failure, and the outcome is decided only by that null check.
            ConaiCodification entity = this.Model.Save(this.DbContext);
            if (entity != null)
            {
                // The source list is refreshed only after a successful save, so the new row
                // appears in it.
                this.SourceEditableListViewModel.Filter();
                // The notice is queued through the window's Dispatcher because saving may finish
                // away from the UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)));
            return false;
        }

        /// <summary>
        /// Method that closes the dialog when the user cancels the add.
        /// </summary>
        /// <returns>An awaitable Task</returns>
        public override async Task CancelAsync()
        {
            // Closing the dialog touches UI, so it is marshalled to the application's UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.CloseDialog();
            });
        }

        #endregion
    }
}
