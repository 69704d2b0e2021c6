/*
 * Backs the add dialog for a TransactionTypeChildrenRule entity. It exposes eight lookup
 * dictionaries for its combo boxes. Each dictionary is built on first read and then kept for the
 * life of the view model. One holds the non-deleted transaction types; each of the other seven
 * holds the non-deleted combo box items of one named group. Saving makes no database call: it puts
 * the entity into FatherCollection of the inner editable list and raises a change notification for
 * ModelsList. Cancel closes the dialog on the UI dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class TransactionTypeChildrenRuleAddViewModel : BaseAddViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule>
    {
        /// <summary>
        /// Null until TransactionTypesComboItems is first read; after that it holds the cached map
        /// and is never cleared, so transaction types added or deleted later do not show in this
        /// dialog.
        /// </summary>
        private Dictionary<int, string> _transactionTypesComboItems = null;
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    // The using declaration disposes the model when this if block ends;
                    // ToDictionary below has already run the query and copied every row by then.
                    using var transactionModel = new TransactionTypeModel();
                    // Keys are entity Ids and values the Description text, with soft-deleted types
                    // filtered out; ToDictionary throws if two rows share an Id.
                    _transactionTypesComboItems = transactionModel.GetEntities(x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => x.Description);
                }
                return _transactionTypesComboItems;
            }
        }

        /// <summary>
        /// Cache for the ChildDocumentNumberRules items; the seven rule-item properties from here
        /// on all follow this lazy pattern, each with its own field and its own group string.
        /// </summary>
        private Dictionary<int, string> _childDocumentNumberRulesComboItems = null;
        public Dictionary<int, string> ChildDocumentNumberRulesComboItems
        {
            get
            {
                if (_childDocumentNumberRulesComboItems == null)
                {
                    using var model = new ComboBoxItemModel();
                    // Keeps only the items whose parent ComboBox has a Description exactly equal
                    // to 'ChildDocumentNumberRules', skipping soft-deleted items. The list
                    // argument names the ComboBox member through nameof, so a rename of that
                    // member carries over. Display text comes from App.Resources.GetByKey, given
                    // the item's NameResourceKey and Name.
                    _childDocumentNumberRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildDocumentNumberRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
                return _childDocumentNumberRulesComboItems;
            }
        }

        private Dictionary<int, string> _childDocumentDateRulesComboItems = null;
        public Dictionary<int, string> ChildDocumentDateRulesComboItems
        {
            get
            {
                if (_childDocumentDateRulesComboItems == null)
                {
                    using var model = new ComboBoxItemModel();
                    // The group string must match the stored Description character for character;
                    // a value that differs gives an empty dictionary rather than an error.
                    _childDocumentDateRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildDocumentDateRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
                // An empty result is still non-null, so it is cached and never queried again for
                // this view model.
                return _childDocumentDateRulesComboItems;
            }
        }

        private Dictionary<int, string> _childHolderRulesComboItems = null;
        public Dictionary<int, string> ChildHolderRulesComboItems
        {
            get
            {
                if (_childHolderRulesComboItems == null)
                {
                    using var model = new ComboBoxItemModel();
                    _childHolderRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildHolderRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
                return _childHolderRulesComboItems;
            }
        }

        private Dictionary<int, string> _childDestinationRulesComboItems = null;
        public Dictionary<int, string> ChildDestinationRulesComboItems
        {
            get
            {
                if (_childDestinationRulesComboItems == null)
                {
                    using var model = new ComboBoxItemModel();
                    _childDestinationRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildDestinationRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
                return _childDestinationRulesComboItems;
            }
        }

        private Dictionary<int, string> _childDepositRulesComboItems = null;
        public Dictionary<int, string> ChildDepositRulesComboItems
        {
            get
            {
                if (_childDepositRulesComboItems == null)
                {
                    using var model = new ComboBoxItemModel();
                    _childDepositRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildDepositRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
                return _childDepositRulesComboItems;
            }
        }

        private Dictionary<int, string> _childSalesOrderRulesComboItems = null;
        public Dictionary<int, string> ChildSalesOrderRulesComboItems
        {
            get
            {
                if (_childSalesOrderRulesComboItems == null)
                {
                    using var model = new ComboBoxItemModel();
                    _childSalesOrderRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildSalesOrderRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
                return _childSalesOrderRulesComboItems;
            }
        }

        private Dictionary<int, string> _childPurchaseOrderRulesComboItems = null;
        public Dictionary<int, string> ChildPurchaseOrderRulesComboItems
        {
            get
            {
                if (_childPurchaseOrderRulesComboItems == null)
                {
                    using var model = new ComboBoxItemModel();
                    _childPurchaseOrderRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildPurchaseOrderRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
                return _childPurchaseOrderRulesComboItems;
            }
        }

        private Dictionary<int, string> _childProductionOrderRulesComboItems = null;
        public Dictionary<int, string> ChildProductionOrderRulesComboItems
        {
            get
            {
                if (_childProductionOrderRulesComboItems == null)
                {
                    using var model = new ComboBoxItemModel();
                    // Last of the lookups. Because each property caches on its own, binding all
                    // eight means eight GetEntities calls, each on its own short-lived
                    // ComboBoxItemModel, made the first time that property is read.
                    _childProductionOrderRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildProductionOrderRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
                return _childProductionOrderRulesComboItems;
            }
        }

        /// <summary>
        /// Two constructors let the dialog open from either a plain editable list or an inner
        /// editable list; both only hand their arguments to BaseAddViewModel.
        /// </summary>
        public TransactionTypeChildrenRuleAddViewModel(IEditableListViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule> editableListViewModel, TransactionTypeChildrenRuleModel entityModel) : base(editableListViewModel, entityModel) { }

        public TransactionTypeChildrenRuleAddViewModel(BaseInnerEditableListViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule> innerEditableListViewModel, TransactionTypeChildrenRuleModel entityModel) : base(innerEditableListViewModel, entityModel) { }

        /// <summary>
        /// Nothing is awaited, so this completes synchronously and always returns true. The
        /// Contains check skips the add when the entity is already in FatherCollection, so pressing
        /// save again does not insert it twice.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // Raised even when the entity was already present, so changes to an existing entry are
            // redrawn too.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        /// <summary>
        /// Dispatcher.Invoke runs CloseDialog on the application's UI thread and blocks until it
        /// returns, so the dialog closes on the thread that owns the window whichever thread calls
        /// CancelAsync.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }
    }
}
