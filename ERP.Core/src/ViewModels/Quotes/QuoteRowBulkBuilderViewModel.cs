/*
 * Backs a dialog that turns a list of BOM items into new quote rows in one step. The constructor
 * wraps each BomItem in a QuoteRowBulkBuilderItem on a background thread. Selecting an item starts
 * two lookups: sales and production order rows for its product, and sales catalog rows for its
 * product and customer that are valid today. Each lookup queries through its own database context.
 * The two lookups share one CancellationTokenSource, the token field and a selection counter that
 * lets a finished lookup discard results from an older selection. Save appends a QuoteRow for each
 * item with a nonzero quantity, invokes the insert callback and closes the window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.Quotes
{
	public class QuoteRowBulkBuilderViewModel : Base.BaseViewModel
	{
		#region Fields

		DelegateCommand _saveCommand;
		private List<QuoteRowBulkBuilderItem> _items;

		private ObservableCollection<OrderlistItem> _orderItems;
		private ObservableCollection<SalesCatalogRowListItem> _salesCatalogRowItems;

		private QuoteRowBulkBuilderItem _selectedItem;

		private CancellationToken _currentCancellationToken;

		private CancellationTokenSource _cancellationTokenSource;

		/// <summary>
		/// Incremented on every non-null selection; each lookup captures it before querying and
		/// drops its result if it has changed by the time the query returns.
		/// </summary>
		private int _selectionVersion;

		#endregion

		#region Bindable Properties
		/// <summary>
		/// Created on first read; its enabled state comes from CanSave and is refreshed on every
		/// validation tick.
		/// </summary>
		public DelegateCommand SaveCommand
		{
			get
			{
				if (_saveCommand == null)
				{
					_saveCommand = new DelegateCommand(param => Save(), param => CanSave());
				}
				return _saveCommand;
			}
		}

		/// <summary>
		/// Items is a plain List, so changes reach the view only when the whole list is reassigned
		/// through this setter; after a null assignment the next read returns a new empty list.
		/// </summary>
		public List<QuoteRowBulkBuilderItem> Items
		{
			get
			{
				if (_items == null)
				{
					_items = new List<QuoteRowBulkBuilderItem>();
				}

				return _items;
			}
			set
			{
				_items = value;
				NotifyPropertyChanged();
			}
		}

		public ObservableCollection<OrderlistItem> OrderItems
		{
			get
			{
				if (_orderItems == null)
				{
					_orderItems = new ObservableCollection<OrderlistItem>();
				}

				return _orderItems;
			}
			set
			{
				_orderItems = value;
				NotifyPropertyChanged();
			}
		}
		public ObservableCollection<SalesCatalogRowListItem> SalesCatalogRowItems
		{
			get
			{
				if (_salesCatalogRowItems == null)
				{
					_salesCatalogRowItems = new ObservableCollection<SalesCatalogRowListItem>();
				}

				return _salesCatalogRowItems;
			}
			set
			{
				_salesCatalogRowItems = value;
				NotifyPropertyChanged();
			}
		}

		public QuoteModel Model { get; set; }
		private Action NotifyRowInsert { get; set; }
		/// <summary>
		/// Setting null starts no lookup and leaves both result lists with their previous contents.
		/// Both loads are started without being awaited, and each receives the token field as it
		/// stands at the call.
		/// </summary>
		public QuoteRowBulkBuilderItem SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				_selectedItem = value;
				NotifyPropertyChanged();
				if (SelectedItem != null)
				{
					_selectionVersion++;
					_buildOrderList(_currentCancellationToken);
					_buildSalesCatalogRowList(_currentCancellationToken);
				}
			}
		}
		/// <summary>
		/// Recreated on read after a lookup cancels, disposes and clears the backing field, so the
		/// next read yields a fresh source.
		/// </summary>
		public CancellationTokenSource CancellationTokenSource
		{
			get
			{
				if (_cancellationTokenSource == null)
				{
					_cancellationTokenSource = new CancellationTokenSource();
				}

				return _cancellationTokenSource;
			}
			set { _cancellationTokenSource = value; }
		}

		private bool _isOrdersLoading;
		public bool IsOrdersLoading
		{
			get { return _isOrdersLoading; }
			set
			{
				_isOrdersLoading = value;
				NotifyPropertyChanged();
			}
		}

		private bool _isSalesCatalogsLoading;
		public bool IsSalesCatalogsLoading
		{
			get { return _isSalesCatalogsLoading; }
			set
			{
				_isSalesCatalogsLoading = value;
				NotifyPropertyChanged();
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// The item list is not ready when the constructor returns, and the token starts as None so
		/// the first selection cancels nothing.
		/// </summary>
		public QuoteRowBulkBuilderViewModel(List<BomItem> items, QuoteModel model, Action notifyRowInsert, ErpDatabaseContainer dbContext) : base(true)
		{
			DbContext = dbContext;
			Model = model;
			NotifyRowInsert = notifyRowInsert;

			_currentCancellationToken = CancellationToken.None;

			BuildQuoteRowBulkBuilderItemList(items);

		}

		#endregion

		#region Methods

		/// <summary>
		/// Re-evaluates CanSave on a timer, since edits to item quantities or prices raise no
		/// command notification in this class.
		/// </summary>
		public override Task OnValidationTickElapsed()
		{
			SaveCommand.RaiseCanExecuteChanged();
			return base.OnValidationTickElapsed();
		}

		private async Task BuildQuoteRowBulkBuilderItemList(List<BomItem> items)
		{
			var list = new List<QuoteRowBulkBuilderItem>();
			await Task.Run(() =>
			{
				foreach (var item in items)
				{
					// Items are built on a background thread and assigned once complete. The
					// constructor does not await this, so Items may still be empty when the dialog first shows.
					list.Add(new QuoteRowBulkBuilderItem(item, Model.Entity.CurrencyId));
				}
			});
			Items = list;

		}

		private async Task Save()
		{
			// Only items with a nonzero Quantity produce rows, yet the new row's Quantity is
			// copied from the item's estimate entity, not from the item.
			foreach (var item in Items.Where(x => x.Quantity != 0))
			{
				// Recomputed per item from the non-deleted rows; each new row is added before the
				// next pass, so three items on a quote with 5 live rows get numbers 6, 7 and 8.
				var rowNumber = Model.Entity.QuoteRows.Where(x => !x.IsDeleted).Count() + 1;

				// First throws when no BOM matches the item's id, and rows added for earlier items
				// stay in the quote.
				var _product = DbContext.Boms.Where(x => x.Id == item.BomItem.Id).Select(x => x.Product).First();

				var _price = item.Price;
				// A price for which IsNullOrZero holds is replaced by the estimate price, so an
				// item priced 0 with estimate 12.50 gets 12.50.
				if (((decimal?)_price).IsNullOrZero())
				{
					_price = item.EstimatePrice;
				}


				QuoteRow _entity = new QuoteRow
				{
					EstimateId = item.EstimateModel.Entity.Id,
					ProductId = _product.Id,
					Description1 = _product.Description1,
					Description2 = _product.Description2,
					Description3 = _product.Description3,
					Quantity = item.EstimateModel.Entity.Quantity,
					DestinationId = item.EstimateModel.Entity.DestinationId,
					Discount1 = 0,
					Discount2 = 0,
					Price = _price,
					IsClosed = false,
					RowNumber = rowNumber,
				};


				Model.Entity.QuoteRows.Add(_entity);

				rowNumber++;
			}

			// The callback runs once, after all rows are added; then the list is cleared and the
			// window closed.
			NotifyRowInsert.Invoke();

			Items = null;
			Window.Close();
		}

		private bool CanSave()
		{
			// True when at least one item has both a nonzero quantity and a nonzero estimate
			// price; other items with a nonzero quantity are saved too once this holds.
			return Items.Any(x => x.Quantity != 0 && x.EstimatePrice != 0);
		}

		private async Task _buildOrderList(CancellationToken _currentCancellationToken)
		{
			// A non-None token means an earlier lookup stored one, so the shared source is
			// cancelled, disposed and cleared, and the getter then supplies a new source.
			if (_currentCancellationToken != CancellationToken.None)
			{
				CancellationTokenSource.Cancel();
				CancellationTokenSource.Dispose();
				_cancellationTokenSource = null;
			}

			// The loading flag is set through the main window's dispatcher; without a main window
			// it is not touched.
			if (Application.Current.MainWindow != null)
			{
				Application.Current.MainWindow.Dispatcher.Invoke(() =>
				{
					IsOrdersLoading = true;
				});
			}

			var selectionVersion = _selectionVersion;
			// Clearing before the delay empties the list at once, so old results are not shown
			// while the new lookup runs.
			OrderItems.Clear();

			// Within this 200 ms pause a quick follow-up selection bumps the version, so this
			// call's result will be dropped after its query.
			await Task.Delay(200);

			// Stores the token in both the field and the parameter; the next selection reads the
			// field to decide whether to cancel.
			this._currentCancellationToken = _currentCancellationToken = CancellationTokenSource.Token;

			try
			{
				// The token only keeps the task from starting once cancelled, so cancellation is
				// checked again after the query returns.
				var list = await Task.Run(() =>
				{
					return _getOrderList();

				}, _currentCancellationToken);
				_currentCancellationToken.ThrowIfCancellationRequested();
				if (selectionVersion != _selectionVersion)
				{
					// A newer selection started its own load, so this result is dropped.
					throw new OperationCanceledException();
				}

				foreach (var item in list)
				{
					OrderItems.Add(item);
				}

				// Only the parameter is reset here; the field keeps the token.
				_currentCancellationToken = CancellationToken.None;
				if (Application.Current.MainWindow != null)
				{
					Application.Current.MainWindow.Dispatcher.Invoke(() =>
					{
						IsOrdersLoading = false;
						NotifyPropertyChanged("OrderItems");
					});
				}
			}
			catch (Exception ex)
			{
				if (Application.Current.MainWindow != null)
				{
					Application.Current.MainWindow.Dispatcher.Invoke(() =>
					{
						IsOrdersLoading = false;
					});
				}
			}
		}

		/// <summary>
		/// Reads SelectedItem when the query runs, which may already be a newer selection; the
		/// caller's version check discards such results.
		/// </summary>
		private List<OrderlistItem> _getOrderList()
		{
			using (ErpDatabaseContainer _context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var list = new List<OrderlistItem>();

				var salesOrderRows = _context
								.SalesOrderRows.Include("Order")
								.Where(x => !x.IsDeleted && x.ProductId == SelectedItem.BomItem.ProductId).ToList();

				// Production order rows whose order id appears among these sales order ids are
				// excluded; the list holds sales rows first, then production rows.
				var orderids = salesOrderRows.Select(x => x.SalesOrderId);

				var productionOrderRows = _context.ProductionOrderRows.Include("Order")
								.Where(x => !x.IsDeleted && x.ProductId == SelectedItem.BomItem.ProductId
								&& !orderids.Contains(x.ProductionOrderId)).ToList();


				if (salesOrderRows.Any())
				{
					foreach (var order in salesOrderRows)
					{
						// The suffix is the zero-based row number plus one with at least two
						// digits: RowNumber 4 gives ".05", RowNumber 99 gives ".100". The price is
						// rounded to the decimals CurrencyModel gives for the row's currency and
						// product.
						list.Add(new OrderlistItem
						{
							DocumentNumber = order.Order.DocumentNumber + "." + (order.RowNumber + 1).ToString("00"),
							Date = order.Order.Date,
							Id = order.SalesOrderId,
							Quantity = order.Quantity,
							Price = Math.Round(order.Price, CurrencyModel.GetCurrencyDecimals(order.CurrencyId, order.ProductId)),
						});
					}
				}

				if (productionOrderRows.Any())
				{
					foreach (var order in productionOrderRows)
					{
						// Production rows carry no price, so they show 0.
						list.Add(new OrderlistItem
						{
							DocumentNumber = order.Order.DocumentNumber + "." + (order.RowNumber + 1).ToString("00"),
							Date = order.Order.Date,
							Id = order.ProductionOrderId,
							Quantity = order.Quantity,
							Price = 0,
						});
					}
				}

				return list;
			}
		}

		/// <summary>
		/// Follows _buildOrderList step for step, but fills SalesCatalogRowItems and its own
		/// loading flag; both methods share the token field, source and version counter.
		/// </summary>
		private async Task _buildSalesCatalogRowList(CancellationToken _currentCancellationToken)
		{
			if (_currentCancellationToken != CancellationToken.None)
			{
				CancellationTokenSource.Cancel();
				CancellationTokenSource.Dispose();
				_cancellationTokenSource = null;
			}

			if (Application.Current.MainWindow != null)
			{
				Application.Current.MainWindow.Dispatcher.Invoke(() =>
				{
					IsSalesCatalogsLoading = true;
				});
			}

			var selectionVersion = _selectionVersion;
			SalesCatalogRowItems.Clear();

			await Task.Delay(200);

			this._currentCancellationToken = _currentCancellationToken = CancellationTokenSource.Token;

			try
			{
				var list = await Task.Run(() =>
				{
					return _getSalesCatalogRowList();
				}, _currentCancellationToken);
				_currentCancellationToken.ThrowIfCancellationRequested();
				if (selectionVersion != _selectionVersion)
				{
					// A newer selection started its own load, so this result is dropped.
					throw new OperationCanceledException();
				}

				foreach (var item in list)
				{
					SalesCatalogRowItems.Add(item);
				}

				_currentCancellationToken = CancellationToken.None;
				if (Application.Current.MainWindow != null)
				{
					Application.Current.MainWindow.Dispatcher.Invoke(() =>
					{
						IsSalesCatalogsLoading = false;
						NotifyPropertyChanged("SalesCatalogRowItems");
					});
				}
			}
			catch (Exception ex)
			{
				if (Application.Current.MainWindow != null)
				{
					Application.Current.MainWindow.Dispatcher.Invoke(() =>
					{
						IsSalesCatalogsLoading = false;
					});
				}
			}
		}

		private List<SalesCatalogRowListItem> _getSalesCatalogRowList()
		{
			using (ErpDatabaseContainer _context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// Keeps catalog rows for the selected product and customer that are valid today,
				// comparing dates only: a row expiring today at 09:00 is still included at 17:00,
				// and one effective tomorrow is not.
				return
					_context.SalesCatalogRows
						.Where(x => !x.IsDeleted &&
						x.ProductId == SelectedItem.BomItem.ProductId
						&& x.CustomerId == SelectedItem.BomItem.CustomerId
						&& System.Data.Entity.DbFunctions.TruncateTime(x.EffectiveDate) <= System.Data.Entity.DbFunctions.TruncateTime(DateTime.Now)
						&& System.Data.Entity.DbFunctions.TruncateTime(x.ExpirationDate) >= System.Data.Entity.DbFunctions.TruncateTime(DateTime.Now)
						).Select(x => new SalesCatalogRowListItem
						{
							SalesCatalogRow = x,
							SalesCatalogRowLots = x.SalesCatalogRowLots.Select(y => new SalesCatalogRowlotListItem
							{
								Quantity = y.Quantity.GetValueOrDefault(),
								Price = y.Price.GetValueOrDefault(),
								CurrencyId = x.CurrencyId.GetValueOrDefault(),
								ProductId = x.ProductId
							}).ToList(),
						}).ToList();
			}
		}
		#endregion
	}

	public class OrderlistItem : BaseViewItem
	{
		public string DocumentNumber { get; set; }
		public DateTime Date { get; set; }
		public decimal Quantity { get; set; }
		public decimal Price { get; set; }
		/// <summary>
		/// Holds either the sales order id or the production order id, depending on the source row,
		/// so it does not tell which kind of order it is.
		/// </summary>
		public int Id { get; set; }
	}

	public class SalesCatalogRowListItem : BaseViewItem
	{
		public SalesCatalogRow SalesCatalogRow { get; set; }
		/// <summary>
		/// Lots are already mapped to display items by the query that builds this object.
		/// </summary>
		public List<SalesCatalogRowlotListItem> SalesCatalogRowLots { get; set; }
	}

	public class SalesCatalogRowlotListItem : BaseViewItem
	{
		public decimal Quantity { get; set; }
		public decimal Price { get; set; }
		public int CurrencyId { get; set; }
		public int ProductId { get; set; }
		/// <summary>
		/// Looked up on every read, not cached.
		/// </summary>
		public int ParsedPriceDecimalsNumber
		{
			get
			{
				return CurrencyModel.GetCurrencyDecimals(CurrencyId, ProductId);
			}
		}
		/// <summary>
		/// Math.Round rounds halves to even by default, so with 2 decimals 1.005 becomes 1.00 and
		/// 1.015 becomes 1.02.
		/// </summary>
		public decimal ParsedPrice
		{
			get
			{
				return Math.Round(Price, ParsedPriceDecimalsNumber);
			}
		}
	}
}
