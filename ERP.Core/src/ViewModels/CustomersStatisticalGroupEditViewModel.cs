/*
 * Backs the edit window for customer statistical groups. The constructor loads the group by id. A
 * search list, created on first access, offers the possible parent groups, starting from the
 * current parent and leaving out the group being edited. Saving writes the model and shows a
 * success or error message; the source list is not refiltered, and cancelling does nothing.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Utils;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class CustomersStatisticalGroupEditViewModel : BaseEditViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup>
    {
        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;
        /// <summary>
        /// Built once on first read, after the constructor has loaded Model, because it reads
        /// Model.Entity.
        /// </summary>
        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchListViewModel
        {
            get
            {
                if (_customersStatisticalGroupsSearchListViewModel == null)
                {
                    // The current parent id seeds the search list; a group without a parent passes
                    // 0.
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Model.Entity.FatherCustomerStatisticalGroupId ?? 0, Window);
                    // Leaves the group being edited out of the candidates, so it cannot be picked
                    // as its own parent.
                    _customersStatisticalGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Id != Model.Entity.Id);
                }
                return _customersStatisticalGroupsSearchListViewModel;
            }
        }
        public CustomersStatisticalGroupEditViewModel(IEditableListViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup> editableListViewModel, int customersStatisticalGroupId)
            : base(editableListViewModel, customersStatisticalGroupId)
        {
            Model = new CustomersStatisticalGroupModel(customersStatisticalGroupId, DbContext);
            // Runs only after Model has been loaded from the database.
            InitializeViewModel();
        }

        #region Méthodes

        public async override Task<bool> SaveAsync()
        {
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

        /// <summary>
        /// Unlike the country edit view, this does not reload the entity, so unsaved changes stay
        /// on the tracked object.
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        #endregion
    }
}
