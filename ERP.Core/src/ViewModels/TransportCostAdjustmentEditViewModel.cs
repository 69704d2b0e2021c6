/*
 * Backs the edit form for one transport cost adjustment that belongs to an inner editable list.
 * Four lookup properties load combo box contents from the database the first time they are read,
 * then keep them for the life of the view model. Saving and cancelling write nothing: save only
 * asks the owning list to refresh ModelsList. Delete detaches the entity from the owning list's
 * collection, from its parent or children, and from the list's DbContext, then raises change
 * notifications so the views redraw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    public class TransportCostAdjustmentEditViewModel : BaseEditViewModel<TransportCostAdjustmentModel, TransportCostAdjustment>
    {
        /// <summary>
        /// Cached on first read; null means not yet loaded, so the query runs once per instance.
        /// </summary>
        private Dictionary<int, string> _adjustmentConditionsComboItems;
        public Dictionary<int, string> AdjustmentConditionsComboItems
        {
            get
            {
                if (_adjustmentConditionsComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps only non-deleted items whose combo box Description matches the
                        // given key, with ComboBox eager-loaded for that filter, and maps each
                        // item's Id to its Name so a bound control stores the Id and shows the
                        // Name.
                        _adjustmentConditionsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransportCostAdjustmentsConditions", new List<string> { "ComboBox" }).Select(x => new { Key = x.Id, x.Name }).ToDictionary(x => x.Key, x => x.Name);
                    }
                }
                return _adjustmentConditionsComboItems;
            }
        }

        private Dictionary<int, string> _adjustmentRelationsComboItems;
        public Dictionary<int, string> AdjustmentRelationsComboItems
        {
            get
            {
                if (_adjustmentRelationsComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _adjustmentRelationsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineAdjustmentsRelations", new List<string> { "ComboBox" }).Select(x => new { Key = x.Id, x.Name }).ToDictionary(x => x.Key, x => x.Name);
                    }
                }
                return _adjustmentRelationsComboItems;
            }
        }

        private Dictionary<int, string> _adjustmentValueTypesComboItems;
        public Dictionary<int, string> AdjustmentValueTypesComboItems
        {
            get
            {
                if (_adjustmentValueTypesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _adjustmentValueTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineAdjustmentsValueTypes", new List<string> { "ComboBox" }).Select(x => new { Key = x.Id, x.Name }).ToDictionary(x => x.Key, x => x.Name);
                    }
                }
                return _adjustmentValueTypesComboItems;
            }
        }

        private Dictionary<int, VehicleType> _vehicleTypesComboItems;
        public Dictionary<int, VehicleType> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems == null)
                {
                    using (var vehicleTypeModel = new VehicleTypeModel())
                    {
                        // Unlike the other lookups, the value is the whole VehicleType entity
                        // rather than a name, and null is passed so no navigation properties are
                        // included.
                        _vehicleTypesComboItems = vehicleTypeModel.GetEntities(x => !x.IsDeleted, null).Select(x => new { Key = x.Id, Value = x }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _vehicleTypesComboItems;
            }
        }

        public TransportCostAdjustmentEditViewModel(BaseInnerEditableListViewModel<TransportCostAdjustmentModel, TransportCostAdjustment> editableListViewModel, TransportCostAdjustmentModel model) : base(editableListViewModel, model, null)
        {
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // Nothing is written to the database here; raising ModelsList on the owning list only
            // makes its bindings re-read the list, and the result is always true.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        /// <summary>
        /// Left empty: nothing is undone or reloaded when the edit is cancelled.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
            // A child is also taken out of its parent's ChildrenTransportCostAdjustments so the
            // parent stops listing it; this expects FatherTransportCostAdjustment to be loaded
            // whenever its Id is set.
            if (Model.Entity.FatherTransportCostAdjustmentId != null)
            {
                Model.Entity.FatherTransportCostAdjustment.ChildrenTransportCostAdjustments.Remove(Model.Entity);
            }
            else
            {
                // For a root, ToList snapshots the children first so removing them from the set
                // cannot change the collection being looped over; only direct children are removed
                // here.
                foreach (var adjustment in Model.Entity.ChildrenTransportCostAdjustments.ToList())
                {
                    SourceInnerEditableListViewModel.DbContext.Set<TransportCostAdjustment>().Remove(adjustment);
                }
            }
            // The entity itself leaves the DbContext in both cases, and the two notifications then
            // refresh the model's child list and the owning list.
            SourceInnerEditableListViewModel.DbContext.Set<TransportCostAdjustment>().Remove(this.Model.Entity);
            Model.NotifyPropertyChanged("ChildrenTransportCostAdjustmentModels");
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
