#region

using System;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

#endregion

namespace ERP.Core.Models
{
	public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
	{
		/// <summary>
		/// Purchase-ordered stock is added only when the setting is enabled. Missing reservation or
		/// order figures count as 0.
		/// </summary>
		public decimal StockAvailability =>
			StockAdministrativeStock - (ReservationRowsStock ?? 0) +
			(AppSettings.GetValue<bool>("DepositInformations.ShouldRequirementsWorkWithAvailableStock")
				? (StockPurchaseOrderedStock ?? 0)
				: 0);


		public decimal StockCurrentAvailability => StockAdministrativeStock - (ReservationRowsStock ?? 0);

		/// <summary>
		/// The administrative stock the stock figures (availability, requirements) start from.
		/// </summary>
		public decimal StockAdministrativeStock => AdministrativeStock;

		/// <summary>
		/// The stock of a product in one deposit at a date (today when none).
		/// </summary>
		public static decimal ProductStockInDeposit(int productId, int depositId, bool isFiscal = false, bool isManagement = false, DateTime? date = null, bool getMainQuantity = true)
		{
			using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
			return StocksHelpers.GetProductCurrentStock(App.IsF1, productId, date, dbContext, depositId: depositId, isFiscal: isFiscal, isManagement: isManagement, getMainQuantity: getMainQuantity);
		}

		/// <summary>
		/// Whether the product's stock is kept by deposit (its group has the stock treatment) rather
		/// than on its production order row; a row without a production order row can only be
		/// counted by deposit. Null when the product is not found.
		/// </summary>
		public static bool? IsStockLoaded(int productId, int? productionOrderRowId, ErpDatabaseContainer dbContext)
		{
			int stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
			var product = dbContext.Products.Where(x => x.Id == productId).Select(x => new { TreatmentId = (int?)x.ProductGroup.TreatmentId }).FirstOrDefault();
			if (product is null) return null;
			return product.TreatmentId == stockTreatmentId || productionOrderRowId.IsNullOrZero();
		}

		/// <summary>
		/// The administrative stock of a product in one deposit at a date.
		/// </summary>
		public static decimal GetStockAdministrativeStock(int productId, int depositId, DateTime date, ErpDatabaseContainer dbContext, bool getMainQuantity)
		{
			return StocksHelpers.GetProductCurrentStock(App.IsF1, productId, date, dbContext, depositId: depositId, getMainQuantity: getMainQuantity);
		}


		public bool IsAdministrativeStockAvailable
		{
			get
			{
				using (var dbContext =
					   new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
						   .SelectedConnectionString))
				{
					// A product with zero stock but recorded movements still counts as available.
					return AdministrativeStock != 0 || dbContext.ProductTransactionRows
						.Where(x => x.IsDeleted == false && x.ProductId == Entity.Id).Any();
				}
			}
		}

		/// <summary>
		/// The product's stock over every kind of deposit (internal, external, quality and
		/// subcontractor work), on the same documents as those figures. As with them, zero also
		/// means "not yet computed", and setting zero makes the next read compute it again.
		/// </summary>
		public decimal AdministrativeStock
		{
			get
			{
				if (_administrativeStock == 0)
				{
					_administrativeStock = InternalDepositsStock + ExternDepositsStock + QualityDepositsStock + SubcontractorWorkDepositsStock;
				}

				return _administrativeStock;
			}
			set
			{
				_administrativeStock = value;
				NotifyPropertyChanged(nameof(AdministrativeStock));
			}
		}

		private decimal _internalDepositsStock { get; set; }

		public decimal InternalDepositsStock
		{
			get
			{
				// Zero also means "not yet computed", so a product whose real total is 0 is
				// queried again on every read.
				if (_internalDepositsStock == 0)
				{
					var internalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Internal");
					using (var dbContext =
						   new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
							   .SelectedConnectionString))
					{
						var rows = dbContext.ProductTransactionRows.Where(x =>
							x.ProductTransaction.TransactionType.IsManagementId !=
							DynaTransactionTypeModel.NotManagedIsManagementId &&
							(x.ProductTransaction.Deposit.DepositTypeId == internalId ||
							 x.ProductTransaction.HolderDeposit.DepositTypeId == internalId) &&
							x.IsDeleted == false &&
							x.ProductId == Entity.Id && !x.IsSuspended);

						// Rows moving stock between two internal deposits contribute 0. Outbound
						// rows count -1 when there is no holder deposit, or when stock leaves an
						// internal deposit for a non-internal holder. Inbound rows count -1 only
						// when an internal holder sends to a non-internal deposit. All other rows
						// count +1. For example, 5 units sent out from an internal deposit to an
						// external holder give -5.
						var signedQuantities = rows.Select(i => new
						{
							MainQuantity = dbContext.ProductTransactionRows.Where(x => x.Id == i.Id)
								.Select(xx => xx.ProductTransaction.Deposit.DepositTypeId == internalId &&
											  xx.ProductTransaction.HolderDeposit.DepositTypeId == internalId
									? 0m
									: i.MainQuantity).FirstOrDefault(),
							Sign = dbContext.ProductTransactionRows.Where(x => x.Id == i.Id)
								.Select(xx => xx.ProductTransaction.TransactionType.TreatmentId ==
											  DynaTransactionTypeModel.OutboundTreatmentId
									? xx.ProductTransaction.HolderDeposit == null ||
									  (xx.ProductTransaction.HolderDeposit != null &&
									   xx.ProductTransaction.HolderDeposit.DepositTypeId !=
									   internalId &&
									   xx.ProductTransaction.Deposit.DepositTypeId == internalId)
										? -1
										: 1
									: xx.ProductTransaction.TransactionType.TreatmentId ==
									  DynaTransactionTypeModel.InboundTreatmentId
										? xx.ProductTransaction.HolderDeposit != null &&
										  xx.ProductTransaction.HolderDeposit.DepositTypeId ==
										  internalId && xx.ProductTransaction.Deposit.DepositTypeId !=
										  internalId
											? -1
											: 1
										: 1).FirstOrDefault()
						});

						// Sum over an empty query fails in Entity Framework, because SQL returns
						// NULL for it, so the empty case is handled first.
						_internalDepositsStock = signedQuantities.Any()
							? signedQuantities.Sum(x => x.MainQuantity * x.Sign)
							: 0;
					}
				}

				return _internalDepositsStock;
			}
			// Setting 0 clears the cached value and forces the next read to recompute it.
			set
			{
				_internalDepositsStock = value;
				NotifyPropertyChanged("InternalDepositsStock");
			}
		}

		public bool IsInternalDepositsStockAvailable
		{
			get
			{
				int internalId;
				using (var dbContext =
					   new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
						   .SelectedConnectionString))
				{
					internalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Internal");
					// Unlike the sum, this check also excludes deleted transactions. It still
					// includes suspended rows and unmanaged transaction types.
					return InternalDepositsStock != 0 || dbContext.ProductTransactionRows.Where(x =>
						!x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductId == Entity.Id
						&& (x.ProductTransaction.Deposit.DepositTypeId == internalId ||
							x.ProductTransaction.HolderDeposit.DepositTypeId == internalId)).Any();
				}
			}
		}

	}
}
