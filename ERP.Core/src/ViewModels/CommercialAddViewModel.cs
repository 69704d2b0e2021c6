/*
 * Drives the dialog for creating a commercial. CanSave allows saving only when the model's own
 * validation passes. SaveAsync saves through the shared DbContext and, on success, refreshes the
 * source list and queues a confirmation message on the window. CancelAsync only closes the dialog.
 * UI work is sent through a dispatcher, so these methods can be called off the UI thread.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Materials;
using ERP.Core.UserControls.Users;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using System.Threading.Tasks;
using ERP.Core.UserControls.Commercials;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class CommercialAddViewModel : BaseAddViewModel<CommercialModel, Commercial>
    {
        #region Attributes

        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;

        #endregion

        #region Properties

        /// <summary>
        /// Built on first read from the model's UserId at that moment, falling back to the default
        /// of its type when UserId is null. Later changes to UserId do not rebuild it.
        /// </summary>
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel => _usersDynaSearchListViewModel ?? (_usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Model.Entity.UserId ?? default, Window));

        #endregion

        #region Constructors

        public CommercialAddViewModel(IEditableListViewModel<CommercialModel, Commercial> editableListViewModel, CommercialModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Methods

        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }    

        public override bool CanSave()
        {
            return Model.Validate();
        }
        
        public async override Task<bool> SaveAsync()
        {
            var savedModel = Model.Save(DbContext);
            // A null result counts as a failed save: the list is not re-filtered and the error
            // message is queued instead.
            if(savedModel != null)
            {
                SourceEditableListViewModel.Filter();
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

        #endregion
    }
}
