/*
 * Prepares the in-memory addition of a transport cost adjustment. Four read-only properties lazily
 * load the lookup data for its comboboxes and cache each dictionary in a private field on first
 * read, so each query runs once per view model. SaveAsync attaches the entity either to the parent
 * list's FatherCollection or, when it has a father adjustment, to that father's children. In both
 * cases it registers the entity in the list's DbContext without writing to the database.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for adding transport cost adjustment.
    /// Extends the BaseAddViewModel class.
    /// </summary>
    public class TransportCostAdjustmentAddViewModel : BaseAddViewModel<TransportCostAdjustmentModel, TransportCostAdjustment>
    {
        /// <summary>
        /// These lazy caches back the combo properties below. Null means not loaded yet; once set
        /// they are never cleared, so combo items added later are not seen by this view model.
        /// </summary>
        private Dictionary<int, string> _adjustmentConditionsComboItems;
        private Dictionary<int, string> _adjustmentRelationsComboItems;
        private Dictionary<int, string> _adjustmentValueTypesComboItems;
        private Dictionary<int, VehicleType> _vehicleTypesComboItems;

        /// <summary>
        /// Gets the adjustment conditions combobox items.
        /// </summary>
        public Dictionary<int, string> AdjustmentConditionsComboItems
        {
            get
            {
                // Loads the conditions once: items not marked deleted whose parent ComboBox has
                // the description TransportCostAdjustmentsConditions, keyed by item Id with Name
                // as the text. ToDictionary throws ArgumentException if two items share an Id.
                if (this._adjustmentConditionsComboItems == null)
                {
                    // The ComboBoxItemModel is disposed as soon as the dictionary is built.
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        this._adjustmentConditionsComboItems = comboBoxItemModel
                            .GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "TransportCostAdjustmentsConditions", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, x.Name })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return this._adjustmentConditionsComboItems;
            }
        }

        /// <summary>
        /// Gets the adjustment relations combobox items.
        /// </summary>
        public Dictionary<int, string> AdjustmentRelationsComboItems
        {
            get
            {
                if (this._adjustmentRelationsComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Follows the same pattern as the conditions list, selected by the
                        // MachineAdjustmentsRelations combobox description.
                        this._adjustmentRelationsComboItems = comboBoxItemModel
                            .GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "MachineAdjustmentsRelations", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, x.Name })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return this._adjustmentRelationsComboItems;
            }
        }

        /// <summary>
        /// Gets the adjustment value types combobox items.
        /// </summary>
        public Dictionary<int, string> AdjustmentValueTypesComboItems
        {
            get
            {
                if (this._adjustmentValueTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Selected by the MachineAdjustmentsValueTypes combobox description.
                        this._adjustmentValueTypesComboItems = comboBoxItemModel
                            .GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "MachineAdjustmentsValueTypes", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, x.Name })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return this._adjustmentValueTypesComboItems;
            }
        }

        /// <summary>
        /// Gets the vehicle types combobox items.
        /// </summary>
        public Dictionary<int, VehicleType> VehicleTypesComboItems
        {
            get
            {
                if (this._vehicleTypesComboItems == null)
                {
                    using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
                    {
                        // Unlike the other three, the values are the VehicleType entities
                        // themselves, keyed by Id, for every vehicle type not marked deleted.
                        this._vehicleTypesComboItems = vehicleTypeModel
                            .GetEntities(x => x.IsDeleted == false)
                            .Select(x => new { x.Id, Entity = x })
                            .ToDictionary(x => x.Id, x => x.Entity);
                    }
                }

                return this._vehicleTypesComboItems;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="editableListViewModel">The source inner editable list view model.</param>
        /// <param name="entityModel">The model to be added.</param>
        public TransportCostAdjustmentAddViewModel(BaseInnerEditableListViewModel<TransportCostAdjustmentModel, TransportCostAdjustment> editableListViewModel, TransportCostAdjustmentModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        /// <summary>
        /// Returns a completed task without calling the base CancelAsync.
        /// </summary>
        public override async Task CancelAsync()
        {
            return;
        }

        /// <summary>
        /// Saves the model's entity.
        /// </summary>
        /// <returns>true if it's saved, false otherwise.</returns>
        public override async Task<bool> SaveAsync()
        {
            // A null father means a top-level adjustment, which lives in the parent list's
            // FatherCollection; otherwise the entity is a child stored in its father's
            // ChildrenTransportCostAdjustments.
            if (this.Model.Entity.FatherTransportCostAdjustment == null)
            {
                // The Contains check stops a second save of the same entity from adding it to the
                // collection twice.
                if (!SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
                {
                    SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
                }

                // Raised so the parent list refreshes its ModelsList binding.
                SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
                // This only marks the entity for insertion in the shared context. No database
                // write happens here, and the method returns true without awaiting anything.
                SourceInnerEditableListViewModel.DbContext.TransportCostAdjustments.Add(this.Model.Entity);

                return true;
            }
            else
            {
                // The child is attached through its father rather than through FatherCollection;
                // the same notification and context registration follow.
                this.Model.Entity.FatherTransportCostAdjustment.ChildrenTransportCostAdjustments.Add(this.Model.Entity);
                SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
                SourceInnerEditableListViewModel.DbContext.TransportCostAdjustments.Add(this.Model.Entity);

                return true;
            }
        }
    }
}
