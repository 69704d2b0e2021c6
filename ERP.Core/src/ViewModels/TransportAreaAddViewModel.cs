/*
 * Form logic for creating a transport area: it holds a lazily built geographic search list, and
 * its save and cancel actions are called by the add window. Saving writes the model through the
 * shared DbContext, refreshes the list that opened the form and shows a success or error message
 * on the window's message queue.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    #region USING
    #endregion
    public class TransportAreaAddViewModel : BaseAddViewModel<TransportAreaModel, TransportArea>
    {
        /// <summary>
        /// Backing field for the lazily created geographic search list.
        /// </summary>
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;

        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                // Built on first read only. A null CityId becomes 0, so a new area with no city
                // still gets a search list.
                if (_geographicsSearchListViewModel == null)
                {
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId ?? default, Window);
                }
                return _geographicsSearchListViewModel;
            }
            set { _geographicsSearchListViewModel = value; }
        }

        #region CONSTRUCTOR    
        public TransportAreaAddViewModel(IEditableListViewModel<TransportAreaModel, TransportArea> editableListViewModel, TransportAreaModel entityModel) : base(editableListViewModel, entityModel)
        {
        }
        #endregion

        #region METHODS
        public override async Task CancelAsync()
        {
            // CloseDialog is sent through the application dispatcher, so the close runs on the UI
            // thread whichever thread called CancelAsync.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result means the save failed. The list is refreshed only on success.
            TransportArea entitySaved = Model.Save(DbContext);
            if (entitySaved != null)
            {
                // Filter re-queries the source list so the new row appears in it.
                SourceEditableListViewModel.Filter();
                // The message is queued on the window's dispatcher because the window belongs to
                // the UI thread.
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
        #endregion
    }
}
