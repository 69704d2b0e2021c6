/*
 * Form logic for editing an existing transport area. The model is loaded again by id through this
 * view model's DbContext rather than taken from the list. Save writes through the same context,
 * refreshes the source list and reports success or failure. Cancel closes the dialog and reloads
 * the tracked entity so that unsaved edits are discarded.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    #region USING

    #endregion

    public class TransportAreaEditViewModel : BaseEditViewModel<TransportAreaModel, TransportArea>
    {
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;

        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                // Created on first read, seeded with the loaded area's CityId, or 0 when it has
                // none.
                if (_geographicsSearchListViewModel == null)
                {
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId ?? default, Window);
                }
                return _geographicsSearchListViewModel;
            }
            set { _geographicsSearchListViewModel = value; }
        }

        #region CONSTRUCTOR
        public TransportAreaEditViewModel(IEditableListViewModel<TransportAreaModel, TransportArea> editableListViewModel, int transportAreaId) : base(editableListViewModel, transportAreaId)
        {
            // Model must be assigned before InitializeViewModel, which runs on the freshly loaded
            // entity.
            Model = new TransportAreaModel(transportAreaId, DbContext);

            InitializeViewModel();
        }
        #endregion

        #region METHODS
        public override async Task<bool> SaveAsync()
        {
            // A null return means the save failed and leads to the error message branch.
            TransportArea entitySaved = Model.Save(DbContext);
            if (entitySaved != null)
            {
                // Refreshes the list that opened this editor so it shows the saved values.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(delegate
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            // The close is marshalled to the UI thread through the application dispatcher.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
            // Reloading overwrites the entity's tracked property values with the database values.
            // This throws away edits bound to the form, which would otherwise remain in the
            // context.
            DbContext.Entry(Model.Entity).ReloadAsync();
        }
        #endregion
    }
}
