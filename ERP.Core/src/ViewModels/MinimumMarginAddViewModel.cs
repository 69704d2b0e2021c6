/*
 * Backs the dialog that adds a minimum margin. It supplies lazily built combo data (business
 * units, margin-type estimate structure details) and a customer statistical group search list, all
 * loaded on the first read and cached. Saving writes the model through the inherited DbContext,
 * reports the result on the snackbar and re-filters the source list, and cancelling closes the
 * dialog on the UI thread.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;


namespace ERP.Core.ViewModels
{
    public class MinimumMarginAddViewModel : BaseAddViewModel<MinimumMarginModel, MinimumMargin>
    {
        /// <summary>
        /// Keys are wrapped so the "all" entry can use a null id. A Dictionary cannot hold a null
        /// key directly.
        /// </summary>
        private Dictionary<KeyWrapper<int>, string> _businessUnitsComboItems;
        private Dictionary<int, string> _estimateStructureDetailsComboItems;
        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;


        #region Constructor
        public MinimumMarginAddViewModel(IEditableListViewModel<MinimumMarginModel, MinimumMargin> editableListViewModel, MinimumMarginModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }
        #endregion
        #region Properties
        public Dictionary<KeyWrapper<int>, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    // The business unit model is disposed once the items have been read.
                    using (var businessUnitModel = new BusinessUnitModel())
                    {
                        // Only non-deleted units are kept, each shown as "Code - Description", for
                        // example "BU1 - North". A duplicate Id would make ToDictionary throw.
                        _businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Description
                            }).ToDictionary(x => new KeyWrapper<int>(x.Key), x => x.Value);

                        // The "all" entry, with a null key, is added after the queried units.
                        _businessUnitsComboItems.Add(new KeyWrapper<int>(null), Resources.Entities_Estimates_AllFilter_Label);
                    }
                }
                return _businessUnitsComboItems;
            }
        }
        public Dictionary<int, string> EstimateStructureDetailsComboItems
        {
            get
            {
                if (_estimateStructureDetailsComboItems == null)
                {
                    // Uses its own context, opened on the selected connection string and disposed
                    // after the query, not the inherited DbContext.
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The detail type id that counts as a margin type comes from the
                        // application settings.
                        int marginType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Margin");
                        // Keeps only details that are not deleted, whose parent estimate structure
                        // is not deleted, and whose type is the margin type. The items map Id to
                        // Description.
                        _estimateStructureDetailsComboItems = dbContext.EstimateStructureDetails.Include(nameof(EstimateStructure))
                                                                 .Where(x => !x.IsDeleted && !x.EstimateStructure.IsDeleted && x.TypeId == marginType)
                                                                 .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _estimateStructureDetailsComboItems;
            }
        }

        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchListViewModel
        {
            get
            {
                if (_customersStatisticalGroupsSearchListViewModel == null)
                {
                    // Built on the first read from the model's customer statistical group id, with
                    // null becoming 0. There is no setter, so the instance is kept for the
                    // dialog's lifetime.
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Model.Entity.CustomerStatisticalGroupId.GetValueOrDefault(), Window);
                }
                return _customersStatisticalGroupsSearchListViewModel;
            }
        }

		#endregion
		#region Methods
		public override async Task<bool> SaveAsync()
        {
            // A null result from Save means failure: the error snackbar is shown, false is
            // returned and the list is left unrefreshed.
            if (Model.Save(DbContext) == null)
            {
                Window.Dispatcher.Invoke(new Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null));
                }));

                return false;
            }

            // The list is refreshed before the success message so the new margin can appear in it.
            SourceEditableListViewModel.Filter();

            Window.Dispatcher.Invoke(new Action(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null));
            }));
            return true;
        }

        public override async Task CancelAsync()
        {
            // CloseDialog is run on the application's UI thread through Application.Current's
            // dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));
        }
        #endregion
    }
}
