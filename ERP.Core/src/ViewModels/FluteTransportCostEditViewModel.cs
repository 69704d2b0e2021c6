/*
 * Holds the form state for editing an existing flute transport cost. The item is loaded by id,
 * with its distances navigation passed as a field to exclude, and then initialized. The form
 * offers the same lookups as the add form: price decimals from the settings, cached non-deleted
 * flute definitions labelled by code and flute, a customer search list seeded from the customer
 * id, and an inner list over the distances. SaveAsync saves through the model and re-filters the
 * source list. CancelAsync reloads the tracked entity from the database.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class FluteTransportCostEditViewModel : BaseEditViewModel<FluteTransportCostModel, FluteTransportCost>
    {
        #region Properties

        /// <summary>
        /// Re-read from the application settings on each get.
        /// </summary>
        public int PriceDecimalsNumber
        {
            get
            {
                return AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");
            }
        }
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                // Filled once from a separate FluteDefinitionModel, which is disposed after use,
                // and then kept for the life of the view model.
                if (_fluteDefinitionsComboItems == null)
                {
                    using (var fluteDefinitionsModel = new FluteDefinitionModel())
                    {
                        // Labels read as code, then " - ", then flute. For example, "C" and "4"
                        // give "C - 4".
                        _fluteDefinitionsComboItems = fluteDefinitionsModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Id = x.Id, Description = x.Code + " - " + x.Flute })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _fluteDefinitionsComboItems;
            }
        }
        private CustomersSearchListViewModel _customersSearchListViewModel;

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // A null CustomerId reaches the search list as 0, through GetValueOrDefault.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId.GetValueOrDefault(), this.Window);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }
        private FluteTransportCostDistancesInnerEditableListViewModel _fluteTransportCostDistancesInnerEditableListViewModel;
        public FluteTransportCostDistancesInnerEditableListViewModel FluteTransportCostDistancesInnerEditableListViewModel
        {
            get
            {
                if (_fluteTransportCostDistancesInnerEditableListViewModel == null)
                {
                    // Built over Model.Entity as loaded in the constructor. The cached instance is
                    // not rebuilt when CancelAsync reloads the entity.
                    _fluteTransportCostDistancesInnerEditableListViewModel = new FluteTransportCostDistancesInnerEditableListViewModel(this.Model.Entity.FluteTransportCostDistances, this.DbContext);
                }
                return _fluteTransportCostDistancesInnerEditableListViewModel;
            }
        }
        #endregion

        #region Constructor

        public FluteTransportCostEditViewModel(IEditableListViewModel<FluteTransportCostModel, FluteTransportCost> editableListViewModel, int fluteTransportCostId) : base(editableListViewModel, fluteTransportCostId)
        {
            // The distances navigation is named as a field to exclude. The distances are edited
            // through the inner list view model instead.
            var fieldsToExclude = new List<string>()
            {
                "FluteTransportCostDistances"
            };
            // Model is assigned before InitializeViewModel runs, so initialization works on the
            // transport cost loaded for this id.
            this.Model = new FluteTransportCostModel(fluteTransportCostId, this.DbContext, fieldsToExclude);
            this.InitializeViewModel();
        }

        #endregion
        #region Command Methods
        public override async Task<bool> SaveAsync()
        {
            // On a null result the source list is not refreshed and only the error snackbar is
            // queued.
            FluteTransportCost savedEntity = Model.Save(DbContext);
            if (savedEntity != null)// savedEntity is usefull to link the new records in case of AddForm
            {
                // Re-runs the source list's filter so the edited values show in the list.
                this.SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            // Entity Framework's ReloadAsync overwrites the tracked entity's current values with
            // the values stored in the database, which undoes field edits made in the form.
            await this.DbContext.Entry(Model.Entity).ReloadAsync();
        }

        #endregion
    }
}
