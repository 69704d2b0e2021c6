/*
 * Backs the add window for customer statistical groups. A search list view model, created on first
 * access, lets the user pick a group within this window. Saving writes the model through the
 * DbContext and shows a success or error message in the window; the source list is not refiltered
 * here. Cancelling does nothing.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Utils;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class CustomersStatisticalGroupAddViewModel : BaseAddViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup>
    {
        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;
        /// <summary>
        /// Built on first read and then reused, so Window must already be set when the view first
        /// binds to it.
        /// </summary>
        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchListViewModel
        {
            get
            {
                if (_customersStatisticalGroupsSearchListViewModel == null)
                {
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Window);
                }
                return _customersStatisticalGroupsSearchListViewModel;
            }
        }
        public CustomersStatisticalGroupAddViewModel(IEditableListViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup> editableListViewModel, CustomersStatisticalGroupModel entityModel) : base(editableListViewModel, entityModel) { }

        #region Méthodes
        /// <summary>
        /// Neither closes a dialog nor reloads anything.
        /// </summary>
        public async override Task CancelAsync() { }

        public async override Task<bool> SaveAsync()
        {
            // A null result is treated as a failed save.
            CustomersStatisticalGroup customersStatisticalGroup = Model.Save(DbContext);

            if (customersStatisticalGroup != null)
            {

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
