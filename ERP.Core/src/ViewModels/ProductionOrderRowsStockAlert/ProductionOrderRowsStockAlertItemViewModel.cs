/*
 * Holds one stock-alert row for a production order row and derives its stock balance from the
 * quantities in Item. Loads and Unloads add up those quantities, choosing some terms by IsLocked,
 * and Stock is their difference. DepositStocks is built on first read as one zero entry per
 * configured deposit code found in the database. Item must be set, as the constructor does, before
 * Ordered, Loads, Unloads or Stock are read.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.ProductionOrderRowsStockAlert
{
	public class ProductionOrderRowsStockAlertItemViewModel : BaseViewModel
	{
		private bool _isProductionOrderRowClosed;

		public int ProductionOrderRowId { get; set; }

		public int SalesOrderRowId { get; set; }

		public GetProductionOrderRowStock_Result Item { get; set; }

		public bool IsLocked { get; set; }

		public bool IsProductionOrderRowClosed
		{
			get => _isProductionOrderRowClosed;
			set
			{
				_isProductionOrderRowClosed = value;
				NotifyPropertyChanged(nameof(IsProductionOrderRowClosed));
			}
		}

		private bool _isSalesOrderRowClosed;

		public bool IsSalesOrderRowClosed
		{
			get => _isSalesOrderRowClosed;
			set
			{
				_isSalesOrderRowClosed = value;
				NotifyPropertyChanged(nameof(IsSalesOrderRowClosed));
			}
		}

		public decimal? ShippedPalletQuantity { get; set; }

		private string _formattedDocumentNumber;
		public string FormattedDocumentNumber
		{
			get => _formattedDocumentNumber;
			set
			{
				_formattedDocumentNumber = value;
				NotifyPropertyChanged(nameof(FormattedDocumentNumber));
			}
		}

		private string _formattedLastOutbound;
		public string FormattedLastOutbound
		{
			get => _formattedLastOutbound;
			set
			{
				_formattedLastOutbound = value;
				NotifyPropertyChanged(nameof(FormattedLastOutbound));
			}
		}

		/// <summary>
		/// Null ordered quantity reads as zero, as do all nullable Item quantities below.
		/// </summary>
		public decimal Ordered
		{
			get => Item.Ordered ?? 0M;
		}

		public decimal Loads
		{
			get
			{
				// Third-party loads replace internal production only when internal production is
				// zero or null and third-party loads are non-zero; the two are never added
				// together.
				var producedInternallyOrThirdPartyLoaded = (Item.ProducedInternally ?? 0M) == 0M && (Item.ThirdPartyLoaded ?? 0M) != 0M ? (Item.ThirdPartyLoaded ?? 0M) : (Item.ProducedInternally ?? 0M);
				// Customer returns count toward loads only when the row is locked.
				var returnedFromCustomer = IsLocked ? Item.ReturnedFromCustomer ?? 0M : 0M;
				var total = producedInternallyOrThirdPartyLoaded +
							(Item.Arrived ?? 0M) +
							(Item.ArrivedFromSubcontractor ?? 0M) +
							returnedFromCustomer;
				return total;
			}
		}

		public decimal Unloads
		{
			get
			{
				// When locked, outbounds come from Item's customer and subcontractor shipments;
				// otherwise the constructor's ShippedPalletQuantity is used.
				var outbounds =  IsLocked
					? (Item.ShippedToCustomer ?? 0M) + (Item.ShippedToSubcontractor ?? 0M)
					: ShippedPalletQuantity ?? 0M;
				var total = (Item.Consumed ?? 0M)
							+ (Item.ShippedToSupplier ?? 0M)
							+ outbounds;
				return total;
			}
		}

		/// <summary>
		/// Example: not locked, ProducedInternally 0, ThirdPartyLoaded 50, Arrived 10 gives Loads
		/// 60; Consumed 5 and ShippedPalletQuantity 20 give Unloads 25, so Stock is 35. Changing
		/// IsLocked or ShippedPalletQuantity raises no notification for this value.
		/// </summary>
		public decimal Stock
		{
			get { return Loads - Unloads; }
		}

		private ObservableDictionary<string, decimal> _depositStocks;

		public ObservableDictionary<string,decimal> DepositStocks
		{
			get
			{
				if (_depositStocks == null)
				{
					_depositStocks = new ObservableDictionary<string, decimal>();

					// The setting is a semicolon-separated list of deposit codes; an empty string
					// leaves the dictionary empty and skips the database query.
					var depositsOrderStockAlertDeposits = AppSettings.GetValue<string>("DepositInformations.OrderStockAlertDeposits");

					if (depositsOrderStockAlertDeposits != "")
					{
						var depositCodes = depositsOrderStockAlertDeposits.Split(';');

						using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
						{
							// Only non-deleted deposits whose code is in the list get an entry, so
							// listed codes with no matching deposit are left out.
							var deposits = context.Deposits.Where(x => depositCodes.Contains(x.Code) && !x.IsDeleted).ToList();

							foreach (var deposit in deposits)
							{
								_depositStocks.Add(deposit.Code, 0);
							}
						}
					}
				}

				return _depositStocks;
			}

			// Assigning replaces the lazily built dictionary and notifies bindings; lazy creation
			// in the getter does not notify.
			set
			{
				_depositStocks = value;
				NotifyPropertyChanged(nameof(DepositStocks));
			}
		}

		public ProductionOrderRowsStockAlertItemViewModel(int productionOrderRowId, int salesOrderRowId, GetProductionOrderRowStock_Result item, bool isLocked, bool isProductionOrderRowClosed, bool isSalesOrderRowClosed, decimal? shippedPalletQuantity)
			: base(false)
		{
			ProductionOrderRowId = productionOrderRowId;
			SalesOrderRowId = salesOrderRowId;
			Item = item;
			IsLocked = isLocked;
			IsProductionOrderRowClosed = isProductionOrderRowClosed;
			IsSalesOrderRowClosed = isSalesOrderRowClosed;
			ShippedPalletQuantity = shippedPalletQuantity;
		}
	}
}
