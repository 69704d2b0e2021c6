/*
 * Backs the dialog that edits or deletes a deposit location that is already in the parent list.
 * Like the add dialog, it loads its combo lookups on first read and caches them. The entity is
 * edited in place, so SaveAsync only raises ModelsList on the parent list. Delete removes the
 * entity from the parent's FatherCollection and also from the shared DbContext, but only when the
 * context tracks that entity.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Linq;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class DynaDepositLocationsEditViewModel : BaseEditViewModel<DepositLocationModel, DepositLocation>
    {
        private Dictionary<int, string> _transactionTypesComboItems;

        /// <summary>
        /// Loaded once, on first read, from the combo box items described as
        /// "DepositLocationTypes", with text taken from resources.
        /// </summary>
        private Dictionary<int, string> _depositTypesComboItems;
        private Dictionary<int, string> _machinesComboItems;

        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (this._transactionTypesComboItems == null)
                {
                    using (var transactionTypeModel = new TransactionTypeModel())
                    {
                        // Same filter and "Code - Description" text as in the add dialog, sorted
                        // by Id before the dictionary is built.
                        this._transactionTypesComboItems = transactionTypeModel.GetEntities(x => !x.IsDeleted && x.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .OrderBy(x => x.Key)
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._transactionTypesComboItems;
            }
        }

        public Dictionary<int, string> DepositTypesComboItems
        {
            get
            {
                if (this._depositTypesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        var entities = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositLocationTypes", new List<string> { "ComboBox" });
                        this._depositTypesComboItems = entities.Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return this._depositTypesComboItems;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (this._machinesComboItems == null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        // Here the machines are sorted by Id, while the add dialog's machine list
                        // is not.
                        this._machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._machinesComboItems;
            }
        }

        /// <summary>
        /// The base gets null as its third argument, and Model is then set again from the same
        /// parameter.
        /// </summary>
        public DynaDepositLocationsEditViewModel(BaseInnerEditableListViewModel<DepositLocationModel, DepositLocation> editableList, DepositLocationModel model) : base(editableList, model, null)
        {
            this.Model = model;
        }

        #region Class Methods

        /// <summary>
        /// The bound entity already holds the edits, so saving only makes the parent list rebuild
        /// its rows, and it always returns true.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        /// <summary>
        /// The same steps as the list view model's Delete, so removing a row from the dialog
        /// matches removing it from the list.
        /// </summary>
        public override void Delete()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);

            // An entity the context does not track, one with the state Detached, is only dropped
            // from the collection. Under Entity Framework 6, DbSet.Remove throws
            // InvalidOperationException for an entity it is not tracking.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != EntityState.Detached)
            {
                this.SourceInnerEditableListViewModel.DbContext.DepositLocations.Remove(this.Model.Entity);
            }

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion
    }
}
