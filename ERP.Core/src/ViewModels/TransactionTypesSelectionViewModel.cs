/*
 * Loads non-deleted transaction types from the database as checkable selection items, optionally
 * narrowed by a caller-supplied predicate. The first constructor pre-checks items whose ids appear
 * in a given list and accepts every type. The second constructor filters by the given expression
 * and does not pre-check anything. Every item receives the view model's UpdateAction, and each
 * change to its IsSelected calls that action before raising its own property notification.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class TransactionTypesSelectionViewModel : BaseSelectionViewModel<TransactionTypeSelectionItem>
    {
        /// <summary>
        /// Ids to pre-check; this field stays null when the expression constructor is used.
        /// </summary>
        private List<int> _selectedItems;

        /// <summary>
        /// Because this is an Expression and not a delegate, Where passes it into the database
        /// query instead of filtering in memory.
        /// </summary>
        public Expression<Func<TransactionType, bool>> Expressions;
        
        public TransactionTypesSelectionViewModel(string title, List<int> selecteItems = null) : base(title)
        {
            _selectedItems = selecteItems ?? new List<int>();
            // The default predicate keeps every non-deleted type.
            Expressions = (x) => true;

            // BuildItems reads both fields, so they are assigned before the build starts.
            BuildItemsWrapper();
        }

        public TransactionTypesSelectionViewModel(string title, Expression<Func<TransactionType, bool>> expressions) : base(title)
        {
            Expressions = expressions ?? ((x) => true);

            BuildItemsWrapper();
        }

        /// <summary>
        /// Build Items
        /// </summary>
        /// <returns></returns>
        public override async Task BuildItems()
        {
            // Soft-deleted types are dropped first and then the custom predicate is applied. Only
            // id, code and description are projected and fetched, and results come back in
            // database order.
            List<IdCodeDescriptionItem<int, string, string>> items = await DbContext.TransactionTypes.Where(x => x.IsDeleted == false).Where(Expressions).Select(x => new IdCodeDescriptionItem<int, string, string> { Id = x.Id, Code = x.Code, Description = x.Description }).ToListAsync();

            foreach (IdCodeDescriptionItem<int,string,string> item in items)
            {
                // Null only in the expression constructor; an empty list from the first
                // constructor still takes this branch and leaves every item unchecked.
                if (_selectedItems != null)
                {
                    bool isSelected = _selectedItems.Contains(item.Id);
                    // The initializer goes through the IsSelected setter, so UpdateAction runs
                    // once for each item built here, whether the item is checked or not.
                    Items.Add(new TransactionTypeSelectionItem(item.Id,
                                                               item.Code,
                                                               item.Description,
                                                               UpdateAction) { IsSelected = isSelected });
                }
                else
                {
                    Items.Add(new TransactionTypeSelectionItem(item.Id,
                                                               item.Code,
                                                               item.Description,
                                                               UpdateAction));
                }



            }

        }
    }

    public class TransactionTypeSelectionItem : BaseSelectionItem
    {
        private bool _isSelected;
        private string _fullName;

        /// <summary>
        /// Default Builder
        /// </summary>
        /// <param name="transactionTypeId"></param>
        /// <param name="code"></param>
        /// <param name="description"></param>
        /// <param name="updateAction"></param>
        public TransactionTypeSelectionItem(int transactionTypeId, string code, string description, Action updateAction)
        {
            Id = transactionTypeId;
            // Example: code "A1" and description "Sale" display as "A1 - Sale"; a null part is
            // concatenated as empty text.
            _fullName = code + " - " + description;
            UpdateAction = updateAction;
        }

        /// <summary>
        /// Is Selected
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // The parent is updated before the notification, so any handler of this item's
                // change sees the parent's already recomputed state.
                UpdateAction();
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Update Fathr VM
        /// </summary>
        public Action UpdateAction { get; set; }

        /// <summary>
        /// Display memberpath
        /// </summary>
        public override string DisplayMemberPath => _fullName;
    }
}
