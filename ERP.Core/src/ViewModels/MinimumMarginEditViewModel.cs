/*
 * Edits one minimum margin in the base class's DbContext, offering business units, margin-type
 * estimate structure details and a customer statistical group search list, each built on first
 * access and cached. The business unit combo uses KeyWrapper keys so it can carry an extra entry
 * with a null key. A successful save refreshes the source list through Filter and queues a
 * confirmation message; cancelling reloads the entity from the database so edits in the tracked
 * entity are thrown away.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.Dictionary;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using KeyWrapper = ERP.Domain.Utilities.Dictionary.KeyWrapper<int>;

namespace ERP.Core.ViewModels
{
    public class MinimumMarginEditViewModel : BaseEditViewModel<MinimumMarginModel, MinimumMargin>
    {
        #region Private Fields
        private Dictionary<KeyWrapper, string> _businessUnitsComboItems;
        private Dictionary<int, string> _estimateStructureDetailsComboItems;
        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;

        #endregion



        #region Public Properties

        public Dictionary<KeyWrapper, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (BusinessUnitModel businessUnitModel = new BusinessUnitModel())
                    {
                        // Keys are wrapped in KeyWrapper so the dictionary can also hold a null
                        // key, which a plain int key cannot.
                        _businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted, null).Select(x => new
                        {
                            Key = x.Id,
                            Value = $"{x.Code} - {x.Description}"
                        }).ToDictionary(x => new KeyWrapper(x.Key), x => x.Value);
                        // Adds the null-keyed entry labelled with the all-filter resource text,
                        // alongside the real business units.
                        _businessUnitsComboItems.Add(new KeyWrapper(null), Properties.Resources.Entities_Estimates_AllFilter_Label);
                    }
                }

                return _businessUnitsComboItems;
            }
        }//get  

        public Dictionary<int, string> EstimateStructureDetailsComboItems
        {
            get
            {
                if (_estimateStructureDetailsComboItems == null)
                {
                    // A separate, short-lived context is opened for this lookup and disposed
                    // afterwards, so these entities are not tracked by the edit's DbContext.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The id of the margin detail type is read from application settings; only
                        // details of that type, not deleted and whose structure is not deleted,
                        // are offered, labelled by Description.
                        var marginType = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Margin");
                        _estimateStructureDetailsComboItems = dbContext.EstimateStructureDetails
                            .Include(x => x.EstimateStructure).Where(x => !x.IsDeleted && !x.EstimateStructure.IsDeleted && x.TypeId == marginType)
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _estimateStructureDetailsComboItems;
            }
        }//get  




        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchListViewModel
        {
            get
            {
                // The search list starts from the entity's CustomerStatisticalGroupId, or 0 when
                // none is set; being cached, it is not re-seeded later.
                if (_customersStatisticalGroupsSearchListViewModel == null)
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Model.Entity.CustomerStatisticalGroupId ?? 0, Window);
                return _customersStatisticalGroupsSearchListViewModel;
            }//get
        }//CustomersStatisticalGroupsSearchListViewModel
        #endregion

        #region Constructors


        /// <summary>
        /// Create a new minimum margin edit view model from a minimum margin list view model and a minimum margin id
        /// </summary>
        public MinimumMarginEditViewModel(IEditableListViewModel<MinimumMarginModel, MinimumMargin> editableListViewModel,
            int minimumMarginId) :
            base(editableListViewModel, minimumMarginId)
        {
            // SaveAsync relies on this reference to reload the source list after a successful
            // save.
            SourceEditableListViewModel = editableListViewModel;
            // The entity is loaded through the base class's DbContext, the same context SaveAsync
            // and CancelAsync use.
            Model = new MinimumMarginModel(minimumMarginId, DbContext);
        }//constructor

        /// <summary>
        /// Save command
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save is treated as a failed save.
            MinimumMargin savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                //Reload list
                SourceEditableListViewModel.Filter();

                //notification
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            //notification
            Window.Dispatcher.Invoke(() =>
            {
                // Reached only when Model.Save returned null; the error snackbar is queued on the
                // window's UI thread like the success message.
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }//Save

        public async override Task CancelAsync()
        {
            // Reloading overwrites the tracked entity's values with the database's, discarding
            // unsaved edits in the shared context; this override does not close the window itself.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }
        #endregion
    }//MinimumMarginEditViewModel
}//ERP.Core.ViewModels
