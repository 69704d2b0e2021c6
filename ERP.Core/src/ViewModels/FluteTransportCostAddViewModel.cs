/*
 * Holds the form state for creating a flute transport cost. It exposes the configured number of
 * price decimals, a cached combo of non-deleted flute definitions labelled by code and flute, and
 * a customer search list seeded from the entity's customer id. It also provides an inner list over
 * the entity's distances. SaveAsync saves through the model with the shared DbContext, re-filters
 * the source list on success and queues a success or error snackbar on the window's dispatcher.
 * CancelAsync has an empty body.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class FluteTransportCostAddViewModel : BaseAddViewModel<FluteTransportCostModel, FluteTransportCost>
    {
        #region Properties

        /// <summary>
        /// Read from the application settings on every access and never cached here.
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
                // Built once on first read and kept for the life of the view model.
                if (_fluteDefinitionsComboItems == null)
                {
                    // The lookup uses its own FluteDefinitionModel, disposed as soon as the
                    // dictionary is built, rather than the form's DbContext.
                    using (var fluteDefinitionsModel = new FluteDefinitionModel())
                    {
                        // Each label joins the code and the flute with " - ". For example, code
                        // "B" and flute "3" give "B - 3".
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
                    // GetValueOrDefault turns a null CustomerId into 0, so a transport cost with
                    // no customer seeds the search list with 0.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId.GetValueOrDefault(), this.Window);
                }
                return _customersSearchListViewModel;
            }
            // The setter lets the cached search list be replaced.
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
                    // Given the entity's FluteTransportCostDistances collection and the same
                    // DbContext that SaveAsync passes to Model.Save.
                    _fluteTransportCostDistancesInnerEditableListViewModel = new FluteTransportCostDistancesInnerEditableListViewModel(this.Model.Entity.FluteTransportCostDistances, this.DbContext);
                }
                return _fluteTransportCostDistancesInnerEditableListViewModel;
            }
        }
        #endregion

        #region Constructor

        public FluteTransportCostAddViewModel(IEditableListViewModel<FluteTransportCostModel, FluteTransportCost> editableListViewModel, FluteTransportCostModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Command methods
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            FluteTransportCost savedEntity = Model.Save(DbContext);
            if (savedEntity != null)// savedEntity is usefull to link the new records in case of AddForm
            {
                // Re-runs the source list's filter so the new transport cost can appear in it.
                this.SourceEditableListViewModel.Filter();
                // Dispatcher.Invoke runs Enqueue synchronously on the window's UI thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            // Reached only when Model.Save returned null. The source list is not refreshed in this
            // case.
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
            });
            return false;
        }
        #endregion

    }
}
