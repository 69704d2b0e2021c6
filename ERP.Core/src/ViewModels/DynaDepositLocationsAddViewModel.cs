/*
 * Backs the dialog that adds one deposit location, by giving the combo boxes four id-to-text
 * lookups and by putting the new entity into the parent list on save. Each lookup is queried on
 * its first read, through a model object that is disposed as soon as the query ends. The result is
 * then kept in its field, so later reads show the data as it was at that first read. SaveAsync
 * does not touch the database context: it adds Model.Entity to the parent list's FatherCollection
 * and raises ModelsList.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class DynaDepositLocationsAddViewModel : BaseAddViewModel<DepositLocationModel, DepositLocation>
    {
        /// <summary>
        /// Each cache stays null until its property is first read and is never reset, so a dialog
        /// open for a long time keeps the lists it loaded first.
        /// </summary>
        private Dictionary<int, string> _transactionTypesComboItems;

        private Dictionary<int, string> _depositTypesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _machinesComboItems;

        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (this._transactionTypesComboItems == null)
                {
                    using (var transactionTypeModel = new TransactionTypeModel())
                    {
                        // Keeps only types whose TreatmentId equals the transformation treatment
                        // and shows them as "Code - Description". For example, Id 3, Code "T1",
                        // Description "Cut" gives the entry 3 → "T1 - Cut". Ids become dictionary
                        // keys, so a repeated Id would make ToDictionary throw.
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
                        // Picks the items whose parent combo box has the description
                        // "DepositLocationTypes".
                        var entities = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositLocationTypes", new List<string> { "ComboBox" });
                        // The shown text comes from a resource lookup on NameResourceKey rather
                        // than from a stored column, and these entries are not sorted.
                        this._depositTypesComboItems = entities.Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return this._depositTypesComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (this._depositsComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        // All deposits that are not deleted, keyed by Id, with the same "Code -
                        // Description" text and no sorting.
                        this._depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return this._depositsComboItems;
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
                        // Unlike the edit dialog's machine list, these machines are not sorted by
                        // Id before the dictionary is built.
                        this._machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return this._machinesComboItems;
            }
        }
        public DynaDepositLocationsAddViewModel(BaseInnerEditableListViewModel<DepositLocationModel, DepositLocation> editableList, DepositLocationModel model) : base(editableList, model)
        {

        }

        #region Class Methods

        /// <summary>
        /// Adds the entity only to the in-memory parent collection and always reports success.
        /// Raising ModelsList afterwards makes the list view rebuild its rows, so the new location
        /// appears.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        #endregion
    }
}
