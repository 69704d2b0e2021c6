/*
 * Backs the form that creates a new area transport cost. It exposes lookups that are built on
 * first read and bound to the model's entity: vehicle type combo items, supplier and transport
 * area search lists, and an inline editable list of quantities. Saving goes through the model with
 * this view model's DbContext. On success it refreshes the source list and queues a confirmation
 * on the window; on failure it queues an error and returns false. Cancel does no work.
 */
using System.Threading.Tasks;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Collections.Generic;
using ERP.Core.ViewModels.AreaTransportCostQuantities;
using System.Linq;
using ERP.Core.ViewModels.TransportAreas;

namespace ERP.Core.ViewModels.AreaTransportCosts
{
    public class AreaTransportCostAddViewModel : BaseAddViewModel<AreaTransportCostModel, AreaTransportCost>
    {
        /// <summary>
        /// Cache of non-deleted vehicle types keyed by Id, built on the first read of
        /// VehicleTypesComboItems and never refreshed, so types added after that are not shown.
        /// </summary>
        private Dictionary<int, string> _vehicleTypesComboItems;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private TransportAreasSearchListViewModel _transportAreasSearchListViewModel;
        private AreaTransportCostQuantitiesInnerEditableListViewModel _areaTransportCostQuantitiesInnerEditableListViewModel;

        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (this._vehicleTypesComboItems == null)
                {
                    using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
                    {
                        // A separate VehicleTypeModel is created and disposed just for this read.
                        // Each text is "Code - Description", for example Code "V1" and Description
                        // "Van" give "V1 - Van". ToDictionary throws if two rows share an Id.
                        this._vehicleTypesComboItems = vehicleTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Text = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }
                return this._vehicleTypesComboItems;
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // The search list is created with the entity's SupplierId at first access; later
                // changes to SupplierId do not recreate it unless the setter replaces it.
                if (this._suppliersSearchListViewModel == null)
                {
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Model.Entity.SupplierId, this.Window);
                }

                return this._suppliersSearchListViewModel;
            }
            set
            {
                this._suppliersSearchListViewModel = value;
            }
        }

        public TransportAreasSearchListViewModel TransportAreasSearchListViewModel
        {
            get
            {
                if (this._transportAreasSearchListViewModel == null)
                {
                    // Like the supplier list, this is seeded once from the entity's
                    // TransportAreaId and this window.
                    this._transportAreasSearchListViewModel = new TransportAreasSearchListViewModel(this.Model.Entity.TransportAreaId, this.Window);
                }

                return this._transportAreasSearchListViewModel;
            }
            set
            {
                this._transportAreasSearchListViewModel = value;
            }
        }

        public AreaTransportCostQuantitiesInnerEditableListViewModel AreaTransportCostQuantitiesInnerEditableListViewModel
        {
            get
            {
                if (this._areaTransportCostQuantitiesInnerEditableListViewModel == null)
                {
                    // Wraps the entity's own AreaTransportCostQuantities collection and this view
                    // model's DbContext, the same context SaveAsync passes to Model.Save.
                    this._areaTransportCostQuantitiesInnerEditableListViewModel = new AreaTransportCostQuantitiesInnerEditableListViewModel(
                       this.Model.Entity.AreaTransportCostQuantities,
                       this.DbContext);
                }

                return this._areaTransportCostQuantitiesInnerEditableListViewModel;
            }
        }

        public AreaTransportCostAddViewModel(IEditableListViewModel<AreaTransportCostModel, AreaTransportCost> editableListViewModel, AreaTransportCostModel entityModel) : base(editableListViewModel, entityModel) { }


        /// <summary>
        /// Performs no work; the unsaved entity is simply left behind.
        /// </summary>
        public override async Task CancelAsync()
        {

        }


        public override async Task<bool> SaveAsync()
        {

            // A null result is the only failure signal checked here.
            AreaTransportCost result = this.Model.Save(this.DbContext);

            if (result != null)
            {
                // The source list is refiltered before the message is queued, so the new record
                // can appear in it.
                this.SourceEditableListViewModel.Filter();

                // Dispatcher.Invoke runs the enqueue on the window's dispatcher thread and blocks
                // until it finishes.
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }

        }
    }
}
