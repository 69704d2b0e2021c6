using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that represents the view model for the ConaiCodifications Edit.
    /// </summary>
    public class ConaiCodificationEditViewModel : BaseEditViewModel<ConaiCodificationModel, ConaiCodification>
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
                if (this._conaiCodificationPricesInnerEditableListViewModel is null)
                {
                    // The price list is built lazily because the Model is only assigned in the
                    // constructor body, after the base constructor has run.
                    this._conaiCodificationPricesInnerEditableListViewModel = new ConaiCodificationPricesInnerEditableListViewModel(this.Model.Entity.ConaiCodificationPrices, this.DbContext);
                }
                return this._conaiCodificationPricesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Public constructor that initializes a new instance of the ConaiCodificationEditViewModel class.
        /// </summary>
        /// <param name="editableListViewModel">The list of ConaiCodifications</param>
        /// <param name="conaiCodificationId">The ID of the selected ConaiCodification</param>
        public ConaiCodificationEditViewModel(IEditableListViewModel<ConaiCodificationModel, ConaiCodification> editableListViewModel, int conaiCodificationId) : base(editableListViewModel, conaiCodificationId)
        {
            // The model is reloaded from the database by Id using this view model's context, and
            // it must be set before InitializeViewModel is called.
            this.Model = new ConaiCodificationModel(conaiCodificationId, this.DbContext);
            this.InitializeViewModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Public method that validates if can save.
        /// </summary>
        /// <returns>A boolean true when can save</returns>
        public override bool CanSave()
        {
            // No extra rules are added here; the result is exactly the base class validation.
            if (!base.CanSave())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Public method that creates the Save ICommand
        /// </summary>
        /// <returns>An awaitable Task</returns>
        public override async Task<bool> SaveAsync()
        {
            // Save returns null on failure. On success the list is refreshed and a success notice
            // is shown; otherwise only the error notice is shown.
            ConaiCodification entity = this.Model.Save(this.DbContext);
            if (entity != null)
            {
                this.SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)));
            return false;
        }

        /// <summary>
        /// Method that closes the dialog when the user cancels the edit.
        /// </summary>
        /// <returns>An awaitable Task</returns>
        public override async Task CancelAsync()
        {
            // Closing happens on the UI thread through the Application dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.CloseDialog();
            });
        }

        #endregion
    }
}
