/*
 * Edits one pallet rule of a transaction type inside a dialog, and supplies three dictionaries for
 * its combo boxes. Each dictionary maps a combo box item id to display text for one combo box
 * named by its description, and is loaded once on first access. Saving writes nothing to the
 * database. It puts the rule entity into the parent collection of the owning inner list and tells
 * that list to refresh its models.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;

using System.Collections.Generic;
using System.Threading.Tasks;
using Application = System.Windows.Application;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class TransactionTypePalletRuleAddViewModel : BaseAddViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule>
    {
        #region PROPERTIES

        private Dictionary<int, string> _subjectTypesComboItems;

        /// <summary>
        /// Lists the non-deleted items of the "SubjectTypes" combo box. The ComboBox navigation is
        /// included because the filter reads its Description. Each value is the text
        /// App.Resources.GetByKey returns for the item's NameResourceKey, with Name passed as the
        /// second argument.
        /// </summary>
        public Dictionary<int, string> SubjectTypesComboItems
        {
            get
            {
                if (_subjectTypesComboItems == null)
                {
                    // The model is disposed once the dictionary is built, so the dictionary holds
                    // only ids and strings.
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _subjectTypesComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "SubjectTypes", new List<string>() { "ComboBox" })
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _subjectTypesComboItems;
            }
        }

        private Dictionary<int, string> _palletRuleProductTypesComboItems;

        /// <summary>
        /// Same loading pattern as the subject types, for the "PalletRuleProductTypes" combo box.
        /// </summary>
        public Dictionary<int, string> PalletRuleProductTypesComboItems
        {
            get
            {
                if (_palletRuleProductTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _palletRuleProductTypesComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "PalletRuleProductTypes", new List<string>() { "ComboBox" })
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _palletRuleProductTypesComboItems;
            }
        }

        private Dictionary<int, string> _palletRuleQuantityTypesComboItems;

        /// <summary>
        /// Same loading pattern again, for the "PalletRuleQuantityTypes" combo box.
        /// </summary>
        public Dictionary<int, string> PalletRuleQuantityTypesComboItems
        {
            get
            {
                if (_palletRuleQuantityTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _palletRuleQuantityTypesComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "PalletRuleQuantityTypes", new List<string>() { "ComboBox" })
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _palletRuleQuantityTypesComboItems;
            }
        }

        #endregion

        public TransactionTypePalletRuleAddViewModel(IEditableListViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule> editableListViewModel, TransactionTypePalletRuleModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Used when the rule is edited inside another record's inner list, which SaveAsync relies
        /// on through SourceInnerEditableListViewModel.
        /// </summary>
        public TransactionTypePalletRuleAddViewModel(BaseInnerEditableListViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule> innerEditableListViewModel, TransactionTypePalletRuleModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// The Contains check stops a rule that is saved again after being edited from being added
        /// to the parent collection twice. Raising "ModelsList" makes the inner list rebuild its
        /// rows from the changed collection. The method always reports success.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public async override Task CancelAsync()
        {
            // Dispatcher.Invoke runs CloseDialog on the UI thread and waits for it, so the dialog
            // is closed whichever thread the cancel runs on.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }
    }
}
