/*
 * Drives the dialog for editing an existing commercial, which the constructor loads afresh by id
 * from the view model's DbContext before initialising. Saving goes through the model against that
 * same context, refreshes the source list and queues a result message. Cancelling closes the
 * dialog and then reloads the entity, so unsaved edits do not remain in the tracked instance.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using System;
using System.Threading.Tasks;
using ERP.Core.UserControls.Commercials;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class CommercialEditViewModel: BaseEditViewModel<CommercialModel, Commercial>
    {
        #region Attributes

        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;

        #endregion

        #region Accessors

        /// <summary>
        /// Created once on first read from the loaded entity's UserId, or from the default of its
        /// type when UserId is null.
        /// </summary>
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel => _usersDynaSearchListViewModel ?? (_usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Model.Entity.UserId ?? default, Window));

        #endregion

        #region Constructors

        public CommercialEditViewModel(IEditableListViewModel<CommercialModel, Commercial> editableListViewModel, int commercialId) : 
            base(editableListViewModel, commercialId)
        {
            Model = new CommercialModel(commercialId, DbContext);
            InitializeViewModel();
        }

        #endregion

        #region Methods

        public override bool CanSave()
        {
            return Model.Validate();
        }

        public async override Task<bool> SaveAsync()
        {
            var savedModel = Model.Save(DbContext);
            if (savedModel != null)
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

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // Reloading overwrites the tracked entity's values with those stored in the database,
            // discarding edits made through the form that were never saved.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        #endregion
    }
}
