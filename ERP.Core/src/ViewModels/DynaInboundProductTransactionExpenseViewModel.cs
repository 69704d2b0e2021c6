/*
 * Spreads one expense amount across the non-deleted rows of an inbound product transaction and
 * stores each row's share as its per-unit expense. The dialog binds Expense and CriterionId, and
 * the criterion is picked from localized combo items. The save command stays disabled until both
 * are set, and it is re-checked on each validation tick. When the criterion equals the configured
 * import id, the split follows row value (unit value times quantity); otherwise it follows
 * quantity alone. Each row's figure is then reduced by its two discount percentages before the
 * context is saved and the window closed.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Dyna Inbound Product Transaction Expense View Model
    /// </summary>
    /// <seealso cref="BaseViewModel" />
    internal class DynaInboundProductTransactionExpenseViewModel : BaseViewModel
    {

        #region Commands:
        /// <summary>
        /// Created lazily on first read, so the binding and OnValidationTickElapsed work with one
        /// command instance.
        /// </summary>
        private DelegateCommand _innerDialogsSaveCommand;
        public DelegateCommand InnerDialogsSaveCommand
        {
            get
            {
                if (_innerDialogsSaveCommand == null)
                    _innerDialogsSaveCommand = new DelegateCommand(param => InnerDialogsSave(param), param => CanInnerDialogsSave(param));
                return _innerDialogsSaveCommand;
            }
        }

        #endregion
        /// <summary>
        /// The transaction whose Entity rows the save updates in place.
        /// </summary>
        public DynaInboundProductTransactionModel Model { get; set; }
        /// <summary>
        /// Calling SaveChanges on this context is what writes the new per-unit expenses.
        /// </summary>
        public ErpDatabaseContainer DbContext { get; set; }

        /// <summary>
        /// The total amount to spread. Zero keeps the save command disabled, while a negative
        /// amount is spread the same way as a positive one.
        /// </summary>
        private decimal _expense;
        public decimal Expense
        {
            get => _expense; set
            {
                _expense = value;
                NotifyPropertyChanged(nameof(Expense));
            }
        }

        /// <summary>
        /// The criterion combo items
        /// </summary>
        private Dictionary<int, string> _criterionComboItems;

        /// <summary>
        /// Gets the criterion combo items.
        /// </summary>
        /// <value>The criterion combo items.</value>
        public Dictionary<int, string> CriterionComboItems
        {
            get
            {
                // Loaded once and then cached for this instance. Because the culture handler below
                // is empty, the names keep the culture in effect at first read.
                if (_criterionComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps non-deleted items whose parent combo box is described as
                        // Criterion, eager-loading ComboBox for that check. Each item Id is mapped
                        // to its localized name.
                        _criterionComboItems = comboBoxItemModel
                            .GetEntities(x =>
                                !x.IsDeleted && x.ComboBox.Description == "Criterion",
                                new List<string> { nameof(ComboBoxItem.ComboBox) })
                            .Select(x =>
                                new KeyValuePair<int, string>(
                                    x.Id,
                                    App.Resources.GetByKey(x.NameResourceKey)))
                            .ToDictionary(
                                x => x.Key,
                                x => x.Value);
                    }
                }
                return _criterionComboItems;
            }
        }


        /// <summary>
        /// The criterion identifier
        /// </summary>
        private int? _criterionId;
        /// <summary>
        /// Gets or sets the criterion identifier.
        /// </summary>
        /// <value>The criterion identifier.</value>
        public int? CriterionId
        {
            // Null means no criterion has been chosen. Any non-null id other than the configured
            // import id selects the quantity split.
            get => _criterionId; set
            {
                _criterionId = value;
                NotifyPropertyChanged(nameof(CriterionId));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynaInboundProductTransactionExpenseViewModel" /> class.
        /// </summary>
        /// <param name="productTransactionModel">The product transaction model.</param>
        /// <param name="dbContext">The database context.</param>
        public DynaInboundProductTransactionExpenseViewModel(DynaInboundProductTransactionModel productTransactionModel, ErpDatabaseContainer dbContext) : base(true)
        {
            // The rows are read from Model.Entity at save time, not here, so row edits made before
            // saving are included.
            this.Model = productTransactionModel;
            this.DbContext = dbContext;
        }
        /// <summary>
        /// Events the handler.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="args">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {

        }
        /// <summary>
        /// Determines whether this instance [can inner dialogs save] the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns><c>true</c> if this instance [can inner dialogs save] the specified parameter; otherwise, <c>false</c>.</returns>
        private bool CanInnerDialogsSave(object param)
        {
            // The default for int? is null and for decimal is 0, so saving needs a chosen
            // criterion and a nonzero expense.
            return CriterionId != default && Expense != default;
        }

        /// <summary>
        /// Inners the dialogs save.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private async void InnerDialogsSave(object param)
        {
            // The import criterion id is read from application settings, so which split runs
            // depends on configuration and not on the combo list.
            if (CriterionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.Criterion:Import"))
            {
                // This sum only controls whether the loop runs. It matches the value times quantity
                // total that the weights below use.
                var totalValue = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).Sum(x => x.ValuePerUnit * x.InvoiceQuantity);
                // When the total is zero or null, no row is touched, but the save and close below
                // still run.
                if (!totalValue.IsNullOrZero())
                {
                    foreach (var productTransactionRow in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
                    {
                        var amount = this.Expense;
                        // Recomputed for each row; while the rows are unchanged it equals
                        // totalValue.
                        var totalAmount = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).Sum(x => x.ValuePerUnit * x.InvoiceQuantity);
                        var weight = productTransactionRow.ValuePerUnit * productTransactionRow.InvoiceQuantity / totalAmount;
                        // The proportion is row value / total / quantity, so ExpensePerUnit ends
                        // up as Expense × ValuePerUnit / total. Example: rows 10×2 and 5×6 give a
                        // total of 50, and with Expense 100 the per-unit expenses are 20 and 10.
                        // The row totals are then 40 and 60, which add back to 100 before
                        // discounts. A zero quantity gives 0 instead of a division by zero.
                        var proportion = !productTransactionRow.InvoiceQuantity.IsNullOrZero() ? weight / productTransactionRow.InvoiceQuantity : 0;
                        productTransactionRow.ExpensePerUnit = amount * proportion;
                        // The discounts apply in sequence, each to the already reduced figure. For
                        // example, 20 with Discount1 10 becomes 18, and Discount2 5 then makes it
                        // 17.1.
                        if (!productTransactionRow.Discount1.IsNullOrZero())
                        {
                            productTransactionRow.ExpensePerUnit = productTransactionRow.ExpensePerUnit - productTransactionRow.ExpensePerUnit / 100 * productTransactionRow.Discount1;
                        }
                        if (!productTransactionRow.Discount2.IsNullOrZero())
                        {
                            // Discount2 is cast to decimal before the same percentage reduction.
                            productTransactionRow.ExpensePerUnit = productTransactionRow.ExpensePerUnit - productTransactionRow.ExpensePerUnit / 100 * (decimal)productTransactionRow.Discount2;
                        }
                    }
                }
            }
            else
            {

                // In the quantity split, every unit across the rows gets the same share before
                // discounts.
                var totalQuantity = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).Sum(x => x.InvoiceQuantity);
                if (!totalQuantity.IsNullOrZero())
                {
                    foreach (var productTransactionRow in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
                    {
                        var amount = this.Expense;
                        var totalAmount = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).Sum(x => x.InvoiceQuantity);
                        var weight = productTransactionRow.InvoiceQuantity / totalAmount;
                        // Example: quantities 2 and 6 give a total of 8. With Expense 100 the row
                        // shares are 25 and 75, which is 12.5 per unit on both rows.
                        var rowExpense = amount * weight;
                        // A row with zero or null quantity gets 0 rather than a division by zero.
                        productTransactionRow.ExpensePerUnit = !productTransactionRow.InvoiceQuantity.IsNullOrZero() ? rowExpense / productTransactionRow.InvoiceQuantity : 0;
                        // The same sequential discount reduction as in the import branch.
                        if (!productTransactionRow.Discount1.IsNullOrZero())
                        {
                            productTransactionRow.ExpensePerUnit = productTransactionRow.ExpensePerUnit - productTransactionRow.ExpensePerUnit / 100 * productTransactionRow.Discount1;
                        }
                        if (!productTransactionRow.Discount2.IsNullOrZero())
                        {
                            productTransactionRow.ExpensePerUnit = productTransactionRow.ExpensePerUnit - productTransactionRow.ExpensePerUnit / 100 * (decimal)productTransactionRow.Discount2;
                        }
                    }
                }
            }
            // Runs in both branches, including when no row was updated.
            DbContext.SaveChanges();
            // When Window is null, only the save happens.
            Window?.Close();
        }

        public override Task OnValidationTickElapsed()
        {
            // Re-queries CanInnerDialogsSave so the save button follows Expense and CriterionId as
            // they change.
            this.InnerDialogsSaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
    }
}
