/*
 * Wraps one product transaction row of a consignment stock entry for display and editing. It looks
 * up the row's product and its price decimals from the row's ProductId. Price edits are written
 * straight onto the row, and the parent add view model is told so it can recompute its totals.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ConsignmentStockProductTransactionCollectionItem : BaseViewModel
	{
        private Product _product = null;

        private ProductTransactionRow _productTransactionRow;

        public Product Product
        {
            get
            {
				// When the backing field is null, a short-lived context reads the product matching
				// the row's ProductId, with its group material and category, untracked; the result
				// is returned directly.
				if (_product == null)
				{
					using ErpDatabaseContainer databaseContext = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

					return databaseContext.Products
					.Include(o => o.ProductGroup.Material)
					.Include(o => o.ProductCategory)
					.Where(x => x.Id == ProductTransactionRow.ProductId)
					.AsNoTracking()
					.FirstOrDefault();
				}

				return _product;
			}
        }

		public int ParsedPriceDecimalsNumber
		{
			// Decimal places for prices, taken from the default currency together with this row's
			// product.
			get { return CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id, ProductTransactionRow.ProductId); }
		}


		public ConsignmentStockAddViewModel SourceViewModel { get; set; }


		public ProductTransactionRow ProductTransactionRow
		{
			get => _productTransactionRow;
			set
			{
				_productTransactionRow = value;
				NotifyPropertyChanged("ProductTransactionRow");
			}
		}

		public decimal? ValuePerUnit
		{
			get => ProductTransactionRow.ValuePerUnit;
			// Writes through to the underlying row, then raises Amount and the parent's
			// TotalAmounts, because both are derived from this value.
			set
			{
				ProductTransactionRow.ValuePerUnit = value;
				NotifyPropertyChanged("Amount");
				SourceViewModel.NotifyPropertyChanged("TotalAmounts");
				NotifyPropertyChanged("ValuePerUnit");
			}
		}

		/// <summary>
		/// Quantity times unit price, with a null price counted as zero: a quantity of 4 and no
		/// price gives 0, while 4 at 2.5 gives 10.
		/// </summary>
		public decimal Amount { get => ProductTransactionRow.MainQuantity * ProductTransactionRow.ValuePerUnit.GetValueOrDefault(); }


		public ConsignmentStockProductTransactionCollectionItem(ConsignmentStockAddViewModel sourceViewModel) : base(true)
		{
			// SourceViewModel must be set before ValuePerUnit is assigned, since its setter
			// notifies it.
			SourceViewModel = sourceViewModel;
		}
	}
}
