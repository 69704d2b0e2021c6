/*
 * Adds the columns that stock movement reports read from a row model. Read-only columns follow
 * null-conditional chains from the row's entity into its product, category, Vat, ConaiCodification
 * and document header, so a missing link gives null instead of an exception. Document columns
 * prefer a value a report stored and fall back to the header. The quantities, balances, per-unit
 * values and flags hold only what a report sets. JoinCodeAndDescription builds the combined
 * code-and-description columns.
 */
using System;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// What the stock movement reports show of a row: the product, holder and document columns, and
    /// the balances and values per unit the reports work out and set on the rows they list.
    /// </summary>
    public partial class ProductTransactionRowModel
    {
        /// <summary>
        /// Every product column null-propagates through Entity.Product, so a row without a product
        /// gives null.
        /// </summary>
        public string ProductCode => Entity.Product?.Code;

        public string ProductExternalCode => Entity.Product?.ExternalCode;

        public string ProductDescription1 => Entity.Product?.Description1;

        public string ProductDescription2 => Entity.Product?.Description2;

        public string ProductDescription3 => Entity.Product?.Description3;

        public string ProductGroupDescription => Entity.Product?.ProductGroup?.Description;

        /// <summary>
        /// The code and the description both come from the product's group; each is null when the
        /// row has no product or the product has no group.
        /// </summary>
        public string ProductGroupFullName => JoinCodeAndDescription(Entity.Product?.ProductGroup?.Code, Entity.Product?.ProductGroup?.Description);

        /// <summary>
        /// The row's own category wins; the product's category is used only when the row has none.
        /// ProductCategoryFullName picks the same way, so the two columns always agree.
        /// </summary>
        public string ProductCategoryDescription => (Entity.ProductCategory ?? Entity.Product?.ProductCategory)?.Description;

        public string ProductCategoryFullName
        {
            get
            {
                ProductCategory productCategory = Entity.ProductCategory ?? Entity.Product?.ProductCategory;
                return JoinCodeAndDescription(productCategory?.Code, productCategory?.Description);
            }
        }

        public string VatFullName => JoinCodeAndDescription(Entity.Vat?.Code, Entity.Vat?.Description);

        public string ConaiFullName => JoinCodeAndDescription(Entity.ConaiCodification?.Code, Entity.ConaiCodification?.Description);

        /// <summary>
        /// A new ProductTransactionModel is built over the header on each read to reuse its holder
        /// columns; without a header both columns are null.
        /// </summary>
        public string HolderCode => Entity.ProductTransaction == null ? null : new ProductTransactionModel(Entity.ProductTransaction).HolderCode;

        public string HolderName => Entity.ProductTransaction == null ? null : new ProductTransactionModel(Entity.ProductTransaction).HolderName;

        public string InvoiceNumber => Entity.ProductTransaction?.InvoiceNumber;

        public DateTime? InvoiceDate => Entity.ProductTransaction?.InvoiceDate;

        public Series Series => Entity.ProductTransaction?.Series;

        public string SeriesCode => Entity.ProductTransaction?.Series?.Code;

        /// <summary>
        /// Null when the row refers to no production order row, or when that row has no order.
        /// </summary>
        public string ProductionOrderNumber => Entity.ProductionOrderRow?.Order?.DocumentNumber;

        public decimal? RowDiscount1 => Entity.Discount1;

        public decimal? RowDiscount2 => Entity.Discount2;

        public decimal? HeaderDiscount1 => Entity.ProductTransaction?.Discount1;

        public decimal? HeaderDiscount2 => Entity.ProductTransaction?.Discount2;

        /// <summary>
        /// The document's two discounts as the row's are shown ("10.00% + 5.00%"); empty when
        /// both are zero or the row has no document.
        /// </summary>
        public string TotalHeaderDiscount
        {
            get
            {
                // && binds tighter than ||, so the empty result comes from a missing header or
                // from both discounts being zero. A null discount counts as zero.
                if (Entity.ProductTransaction == null || Entity.ProductTransaction.Discount1.GetValueOrDefault() == 0 && Entity.ProductTransaction.Discount2.GetValueOrDefault() == 0)
                {
                    return "";
                }

                // N2 follows the current culture, so the decimal separator and grouping change
                // with it.
                return string.Format("{0:N2}% + {1:N2}%", Entity.ProductTransaction.Discount1, Entity.ProductTransaction.Discount2);
            }
        }

        /// <summary>
        /// A row that loads value into the product's valuation: a load-valued transaction type, or
        /// an adjustment that adds stock (as the stock value calculation counts loads).
        /// </summary>
        public bool IsProductValueLoad
        {
            get
            {
                TransactionType transactionType = Entity.ProductTransaction?.TransactionType;
                // An adjustment value mode counts as a load only when MainQuantity is above zero:
                // a quantity of 3 is a load, while 0 or -3 is not. A row with no header or no
                // transaction type is never a load.
                return transactionType != null
                       && (transactionType.ValueModeId == DynaTransactionTypeModel.AdjustmentValueModeId && Entity.MainQuantity > 0
                           || transactionType.ValueModeId == DynaTransactionTypeModel.LoadValueModeId);
            }
        }

        /// <summary>
        /// The document columns: the movement's own unless a report set them (the opening and
        /// closing stock lines have no movement).
        /// </summary>
        public string TransactionDocumentNumber
        {
            // ?? lets any value a report set win, even an empty string; only null falls back to
            // the header.
            get => _transactionDocumentNumber ?? Entity.ProductTransaction?.DocumentNumber;
            set => _transactionDocumentNumber = value;
        }

        public string DocumentDate
        {
            // ToShortDateString follows the current culture. The null-conditional skips the whole
            // chain when there is no header, giving null.
            get => _documentDate ?? Entity.ProductTransaction?.DocumentDate.ToShortDateString();
            set => _documentDate = value;
        }

        public string IssueDate
        {
            get => _issueDate ?? Entity.ProductTransaction?.IssueDate?.ToShortDateString();
            set => _issueDate = value;
        }

        public string TransactionDescription
        {
            get => _transactionDescription ?? Entity.ProductTransaction?.TransactionType?.Description;
            set => _transactionDescription = value;
        }

        public string TransactionStatus
        {
            get
            {
                // When the report set no status, the header's state item supplies its localized
                // name, looked up by resource key. With neither, the result is null.
                if (_transactionStatus == null && Entity.ProductTransaction?.StateIdComboBoxItem != null)
                {
                    return App.Resources.GetByKey(Entity.ProductTransaction.StateIdComboBoxItem.NameResourceKey);
                }

                return _transactionStatus;
            }
            set => _transactionStatus = value;
        }

        /// <summary>
        /// Unset alternative quantities read as zero, so reports can sum them without null checks.
        /// </summary>
        public decimal LoadedAlternativeQuantity => _loadedAlternativeQuantity.GetValueOrDefault();

        public decimal UnloadedAlternativeQuantity => _unloadedAlternativeQuantity.GetValueOrDefault();

        /// <summary>
        /// These accessors do no arithmetic: each returns exactly what a report stored.
        /// </summary>
        public decimal TotalLoadedQuantity { get => _totalLoadedQuantity; set => _totalLoadedQuantity = value; }

        public decimal TotalLoadedAlternativeQuantity { get => _totalLoadedAlternativeQuantity; set => _totalLoadedAlternativeQuantity = value; }

        public decimal TotalUnloadedQuantity { get => _totalUnloadedQuantity; set => _totalUnloadedQuantity = value; }

        public decimal TotalUnloadedAlternativeQuantity { get => _totalUnloadedAlternativeQuantity; set => _totalUnloadedAlternativeQuantity = value; }

        public decimal InitialBalance { get => _initialBalance; set => _initialBalance = value; }

        public decimal AlternativeInitialBalance { get => _alternativeInitialBalance; set => _alternativeInitialBalance = value; }

        public decimal Balance { get => _balance; set => _balance = value; }

        public decimal AlternativeBalance { get => _alternativeBalance; set => _alternativeBalance = value; }

        public decimal BalancePerUnit { get => _balancePerUnit; set => _balancePerUnit = value; }

        public decimal AlternativeBalancePerUnit { get => _alternativeBalancePerUnit; set => _alternativeBalancePerUnit = value; }

        public decimal InitialPricePerUnit { get => _initialPricePerUnit; set => _initialPricePerUnit = value; }

        public decimal LoadPricePerUnit { get => _loadPricePerUnit; set => _loadPricePerUnit = value; }

        public decimal UnloadPricePerUnit { get => _unloadPricePerUnit; set => _unloadPricePerUnit = value; }

        /// <summary>
        /// Unlike the other per-unit values, these two are nullable, so an unset value stays
        /// distinct from zero.
        /// </summary>
        public decimal? LoadValuePerUnit { get => _loadValuePerUnit; set => _loadValuePerUnit = value; }

        public decimal? ExpensePerUnit { get => _expensePerUnit; set => _expensePerUnit = value; }

        public bool ShouldSeeInitialBalance { get => _shouldSeeInitialBalance; set => _shouldSeeInitialBalance = value; }

        public bool ShouldSeeBalance { get => _shouldSeeBalance; set => _shouldSeeBalance = value; }

        public bool ShouldSeeHolderDetail { get => _shouldSeeHolderDetail; set => _shouldSeeHolderDetail = value; }

        public bool ShouldSeeStartingStockValueExistence { get => _shouldSeeStartingStockValueExistence; set => _shouldSeeStartingStockValueExistence = value; }

        public bool ShouldSeeLoadValue { get => _shouldSeeLoadValue; set => _shouldSeeLoadValue = value; }

        public bool ShouldSeeUnloadValue { get => _shouldSeeUnloadValue; set => _shouldSeeUnloadValue = value; }

        public bool ShouldSeeCurrentStockValueExistence { get => _shouldSeeCurrentStockValueExistence; set => _shouldSeeCurrentStockValueExistence = value; }

        /// <summary>
        /// Returns null only when both parts are null or empty; otherwise both are joined with " -
        /// ". So "A1" and "Steel" give "A1 - Steel", and a missing description gives "A1 - ".
        /// </summary>
        private static string JoinCodeAndDescription(string code, string description)
        {
            if (string.IsNullOrEmpty(code) && string.IsNullOrEmpty(description))
            {
                return null;
            }

            return $"{code} - {description}";
        }
    }
}
