/*
 * Backs the edit dialog for a TransactionTypeChildrenRule entity and also handles removing it from
 * an inner list. Its eight lookup properties follow the add dialog's pattern: each loads once on
 * first read and keeps the result. SaveAsync makes sure the entity is in FatherCollection. Delete
 * takes the entity out of FatherCollection and, when the DbContext tracks it, removes it from the
 * TransactionTypeChildrenRules set. Both then raise a change for ModelsList. Cancel closes the
 * dialog on the UI dispatcher.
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
    public class TransactionTypeChildrenRuleEditViewModel : BaseEditViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule>
    {
        /// <summary>
        /// Stays null until TransactionTypesComboItems is first read; once set it is never cleared,
        /// so the choices reflect the database as it stood at that first read.
        /// </summary>
        private Dictionary<int, string> _transactionTypesComboItems = null;
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    // The model is disposed when the if block ends; ToDictionary has already
                    // materialized the rows by then.
                    using var transactionModel = new TransactionTypeModel();
                    // Maps each non-deleted transaction type's Id to its Description; a duplicate
                    // Id would make ToDictionary throw.
                    _transactionTypesComboItems = transactionModel.GetEntities(x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => x.Description);
                }
                return _transactionTypesComboItems;
            }
        }

        /// <summary>
        /// Backing field for the number-rule lookup; the seven properties from here on differ only
        /// in their field and in the group Description they filter on.
        /// </summary>
        private Dictionary<int, string> _childDocumentNumberRulesComboItems = null;
        public Dictionary<int, string> ChildDocumentNumberRulesComboItems
        {
            get
            {
                if (_childDocumentNumberRulesComboItems == null)
                {
                    using var model = new ComboBoxItemModel();
                    // Keeps only items whose owning ComboBox has Description equal to
                    // 'ChildDocumentNumberRules' and drops deleted ones. Labels come from
                    // App.Resources.GetByKey given NameResourceKey and Name, so each key is an
                    // item Id and each value its display text.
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
                    // An empty result is still a non-null dictionary, so it is cached and this
                    // group is not queried again for the life of this view model.
                    _childDocumentDateRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildDocumentDateRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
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
                    // The group string is compared for exact equality; if no ComboBox Description
                    // matches it, the dropdown is simply empty.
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
                    // Each lookup runs its own GetEntities call on its own ComboBoxItemModel the
                    // first time it is read, so a view binding all eight triggers eight separate
                    // queries.
                    _childProductionOrderRulesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChildProductionOrderRules", new List<string>() { nameof(ComboBoxItem.ComboBox) })
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }
                return _childProductionOrderRulesComboItems;
            }
        }

        /// <summary>
        /// Overloads for opening from a plain editable list or from an inner editable list; each
        /// only forwards its arguments to BaseEditViewModel.
        /// </summary>
        public TransactionTypeChildrenRuleEditViewModel(IEditableListViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule> editableListViewModel, TransactionTypeChildrenRuleModel model) : base(editableListViewModel, model) { }

        public TransactionTypeChildrenRuleEditViewModel(BaseInnerEditableListViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule> innerEditableListViewModel, TransactionTypeChildrenRuleModel model) : base(innerEditableListViewModel, model) { }

        /// <summary>
        /// Nothing is awaited, so this completes synchronously and returns true in every case. When
        /// the entity is already in FatherCollection the add is skipped, so repeated saves do not
        /// insert a duplicate.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // Raised unconditionally, so field changes to an entity already in the list are
            // redrawn as well as newly added ones.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous: CloseDialog runs on the UI thread, and this method
        /// returns only after it completes.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        /// <summary>
        /// Replaces the base delete without calling it, working on the inner list's collection and
        /// context.
        /// </summary>
        public override void Delete()
        {
            // Taking the entity out of FatherCollection first removes it from the list even if it
            // was never attached to the context.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // A rule created in this dialog and never attached reports Detached, and calling
            // Remove on a DbSet with such an entity makes Entity Framework 6 throw. Only tracked
            // entities are removed from the set: a persisted one is marked Deleted for the next
            // SaveChanges, while one still in the Added state is detached instead.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.TransactionTypeChildrenRules.Remove(Model.Entity);
            }
            // Raised after both removals so the redrawn list no longer shows the entity.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }
    }
}
