/*
 * Edits a pallet rule in place within its parent's in-memory collection and offers three combo-box
 * lookups, each loaded from the database on first read and then cached. SaveAsync puts the entity
 * back into the parent's FatherCollection if it is missing and tells the inner list to redraw.
 * Delete removes the rule from both the collection and the parent's DbContext, so the database
 * change waits for the parent to save the context. CancelAsync just closes the dialog on the UI
 * thread.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Application = System.Windows.Application;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit dialog for a pallet rule held in the parent's in-memory collection, with the same
    /// lookups as the add dialog.
    /// </summary>
    public class TransactionTypePalletRuleEditViewModel : BaseEditViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule>
    {
        #region PROPERTIES

        /// <summary>
        /// Null until the first read of SubjectTypesComboItems; after that the same dictionary is
        /// returned for the life of this view model, so lookup changes made elsewhere are not seen.
        /// </summary>
        private Dictionary<int, string> _subjectTypesComboItems;

        public Dictionary<int, string> SubjectTypesComboItems
        {
            get
            {
                if (_subjectTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only items not flagged deleted whose combo box Description is exactly
                        // "SubjectTypes" are listed, keyed by item Id.
                        _subjectTypesComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "SubjectTypes", new List<string>() { "ComboBox" })
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _subjectTypesComboItems;
            }
        }

        private Dictionary<int, string> _palletRuleProductTypesComboItems;

        public Dictionary<int, string> PalletRuleProductTypesComboItems
        {
            get
            {
                if (_palletRuleProductTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same query shape as the subject types, filtered on
                        // "PalletRuleProductTypes" and cached in its own field.
                        _palletRuleProductTypesComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "PalletRuleProductTypes", new List<string>() { "ComboBox" })
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _palletRuleProductTypesComboItems;
            }
        }

        private Dictionary<int, string> _palletRuleQuantityTypesComboItems;

        public Dictionary<int, string> PalletRuleQuantityTypesComboItems
        {
            get
            {
                if (_palletRuleQuantityTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same query shape, filtered on "PalletRuleQuantityTypes".
                        _palletRuleQuantityTypesComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "PalletRuleQuantityTypes", new List<string>() { "ComboBox" })
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _palletRuleQuantityTypesComboItems;
            }
        }

        #endregion

        #region CONSTRUCTOR

        public TransactionTypePalletRuleEditViewModel(IEditableListViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule> editableListViewModel, TransactionTypePalletRuleModel model) : base(editableListViewModel, model)
        {

        }

        public TransactionTypePalletRuleEditViewModel(BaseInnerEditableListViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule> innerEditableListViewModel, TransactionTypePalletRuleModel model) : base(innerEditableListViewModel, model)
        {

        }

        #endregion

        #region METHODS

        public async override Task<bool> SaveAsync()
        {
            // The rule being edited is normally already in the collection; the Contains check
            // keeps a save from adding it a second time.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // The property name is passed as a string, so it must match the inner list's property
            // name exactly; a rename there would stop the redraw without any error.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            // Success is reported without checking any field; nothing is written to the database
            // here.
            return true;
        }

        public async override Task CancelAsync()
        {
            // Invoke blocks the caller until CloseDialog has run on the dispatcher thread.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        public override void Delete() {
            // The rule leaves the in-memory list first, then the context.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                // For a stored row this only marks it Deleted in the context; the row is removed
                // from the database when the parent saves that context.
                SourceInnerEditableListViewModel.DbContext.TransactionTypePalletRules.Remove(Model.Entity);
            }
            // Raised after both removals so the redrawn list no longer shows the rule.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion
    }
}
