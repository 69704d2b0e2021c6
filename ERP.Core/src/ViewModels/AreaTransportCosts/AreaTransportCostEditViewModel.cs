/*
 * Backs the form that edits an existing area transport cost loaded by id. It exposes the same
 * lazily built vehicle type, supplier, transport area and quantity lookups as the add form. It
 * also exposes a list of transport cost adjustments, which is queried from the DbContext by table
 * id and record id. Save works as in the add form. Cancel reloads the entity from the database
 * through the shared DbContext.
 */
using System.Threading.Tasks; using ERP.Database;
using ERP.Core.ViewModels.Base;
using System;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Collections.Generic;
using ERP.Core.ViewModels.AreaTransportCostQuantities;
using System.Linq;
using ERP.Core.ViewModels.TransportAreas;

namespace ERP.Core.ViewModels.AreaTransportCosts
{
    public class AreaTransportCostEditViewModel : BaseEditViewModel<AreaTransportCostModel, AreaTransportCost>
    {
        private Dictionary<int, string> _vehicleTypesComboItems;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private TransportAreasSearchListViewModel _transportAreasSearchListViewModel;
        /// <summary>
        /// Backing field for the adjustments list; filled from the database the first time
        /// TransportCostAdjustmentsEditableListViewModel is read.
        /// </summary>
        private TransportCostAdjustmentsInnerEditableListViewModel _transportCostAdjustmentsEditableListViewModel;
        private AreaTransportCostQuantitiesInnerEditableListViewModel _areaTransportCostQuantitiesInnerEditableListViewModel;

        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (this._vehicleTypesComboItems == null)
                {
                    using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
                    {
                        // Built once per view model with its own disposed VehicleTypeModel; only
                        // non-deleted types are included, as "Code - Description", and a duplicate
                        // Id would make ToDictionary throw.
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
                if (this._suppliersSearchListViewModel == null)
                {
                    // Seeded once from the loaded entity's SupplierId; it is not rebuilt when the
                    // id changes unless the setter replaces it.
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
                    // Seeded once from the loaded entity's TransportAreaId and this window.
                    this._transportAreasSearchListViewModel = new TransportAreasSearchListViewModel(this.Model.Entity.TransportAreaId, this.Window);
                }

                return this._transportAreasSearchListViewModel;
            }
            set
            {
                this._transportAreasSearchListViewModel = value;
            }
        }

        public TransportCostAdjustmentsInnerEditableListViewModel TransportCostAdjustmentsEditableListViewModel
        {
            get
            {
                if (this._transportCostAdjustmentsEditableListViewModel == null)
                {
                    // The query selects non-deleted adjustments whose TableId matches the model's
                    // table and whose TableRecordId matches this entity's Id. It runs when the
                    // ObservableCollection copies it, at first access, so later database changes
                    // are not seen. The same table id and record id are passed on to the list.
                    this._transportCostAdjustmentsEditableListViewModel = new TransportCostAdjustmentsInnerEditableListViewModel(
                        new System.Collections.ObjectModel.ObservableCollection<TransportCostAdjustment>(
                            this.DbContext.TransportCostAdjustments.Where(x => x.TableId == this.Model.Table.Id && x.TableRecordId == this.Model.Entity.Id && !x.IsDeleted)
                        ),
                        this.DbContext,
                        true,
                        this.Model.Table.Id,
                        this.Model.Entity.Id
                    );
                }

                return this._transportCostAdjustmentsEditableListViewModel;
            }
        }

        public AreaTransportCostQuantitiesInnerEditableListViewModel AreaTransportCostQuantitiesInnerEditableListViewModel
        {
            get
            {
                if (this._areaTransportCostQuantitiesInnerEditableListViewModel == null)
                {
                    // Wraps the entity's AreaTransportCostQuantities, which the constructor loads
                    // as an include, together with the shared DbContext.
                    this._areaTransportCostQuantitiesInnerEditableListViewModel = new AreaTransportCostQuantitiesInnerEditableListViewModel(
                       this.Model.Entity.AreaTransportCostQuantities,
                       this.DbContext);
                }

                return this._areaTransportCostQuantitiesInnerEditableListViewModel;
            }
        }

        public AreaTransportCostEditViewModel(IEditableListViewModel<AreaTransportCostModel, AreaTransportCost> editableListViewModel, int areaTransportCostId) : base(editableListViewModel, areaTransportCostId)
        {
            // The Model is built after the base constructor using the base's DbContext. It loads
            // quantities, supplier and transport area with the entity, so the lazy getters can
            // read them. InitializeViewModel is called only after the Model is set.
            this.Model = new AreaTransportCostModel(areaTransportCostId, this.DbContext, new List<string>() { nameof(AreaTransportCost.AreaTransportCostQuantities), nameof(AreaTransportCost.Supplier), nameof(AreaTransportCost.TransportArea) });
            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // Save uses the same DbContext that loaded the entity; a null result means failure.
            AreaTransportCost result = this.Model.Save(this.DbContext);

            if (result != null)
            {
                // Refiltering the source list makes the saved changes show there before the
                // message is queued.
                this.SourceEditableListViewModel.Filter();

                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                // The error message is also queued through the dispatcher, and false is returned
                // so the caller knows the save did not succeed.
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }
        public override async Task CancelAsync()
        {
            // ReloadAsync overwrites the entity's property values with the database values,
            // discarding unsaved edits tracked by this DbContext. The lookups already cached by
            // this view model are not rebuilt.
            await DbContext.Entry(this.Model.Entity).ReloadAsync();
        }

    }
}
