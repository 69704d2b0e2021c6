/*
 * Moves stock transactions between this ERP database and a remote tray assembly service, in both
 * directions. Send checks the activation flags, then does one of two things: it pushes a
 * transaction's referenced BOMs and orders before the transaction itself, or, on a tray assembly
 * installation, it pushes the transaction alone after a counterpart check. Import picks a routine
 * from the installation kind and the remote action type. Each routine fetches the remote record,
 * rebinds its header and rows to local records, stores it, then corrects author supplier, prices,
 * discounts and closed flags in a separate context. The assembly and sales price helpers serve
 * those imports and are also public.
 */
using MahApps.Metro.Controls;
using Notification.Wpf;
using System.Data.Entity;
using DynaConnect.CDM;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.Helpers
{
	public static class TrayAssemblyHelper
	{
		/// <summary>
		/// Runs Send and maps its result to a user-facing message. Inactive, Skipped and Success
		/// all count as no error and return an empty string at once, so no notification is shown
		/// for them. For example, a BomFail result yields "Error in Bom Sync", which is shown as an
		/// error alert unless isAutoSaving is true, and is returned either way.
		/// </summary>
		public static async Task<string> SendAndNotifyError(int productTransactionId, bool isAutoSaving = false)
		{
			TrayAssemblySyncResult result = await TrayAssemblyHelper.Send(productTransactionId);

			string errorMessage = string.Empty;
			switch (result)
			{
				case TrayAssemblySyncResult.Inactive:
				case TrayAssemblySyncResult.Skipped:
				case TrayAssemblySyncResult.Success:
					return string.Empty;
				case TrayAssemblySyncResult.LoginFail:
					errorMessage = "Error in Login";
					break;
				case TrayAssemblySyncResult.BomFail:
					errorMessage = "Error in Bom Sync";
					break;
				case TrayAssemblySyncResult.OrderFail:
					errorMessage = "Error in Order Sync";
					break;
				case TrayAssemblySyncResult.ProductTransactionFail:
					errorMessage = "Error in Product Transaction Sync";
					break;
			}

			// Auto-save callers get only the returned text; interactive callers also get a
			// notification. The notification is raised through the dispatcher of the thread that
			// is current at this point.
			if(!isAutoSaving)
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					NotificationAlertManager.Send("TrayAssembly Error", errorMessage, NotificationType.Error, "");
				});
			}

			return errorMessage;
		}

		/// <summary>
		/// Only entry point for outbound synchronisation. The result distinguishes "not applicable"
		/// (Inactive, Skipped) from each failing stage (BomFail, OrderFail,
		/// ProductTransactionFail), so SendAndNotifyError can tell them apart.
		/// </summary>
		public static async Task<TrayAssemblySyncResult> Send(int productTransactionId)
		{
			if (ERP.Domain.Helpers.TrayAssemblyHelper.IsActive == false)
				return TrayAssemblySyncResult.Inactive;

			// The context stays open until the chosen send routine has finished, because both
			// routines read lazily loaded navigation properties of the entity loaded here.
			// Disposing earlier would break those reads.
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				dbContext.Configuration.LazyLoadingEnabled = true;

				// Entity Framework's FirstAsync throws when no transaction has this id, so a
				// missing id surfaces as an exception, not as a result value.
				var productTransaction = await dbContext.ProductTransactions.Where(x => x.Id == productTransactionId).FirstAsync();
				// The transaction type's tray assembly action type decides whether this kind of
				// document is synchronised at all; types that are not eligible end as Skipped
				// without any remote call.
				if (ERP.Domain.Helpers.TrayAssemblyHelper.CanSend(productTransaction.TransactionType.TrayAssemblyActionType) == false)
					return TrayAssemblySyncResult.Skipped;

				// The direction depends on which side this installation is. A main ERP pushes
				// dependencies plus the transaction; a tray assembly installation sends only the
				// transaction, and only to its own counterpart.
				if (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly == false)
					return await _sendToTrayAssembly(productTransaction, dbContext);
               
                else
					return await _sendFromTrayAssembly(productTransaction);
			}
		}

		/// <summary>
		/// Decides whether a tray assembly installation should send a transaction back. It returns
		/// true in three cases: no live customer carries the configured supplier code as its
		/// private code (the query yields 0); the transaction's invoice customer is that customer;
		/// or the transaction's supplier is the live supplier whose code equals the same configured
		/// code. Any other transaction returns false.
		/// </summary>
		private static async Task<bool> _canSend(ProductTransaction productTransaction)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// FirstOrDefault on an int projection yields 0 when nothing matches, which the
				// next check treats as "no counterpart configured".
				int traySupplierId = dbContext.Customers
						.Where(x => x.IsDeleted == false && x.PrivateCode == ERP.Domain.Helpers.TrayAssemblyHelper.SupplierCode)
						.Select(x => x.Id)
						.FirstOrDefault();

				if (MathExtensions.IsNullOrZero(traySupplierId))
				{
					return true;
				}

				if (traySupplierId == productTransaction.InvoiceCustomerId)
				{
					return true;
				}

				// The same configured code is matched here against supplier codes, not customer
				// private codes, so either side of the document can identify the counterpart.
				int trayInvoiceCustomerId = dbContext.Suppliers
						.Where(x => x.IsDeleted == false && x.Code == ERP.Domain.Helpers.TrayAssemblyHelper.SupplierCode)
						.Select(x => x.Id)
						.FirstOrDefault();

				if (trayInvoiceCustomerId == productTransaction.SupplierId)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Sends only the product transaction. No BOMs or orders are pushed from this side.
		/// </summary>
		private static async Task<TrayAssemblySyncResult> _sendFromTrayAssembly(ProductTransaction productTransaction)
		{
			bool canSend = await TrayAssemblyHelper._canSend(productTransaction);

			if(canSend == false)
			{
				return TrayAssemblySyncResult.Skipped;
			}

			// Encoding runs on a worker thread. The entity is still attached to the context opened
			// in Send, so lazy navigation reads during encoding still work.
			var productTransactionObjectModel = await Task.Run(() => ProductTransactionMelsaNexParser.EncodeForAssembly(productTransaction));
			var response = await DynaConnect.CDM.Requests.Api.TryCreateProductTransaction(productTransaction.Id, productTransactionObjectModel);

			// The remote call returns null on failure. A null response becomes
			// ProductTransactionFail; anything else counts as success.
			return response != null ? TrayAssemblySyncResult.Success : TrayAssemblySyncResult.ProductTransactionFail;
		}

		/// <summary>
		/// Walks the non-deleted rows and pushes what each row depends on: the BOM for the row's
		/// product, the row's production order, or, for rows with a delivery and no production
		/// order row, the delivery's production and sales orders. The transaction is sent last. The
		/// first failure returns at once; objects already sent are left on the remote side and the
		/// transaction is never sent. Nothing is deduplicated, so an order shared by three rows is
		/// sent three times.
		/// </summary>
		private static async Task<TrayAssemblySyncResult> _sendToTrayAssembly(ProductTransaction productTransaction, ErpDatabaseContainer dbContext)
		{
			foreach (ProductTransactionRow productTransactionRow in productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted))
			{
				// A product counts as a BOM here when it appears as a component in any non-deleted
				// BOM. The BOM sent is the first such one the query returns.
				bool isBom = await dbContext.BomComponents.Where(x => x.ProductId == productTransactionRow.ProductId && !x.IsDeleted).AnyAsync();
				if (isBom)
				{
					var bom = await dbContext.BomComponents.Where(x => x.ProductId == productTransactionRow.ProductId && !x.IsDeleted).Select(x => x.Bom).FirstOrDefaultAsync();
					var bomObjectModel = await Task.Run(() => BomMelsaNexParser.EncodeForAssembly(bom));
					var trayBomObject = await DynaConnect.CDM.Requests.Api.TryCreateBom(bom.Id, bomObjectModel);

					if (trayBomObject == null)
						return TrayAssemblySyncResult.BomFail;
				}

				// The production order branch and the delivery branch exclude each other, because
				// the delivery branch below requires the row's ProductionOrderRowId to be null or
				// zero.
				if (productTransactionRow.ProductionOrderRowId.IsNullOrZero() == false)
				{
					OrderObjectModel orderObjectModel = await Task.Run(() => OrderMelsaNexParser.EncodeForAssembly(productTransactionRow.ProductionOrderRow.Order));
					OrderObjectModel trayOrderObject = await DynaConnect.CDM.Requests.Api.TryCreateOrder(productTransactionRow.ProductionOrderRow.Order.Id, orderObjectModel);

					if (trayOrderObject == null)
						return TrayAssemblySyncResult.OrderFail;
				}

				// A delivery can carry a production order row, a sales order row, or both. Each
				// one present is sent on its own, and either can stop the loop with OrderFail.
				if (productTransactionRow.DeliveryId.IsNullOrZero() == false && productTransactionRow.ProductionOrderRowId.IsNullOrZero())
				{
					if (productTransactionRow.Delivery.ProductionOrderRowId.IsNullOrZero() == false)
					{
						OrderObjectModel orderObjectModel = await Task.Run(() => OrderMelsaNexParser.EncodeForAssembly(productTransactionRow.Delivery.ProductionOrderRow.Order));
						// These order requests are keyed by the order id, like the production
						// order request above.
						OrderObjectModel trayOrderObject = await DynaConnect.CDM.Requests.Api.TryCreateOrder(productTransactionRow.Delivery.ProductionOrderRow.Order.Id, orderObjectModel);

						if (trayOrderObject == null)
							return TrayAssemblySyncResult.OrderFail;
					}

					if (productTransactionRow.Delivery.SalesOrderRowId.IsNullOrZero() == false)
					{
						OrderObjectModel orderObjectModel = await Task.Run(() => OrderMelsaNexParser.EncodeForAssembly(productTransactionRow.Delivery.SalesOrderRow.Order));
						OrderObjectModel trayOrderObject = await DynaConnect.CDM.Requests.Api.TryCreateOrder(productTransactionRow.Delivery.SalesOrderRow.Order.Id, orderObjectModel);

						if (trayOrderObject == null)
							return TrayAssemblySyncResult.OrderFail;
					}

				}
			}

			// Reached only when every row's dependencies were accepted.
			var productTransactionObjectModel = await Task.Run(() => ProductTransactionMelsaNexParser.EncodeForAssembly(productTransaction));
			var response = await DynaConnect.CDM.Requests.Api.TryCreateProductTransaction(productTransaction.Id, productTransactionObjectModel);

			return response != null ? TrayAssemblySyncResult.Success : TrayAssemblySyncResult.ProductTransactionFail;
		}

		/// <summary>
		/// Pulls one customer from the remote service by code and stores or matches it locally. It
		/// runs only on a tray assembly installation, and only for a model whose entity has a
		/// non-blank code. Failed authentication, a missing remote customer or a remote customer
		/// with a blank code each end the method silently.
		/// </summary>
		public static async Task SyncCustomer(CustomerModel customerModel)
		{
			if (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly == false || customerModel?.Entity == null || string.IsNullOrWhiteSpace(customerModel.Entity.Code))
				return;

			// Authentication is done explicitly before the fetch. A null result means the login
			// failed, and the method stops without touching the database.
			var authentication = await DynaConnect.CDM.Requests.Authentication.Helper.TryAuthenticate(ERP.Domain.Helpers.TrayAssemblyHelper.Username, ERP.Domain.Helpers.TrayAssemblyHelper.Password, ERP.Domain.Helpers.TrayAssemblyHelper.CompanyCode);
			if (authentication == null)
				return;

			var customerObjectModel = await DynaConnect.CDM.Requests.Api.TryGetCustomer(customerModel.Entity.Code);

			if (customerObjectModel == null || string.IsNullOrWhiteSpace(customerObjectModel.code))
				return;

			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				dbContext.Configuration.LazyLoadingEnabled = true;

				// Decodes the remote customer into a local one and resolves it through GetId on a
				// lazy-loading context. The returned id is discarded; only the side effect on the
				// database is used.
				CustomerMelsaNexParser.GetId(CustomerMelsaNexParser.DecodeForAssembly(customerObjectModel), dbContext, false);
			}
		}

		/// <summary>
		/// Passes the remote id straight through and returns the remote service's success flag.
		/// </summary>
		public static async Task<bool> Delete(string id)
		{
			return await DynaConnect.CDM.Requests.Api.TryDeleteProductTransaction(id);
		}

		/// <summary>
		/// Chooses the import routine. With no action type on the remote transaction type, a tray
		/// assembly installation treats it as an inbound and a main ERP as an outbound to import.
		/// With an action type, a tray assembly installation handles only TrayAssemblyInbound, and
		/// a main ERP handles Outbound, Purchase and Consumption. For example, a Purchase record
		/// arriving at a tray assembly installation falls through to an empty list, meaning nothing
		/// was imported.
		/// </summary>
		public static async Task<List<int>> Import(ProductTransactionObjectModel productTransactionObjectModel, int transactionTypeId)
		{
			if(productTransactionObjectModel.transactionType.trayAssemblyActionType == null)
			{
				if (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly == true)
				{
					return await ImportTrayAssemblyInbound(productTransactionObjectModel, transactionTypeId);
				}
				else
				{
					return await ImportInFromTrayAssembly(productTransactionObjectModel, transactionTypeId);
				}
			}

			if (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly == true)
			{
				switch (productTransactionObjectModel.transactionType.trayAssemblyActionType)
				{
					case (int)TrayAssemblyActionType.TrayAssemblyInbound:
						return await ImportTrayAssemblyInbound(productTransactionObjectModel, transactionTypeId);
				}
			}
			else
			{
				switch (productTransactionObjectModel.transactionType.trayAssemblyActionType)
				{
					case (int)TrayAssemblyActionType.TrayAssemblyOutbound:
						return await ImportInFromTrayAssembly(productTransactionObjectModel, transactionTypeId);

					case (int)TrayAssemblyActionType.TrayAssemblyPurchase:
						return await ImportPurchaseFromTrayAssembly(productTransactionObjectModel, transactionTypeId);

					case (int)TrayAssemblyActionType.TrayAssemblyConsumption:
						return await ImportTrayAssemblyConsumption(productTransactionObjectModel, transactionTypeId);
				}
			}

			// An empty list is the common "nothing imported" signal shared by all the import
			// routines.
			return new List<int>();
		}

		/// <summary>
		/// Imports an inbound on a tray assembly installation. First it stores the BOMs and orders
		/// the remote rows refer to. Then it refetches the transaction, replaces its type, deposit,
		/// discount and counterpart header with local values, and stores it. Production order rows
		/// behind closed rows are then closed as well. The counterpart is a customer when the local
		/// transaction type uses the customer account type, otherwise a supplier; both are found by
		/// the configured supplier code.
		/// </summary>
		public static async Task<List<int>> ImportTrayAssemblyInbound(ProductTransactionObjectModel offToTrayAssembly, int transactionTypeId)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				dbContext.Configuration.LazyLoadingEnabled = true;

				var codeToSearch = ERP.Domain.Helpers.TrayAssemblyHelper.SupplierCode;
				var transactionType = await dbContext.TransactionTypes.Where(x => x.Id == transactionTypeId).FirstOrDefaultAsync();
				var customer = await dbContext.Customers.Where(x => x.PrivateCode == codeToSearch && x.IsDeleted == false).FirstOrDefaultAsync();

				// With a customer account type, the BOMs and orders are stored with the
				// counterpart customer as invoice customer; otherwise they are stored with none.
				if (transactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId)
				{
					await _storeProductsAndOrders(offToTrayAssembly, customer);
				}
				else
				{
					await _storeProductsAndOrders(offToTrayAssembly);
				}

				// The transaction is fetched again by its remote id, not taken from the argument.
				// The argument only supplies the id and the rows used to collect the products and
				// orders.
				var trayAssemblyInbound = await DynaConnect.CDM.Requests.Api.TryGetProductTransactions(offToTrayAssembly._id);
				if (trayAssemblyInbound != null)
				{
					// The local transaction type replaces the remote one. The deposit comes from
					// application settings. The holder deposit is cleared and the second discount
					// is zeroed before the header is filled in.
					trayAssemblyInbound.transactionType = TransactionTypeMelsaNexParser.Encode(transactionType);
					trayAssemblyInbound.deposit = await _getSettingDepositObjectModel(dbContext);
					trayAssemblyInbound.holderDeposit = null;
					trayAssemblyInbound.discount2 = default(decimal);

					// The supplier lookup here does not filter out deleted suppliers, unlike the
					// customer lookup above. If either lookup finds nothing, a null entity matches
					// neither branch of the header helper, and the remote header values stay.
					if (transactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId)
					{
						await _setTrayAssemblyInboundHeaderInfos(trayAssemblyInbound, customer);
					}
					else
					{
						var supplier = await dbContext.Suppliers.Where(x => x.Code == codeToSearch).FirstOrDefaultAsync();
						await _setTrayAssemblyInboundHeaderInfos(trayAssemblyInbound, supplier);
					}

					// Storing and closing run on a worker thread. An id of zero after storing is
					// reported as an empty list.
					return await Task.Run(() =>
					{
						var productTransaction = ProductTransactionMelsaNexParser.Store(trayAssemblyInbound);
						_manageIsClosedOnProductionOrderRows(productTransaction);

						if (MathExtensions.IsNullOrZero(productTransaction.Id) == false)
						{
							return new List<int> { productTransaction.Id };
						}

						return new List<int>();
					});
				}
			}

			return new List<int>();
		}

		/// <summary>
		/// Uses a fresh context to mark as closed every production order row that a closed,
		/// non-deleted transaction row points to. Rows whose production order row no longer exists
		/// are skipped. All changes are saved in one SaveChanges call. When no row is closed, the
		/// method returns before opening a context.
		/// </summary>
		private static void _manageIsClosedOnProductionOrderRows(ProductTransaction productTransaction)
		{
			if (productTransaction.ProductTransactionRows.Where(x => x.IsDeleted == false && x.IsClosed).Any() == false)
				return;

			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				foreach (ProductTransactionRow productTransactionRow in productTransaction.ProductTransactionRows.Where(x => x.IsDeleted == false && x.IsClosed))
				{
					ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productTransactionRow.ProductionOrderRowId).FirstOrDefault();

					if (productionOrderRow != null)
					{
						productionOrderRow.IsClosed = true;
					}
				}

				dbContext.SaveChanges();
			}
		}

		/// <summary>
		/// Rewrites the counterpart part of a transaction header from a local supplier or customer.
		/// It clears the opposite side and copies payment method, deadline, carriage type and
		/// transport type. The entity's Discount2 goes into the document's discount1; a missing
		/// value becomes zero. Any other entity type, including null, leaves the model unchanged.
		/// </summary>
		private static async Task _setTrayAssemblyInboundHeaderInfos(ProductTransactionObjectModel trayAssemblyInbound, object entity)
		{
			if (entity is Supplier supplier)
			{
				trayAssemblyInbound.customer = null;
				trayAssemblyInbound.supplier = SupplierMelsaNexParser.Encode(supplier);
				trayAssemblyInbound.paymentMethod = PaymentMethodMelsaNexParser.Encode(supplier.PaymentMethod);
				trayAssemblyInbound.deadline = DeadlineMelsaNexParser.Encode(supplier.Deadline);
				trayAssemblyInbound.carriageType = CarriageTypeMelsaNexParser.Encode(supplier.CarriageType);
				trayAssemblyInbound.transportType = TransportTypeMelsaNexParser.Encode(supplier.TransportType);
				trayAssemblyInbound.discount1 = supplier.Discount2.GetValueOrDefault();
			}
			else if (entity is Customer customer)
			{
				trayAssemblyInbound.supplier = null;
				trayAssemblyInbound.customer = CustomerMelsaNexParser.Encode(customer);
				trayAssemblyInbound.paymentMethod = PaymentMethodMelsaNexParser.Encode(customer.PaymentMethod);
				trayAssemblyInbound.deadline = DeadlineMelsaNexParser.Encode(customer.Deadline);
				trayAssemblyInbound.carriageType = CarriageTypeMelsaNexParser.Encode(customer.CarriageType);
				trayAssemblyInbound.transportType = TransportTypeMelsaNexParser.Encode(customer.TransportType);
				trayAssemblyInbound.discount1 = customer.Discount2.GetValueOrDefault();

				// Only the customer branch clears the carrier; the supplier branch keeps whatever
				// carrier the remote record had.
				trayAssemblyInbound.carrier = null;
			}
		}

		/// <summary>
		/// Collects product codes and order document numbers from every order a row refers to: the
		/// delivery's sales order row, the delivery's production order row, and the row's own
		/// production order row. Duplicates are removed before storing. For example, two rows
		/// delivering against the same sales order add its document number twice, but it is fetched
		/// once.
		/// </summary>
		private static async Task _storeProductsAndOrders(ProductTransactionObjectModel offToTrayAssembly, Customer invoiceCustomer = null)
		{
			List<string> productCodes = new List<string>();
			List<string> orderDocumentNumbers = new List<string>();

			foreach (var x in offToTrayAssembly.productTransactionRows)
			{
				if (x.delivery != null)
				{
					if (x.delivery.salesOrderRow != null)
					{
						orderDocumentNumbers.Add(x.delivery.salesOrderRow.order.documentNumber);
						productCodes.Add(x.delivery.salesOrderRow.product.code);
					}	

					if(x.delivery.productionOrderRow != null)
					{
						orderDocumentNumbers.Add(x.delivery.productionOrderRow.order.documentNumber);
						productCodes.Add(x.delivery.productionOrderRow.product.code);
					}
				}

				if(x.productionOrderRow != null)
				{
					orderDocumentNumbers.Add(x.productionOrderRow.order.documentNumber);
					productCodes.Add(x.productionOrderRow.product.code);
				}
			}

			productCodes = productCodes.Distinct().ToList();
			orderDocumentNumbers = orderDocumentNumbers.Distinct().ToList();

			// Products are stored before orders, so the BOMs exist locally when the orders that
			// reference them are decoded.
			await _storeProducts(productCodes, invoiceCustomer);
			await _storeOrders(orderDocumentNumbers, invoiceCustomer);
		}

		/// <summary>
		/// Fetches all BOMs whose code is in the list in one request, one code filter per entry. It
		/// then decodes and stores each on a worker thread, passing the optional invoice customer
		/// to the store step.
		/// </summary>
		private static async Task _storeProducts(List<string> productCodes, Customer invoiceCustomer = null)
		{
			var requestFilters = productCodes.Select(x => new DynaConnect.CDM.Objects.RequestFilter("code", x)).ToList();
			var boms = await DynaConnect.CDM.Requests.Api.TryGetManyBoms(requestFilters);
			await Task.Run(() =>
			{
				foreach (var x in boms)
				{
					BomMelsaNexParser.Store(BomMelsaNexParser.Decode(x), invoiceCustomer);
				}
			});
		}

		/// <summary>
		/// Same pattern as _storeProducts, with one document number filter per entry. Each fetched
		/// order is decoded with the extra flag set to true before being stored with the optional
		/// invoice customer.
		/// </summary>
		private static async Task _storeOrders(List<string> orderDocumentNumbers, Customer invoiceCustomer = null)
		{
			var requestFilters = orderDocumentNumbers.Select(x => new DynaConnect.CDM.Objects.RequestFilter("documentNumber", x)).ToList();
			var orders = await DynaConnect.CDM.Requests.Orders.Helper.GetMany(requestFilters);
			await Task.Run(() =>
			{
				foreach (OrderObjectModel x in orders)
				{
					OrderMelsaNexParser.Store(OrderMelsaNexParser.Decode(x, true), invoiceCustomer);
				}
			});
		}

		/// <summary>
		/// Imports a tray assembly outbound on the main ERP as up to three local documents. The
		/// first is an incoming transaction from the tray supplier. After it come a sales outbound
		/// and an invoiced outbound, both built from the same remote record, whose rows are split
		/// between them. The result is ordered incoming, outbound, invoiced, skipping zeros; for
		/// example ids 51, 52 and 0 give [51, 52]. When both outbound ids are zero, the list is
		/// emptied, although the incoming document stays stored.
		/// </summary>
		public static async Task<List<int>> ImportInFromTrayAssembly(ProductTransactionObjectModel trayAssemblyOutbound, int transactionTypeId)
		{
			List<int> productTransactionIds = new List<int>();

			// A zero id means the remote record was missing or some row had no matching local
			// production order row. The outbound imports are then not attempted.
			var inProductTransactionId = await _importInFromTrayAssembly(trayAssemblyOutbound._id, transactionTypeId);
			if (MathExtensions.IsNullOrZero(inProductTransactionId))
			{
				return productTransactionIds;
			}

			productTransactionIds.Add(inProductTransactionId);

			// Each outbound import fetches the remote record again, so each can remove rows from
			// its own copy. Together they send every row to exactly one of the two documents.
			var outboundProductTransactionId = await _importTrayAssemblyOutbound(trayAssemblyOutbound._id);
			var invoicedOutboundProductTransactionId = await _importTrayAssemblyInvoicedOutbound(trayAssemblyOutbound._id);

			if (MathExtensions.IsNullOrZero(outboundProductTransactionId) && MathExtensions.IsNullOrZero(invoicedOutboundProductTransactionId))
			{
				productTransactionIds.Clear();
				return productTransactionIds;
			}

			if (MathExtensions.IsNullOrZero(outboundProductTransactionId) == false)
			{
				productTransactionIds.Add(outboundProductTransactionId);
			}

			if (MathExtensions.IsNullOrZero(invoicedOutboundProductTransactionId) == false)
			{
				productTransactionIds.Add(invoicedOutboundProductTransactionId);
			}

			return productTransactionIds;
		}

		/// <summary>
		/// Builds the local incoming document. It takes the remote outbound, swaps the customer for
		/// the tray supplier named by trayAssemblyCode, and turns each row's delivery link into the
		/// local production order row whose row number and order document number match the
		/// delivery's sales order row. If any row has no match, the method returns 0 before
		/// anything is stored. Assembled rows are priced at the tray's assembly cost plus
		/// transport.
		/// </summary>
		private static async Task<int> _importInFromTrayAssembly(string _id, int transactionTypeId)
		{
			var inFromTrayAssembly = await DynaConnect.CDM.Requests.ProductTransactions.Helper.TryGet(_id);
			if (inFromTrayAssembly != null)
			{
				using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					dbContext.Configuration.LazyLoadingEnabled = true;

					if (inFromTrayAssembly.state != null)
					{
						// The state name is overwritten with a fixed literal whenever the remote
						// record has a state.
						inFromTrayAssembly.state.name = "Emesso";
					}

					var transactionType = await dbContext.TransactionTypes.Where(x => x.Id == transactionTypeId).FirstAsync();
					inFromTrayAssembly.transactionType = TransactionTypeMelsaNexParser.Encode(transactionType);
					inFromTrayAssembly.deposit = await _getSettingDepositObjectModel(dbContext);

					// The remote customer's local id is read before the customer is cleared from
					// the header, because the assembly price lookup below needs it. No match
					// yields 0.
					var customerId = await dbContext.Customers.Where(x => x.Code == inFromTrayAssembly.customer.code && x.IsDeleted == false).Select(x => x.Id).FirstOrDefaultAsync();
					inFromTrayAssembly.customer = null;
					inFromTrayAssembly.issueDate = DateTime.Today;

					// Entity Framework's FirstAsync throws when no supplier carries the tray code,
					// so an unknown tray aborts the import with an exception.
					var supplier = await dbContext.Suppliers.Where(x => x.Code == inFromTrayAssembly.trayAssemblyCode).FirstAsync();
					inFromTrayAssembly.supplier = SupplierMelsaNexParser.Encode(supplier);
					inFromTrayAssembly.paymentMethod = PaymentMethodMelsaNexParser.Encode(supplier.PaymentMethod);
					inFromTrayAssembly.deadline = DeadlineMelsaNexParser.Encode(supplier.Deadline);
					inFromTrayAssembly.carriageType = CarriageTypeMelsaNexParser.Encode(supplier.CarriageType);
					inFromTrayAssembly.transportType = TransportTypeMelsaNexParser.Encode(supplier.TransportType);
					inFromTrayAssembly.discount1 = supplier.Discount2.GetValueOrDefault();
					inFromTrayAssembly.discount2 = default(decimal);
					// The holder deposit is the supplier's own deposit. The receiving deposit
					// comes from settings.
					inFromTrayAssembly.holderDeposit = DepositMelsaNexParser.Encode(supplier.Deposit);

					foreach (var productTransactionRowObjectModel in inFromTrayAssembly.productTransactionRows)
					{
						// Rows are matched by the sales order row's number and the order's
						// document number, taken from the remote delivery, against local
						// production order rows.
						var productionOrderRow = await dbContext.ProductionOrderRows.Where(x => x.RowNumber == productTransactionRowObjectModel.delivery.salesOrderRow.rowNumber && x.Order.DocumentNumber == productTransactionRowObjectModel.delivery.salesOrderRow.order.documentNumber).FirstOrDefaultAsync();
						if (productionOrderRow == null)
							return 0;

						productTransactionRowObjectModel.productionOrderRow = ProductionOrderRowMelsaNexParser.Encode(productionOrderRow);
						productTransactionRowObjectModel.delivery = null;

						// Because issueDate was set to today above, the price date here is always
						// today. Non-assembled rows keep their remote values.
						if (productTransactionRowObjectModel.isAssembled)
						{
							var price = await GetAssemblyPriceAsync(dbContext, supplier.Id, customerId, productTransactionRowObjectModel.product.code, inFromTrayAssembly.issueDate ?? inFromTrayAssembly.documentDate, true);
							productTransactionRowObjectModel.valuePerUnit = price;
							productTransactionRowObjectModel.invoiceValuePerUnit = price;
						}
					}

					var productTransaction = await Task.Run(() => ProductTransactionMelsaNexParser.Store(inFromTrayAssembly));

					// AuthorSupplierId is set to the stored transaction's own supplier through
					// this context, then saved.
					var savedTransaction = await dbContext.ProductTransactions.Where(x => x.Id == productTransaction.Id).FirstOrDefaultAsync();
					if (savedTransaction != null)
					{
						savedTransaction.AuthorSupplierId = savedTransaction.SupplierId;
						await dbContext.SaveChangesAsync();
					}

					return productTransaction.Id;
				}
			}

			return 0;
		}

		/// <summary>
		/// Builds the sales outbound part of a tray assembly outbound. It drops rows whose sales
		/// order has an advance invoice type and belongs to the same customer, since those go to
		/// the invoiced outbound. If any rows remain, it stores them under the local
		/// TrayAssemblyOutbound transaction type and the local customer. It then reprices each
		/// stored row and copies its discounts. It returns 0 when the record is missing or no row
		/// remains.
		/// </summary>
		private static async Task<int> _importTrayAssemblyOutbound(string _id)
		{
			var productTransactionObjectModel = await DynaConnect.CDM.Requests.ProductTransactions.Helper.TryGet(_id);
			if (productTransactionObjectModel != null)
			{
				if (productTransactionObjectModel.state != null)
				{
					productTransactionObjectModel.state.name = "Emesso";
				}

				// ToList takes a snapshot, so rows can be removed from the live collection while
				// iterating.
				foreach (var productTransactionRowObjectModel in productTransactionObjectModel.productTransactionRows.ToList())
				{
					if (productTransactionRowObjectModel.delivery.salesOrderRow.advanceInvoiceType != null 
						&& productTransactionRowObjectModel.delivery.salesOrderRow.order.customer.code == productTransactionObjectModel.customer.code)
					{
						productTransactionObjectModel.productTransactionRows.Remove(productTransactionRowObjectModel);
					}
				}

				if (productTransactionObjectModel.productTransactionRows.Any())
				{
					using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						dbContext.Configuration.LazyLoadingEnabled = true;

						var customer = await dbContext.Customers.Where(x => x.Code == productTransactionObjectModel.customer.code && x.IsDeleted == false).FirstAsync();

						int trayAssemblyOutbound = (int)TrayAssemblyActionType.TrayAssemblyOutbound;

						var transactionType = await dbContext.TransactionTypes.Where(x => x.TrayAssemblyActionType == trayAssemblyOutbound).FirstOrDefaultAsync();

						productTransactionObjectModel.transactionType = TransactionTypeMelsaNexParser.Encode(transactionType);
						productTransactionObjectModel.customer = CustomerMelsaNexParser.Encode(customer);
						productTransactionObjectModel.deposit = await _getSettingDepositObjectModel(dbContext);
						// Clearing issueDate here also means the later price date, issueDate ??
						// documentDate, resolves to the remote documentDate.
						productTransactionObjectModel.issueDate = null;

						var salesProductTransaction = await Task.Run(() => ProductTransactionMelsaNexParser.Store(productTransactionObjectModel));

						var savedTransaction = await dbContext.ProductTransactions.Where(x => x.Id == salesProductTransaction.Id).FirstOrDefaultAsync();
						if (savedTransaction != null)
						{
							var supplier = await dbContext.Suppliers.Where(x => x.Code == productTransactionObjectModel.trayAssemblyCode && x.IsDeleted == false).FirstAsync();
							savedTransaction.AuthorSupplierId = supplier.Id;
						}

						// The stored rows are reloaded through this context, so every change made
						// below is tracked and saved by the single SaveChangesAsync at the end.
						var productTransactionRows = await dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == salesProductTransaction.Id).ToListAsync();
						foreach (ProductTransactionRow productTransactionRow in productTransactionRows)
						{
							// A closed transaction row also closes the sales order row behind its
							// delivery, when one exists.
							if (productTransactionRow.IsClosed)
							{
								var salesOrderRow = dbContext.Deliveries.Where(x => x.Id == productTransactionRow.DeliveryId).Select(x => x.SalesOrderRow).FirstOrDefault();
								if (salesOrderRow != null)
								{
									salesOrderRow.IsClosed = true;
								}
							}

							// The price starts as the sales price: the order row price when it is
							// fixed and the customers match, otherwise the catalog lot price.
							var price = await GetSalesPriceAsync(dbContext, productTransactionRow);

							// For rows the tray did not assemble, the tray's assembly cost
							// including transport is taken off the sales price. For example, a
							// sales price of 10 and a cost of 3 give 7. Assembled rows keep the
							// full sales price.
							if (productTransactionRow.IsAssembled == false)
							{
								var trayAssemblyAssemblyCost = await GetAssemblyPriceAsync(
									dbContext: dbContext,
									supplierCode: productTransactionObjectModel.trayAssemblyCode,
									traySupplierId: null,
									trayInvoiceCustomerId: null,
									customerId: salesProductTransaction.CustomerId,
									productId: productTransactionRow.ProductId,
									documentDate: productTransactionObjectModel.issueDate ?? productTransactionObjectModel.documentDate,
									addTransportCost: true
								);

								price = price - trayAssemblyAssemblyCost;
							}

							productTransactionRow.ValuePerUnit = price;
							productTransactionRow.InvoiceValuePerUnit = price;

							// Row discounts are copied from the sales order row behind the
							// delivery. Without one, the stored discounts stay as they are.
							var salesOrderRowVariablePrice = dbContext.Deliveries.Where(x => x.Id == productTransactionRow.DeliveryId).Include("SalesOrderRow").Select(x => x.SalesOrderRow).FirstOrDefault();

							if (salesOrderRowVariablePrice != null)
							{
								productTransactionRow.Discount1 = salesOrderRowVariablePrice.RowDiscount1;
								productTransactionRow.Discount2 = salesOrderRowVariablePrice.RowDiscount2;
							}
						}

						// One save persists the author supplier, the closed flags, the prices and
						// the discounts together.
						await dbContext.SaveChangesAsync();

						return salesProductTransaction.Id;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Mirror of _importTrayAssemblyOutbound for advance-invoiced rows. It keeps only rows
		/// whose sales order has an advance invoice type and belongs to the transaction's customer,
		/// and stores them under the TrayAssemblyInvoicedOutbound type. The deduction for
		/// non-assembled rows leaves out transport cost and is dated from the stored transaction
		/// rather than from the remote model.
		/// </summary>
		private static async Task<int> _importTrayAssemblyInvoicedOutbound(string _id)
		{
			var productTransactionObjectModel = await DynaConnect.CDM.Requests.ProductTransactions.Helper.TryGet(_id);
			if (productTransactionObjectModel != null)
			{
				if (productTransactionObjectModel.state != null)
				{
					productTransactionObjectModel.state.name = "Emesso";
				}

				// The two checks together keep exactly the rows the outbound import dropped. Rows
				// without an advance invoice type, and rows with one whose order customer differs,
				// are removed here.
				foreach (var productTransactionRowObjectModel in productTransactionObjectModel.productTransactionRows.ToList())
				{
					if (productTransactionRowObjectModel.delivery.salesOrderRow.advanceInvoiceType == null)
					{
						productTransactionObjectModel.productTransactionRows.Remove(productTransactionRowObjectModel);
					}

					if (productTransactionRowObjectModel.delivery.salesOrderRow.advanceInvoiceType != null 
						&& productTransactionRowObjectModel.delivery.salesOrderRow.order.customer.code != productTransactionObjectModel.customer.code)
					{
						productTransactionObjectModel.productTransactionRows.Remove(productTransactionRowObjectModel);
					}
				}

				if (productTransactionObjectModel.productTransactionRows.Any())
				{
					using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						dbContext.Configuration.LazyLoadingEnabled = true;

						var customer = await dbContext.Customers.Where(x => x.Code == productTransactionObjectModel.customer.code && x.IsDeleted == false).FirstAsync();

						int trayAssemblyInvoicedOutbound = (int)TrayAssemblyActionType.TrayAssemblyInvoicedOutbound;

						var transactionType = await dbContext.TransactionTypes.Where(x => x.TrayAssemblyActionType == trayAssemblyInvoicedOutbound).FirstOrDefaultAsync();

						productTransactionObjectModel.transactionType = TransactionTypeMelsaNexParser.Encode(transactionType);
						productTransactionObjectModel.customer = CustomerMelsaNexParser.Encode(customer);
						productTransactionObjectModel.deposit = await _getSettingDepositObjectModel(dbContext);
						productTransactionObjectModel.issueDate = null;

						var salesProductTransaction = await Task.Run(() => ProductTransactionMelsaNexParser.Store(productTransactionObjectModel));

						var savedTransaction = await dbContext.ProductTransactions.Where(x => x.Id == salesProductTransaction.Id).FirstOrDefaultAsync();
						if (savedTransaction != null)
						{
							var supplier = await dbContext.Suppliers.Where(x => x.Code == productTransactionObjectModel.trayAssemblyCode && x.IsDeleted == false).FirstAsync();
							savedTransaction.AuthorSupplierId = supplier.Id;
						}

						var productTransactionRows = await dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == salesProductTransaction.Id).ToListAsync();
						foreach (ProductTransactionRow productTransactionRow in productTransactionRows)
						{
							if (productTransactionRow.IsClosed)
							{
								var salesOrderRow = dbContext.Deliveries.Where(x => x.Id == productTransactionRow.DeliveryId).Select(x => x.SalesOrderRow).FirstOrDefault();
								if (salesOrderRow != null)
								{
									salesOrderRow.IsClosed = true;
								}
							}

							var price = await GetSalesPriceAsync(dbContext, productTransactionRow);

							// Unlike the outbound import, addTransportCost is false, so only the
							// assembly cost is subtracted.
							if (productTransactionRow.IsAssembled == false)
							{
								var trayAssemblyAssemblyCost = await GetAssemblyPriceAsync(
									dbContext: dbContext,
									supplierCode: productTransactionObjectModel.trayAssemblyCode,
									traySupplierId: null,
									trayInvoiceCustomerId: null,
									customerId: salesProductTransaction.CustomerId,
									productId: productTransactionRow.ProductId,
									documentDate: salesProductTransaction.IssueDate ?? salesProductTransaction.DocumentDate,
									addTransportCost: false
								);

								price -= trayAssemblyAssemblyCost;
							}

							productTransactionRow.ValuePerUnit = price;
							productTransactionRow.InvoiceValuePerUnit = price;

							var salesOrderRowVariablePrice = dbContext.Deliveries.Where(x => x.Id == productTransactionRow.DeliveryId).Include("SalesOrderRow").Select(x => x.SalesOrderRow).FirstOrDefault();

							if (salesOrderRowVariablePrice != null)
							{
								productTransactionRow.Discount1 = salesOrderRowVariablePrice.RowDiscount1;
								productTransactionRow.Discount2 = salesOrderRowVariablePrice.RowDiscount2;
							}
						}

						await dbContext.SaveChangesAsync();

						return salesProductTransaction.Id;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Runs the code-based GetAssemblyPrice on a thread pool thread, using the caller's
		/// context.
		/// </summary>
		public static async Task<decimal> GetAssemblyPriceAsync(ErpDatabaseContainer dbContext, string supplierCode, int? traySupplierId, int? trayInvoiceCustomerId, int? customerId, int productId, DateTime documentDate, bool addTransportCost = true)
		{
			return await Task.Run(() => GetAssemblyPrice(dbContext, supplierCode, traySupplierId, trayInvoiceCustomerId, customerId, productId, documentDate, addTransportCost));
		}

		/// <summary>
		/// Resolves a supplier by code and a product code by id, then prices the product. On a main
		/// ERP it makes one lookup. On a tray assembly installation it tries several suppliers in
		/// turn and returns the first non-zero price: the coded supplier, then traySupplierId, then
		/// the suppliers matching the invoice customer. If all are zero, the last price tried is
		/// returned, which is zero.
		/// </summary>
		public static decimal GetAssemblyPrice(ErpDatabaseContainer dbContext, string supplierCode, int? traySupplierId, int? trayInvoiceCustomerId, int? customerId, int productId, DateTime documentDate, bool addTransportCost = true)
		{
			// Both lookups fall back to default values when nothing matches: 0 for the supplier
			// id, null for the product code.
			var supplierId = dbContext.Suppliers.Where(x => x.Code == supplierCode && x.IsDeleted == false).Select(x => x.Id).FirstOrDefault();
			var productCode = dbContext.Products.Where(x => x.Id == productId).Select(x => x.Code).FirstOrDefault();

			if (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly)
			{
				var price = GetAssemblyPrice(dbContext, supplierId, customerId, productCode, documentDate, addTransportCost);

				// The traySupplierId fallback runs only after the coded supplier priced at zero,
				// and only when an id was passed.
				if(MathExtensions.IsNullOrZero(price) == false)
				{
					return price;
				}
				else if(traySupplierId.IsNullOrZero() == false)
				{
					price = GetAssemblyPrice(dbContext, traySupplierId.Value, customerId, productCode, documentDate, addTransportCost);

					if (MathExtensions.IsNullOrZero(price) == false)
					{
						return price;
					}
				}

				// The invoice customer is mapped to suppliers first by its private code as
				// supplier code. If none is found, it is mapped by VAT number. Each non-deleted
				// match is tried in query order until one yields a non-zero price.
				if (trayInvoiceCustomerId.IsNullOrZero() == false)
				{
					var invoiceCustomer = dbContext.Customers.Where(x => x.Id == trayInvoiceCustomerId.Value).Select(x => new { x.VatNumber, x.PrivateCode }).FirstOrDefault();
					var suppliersToSearch = dbContext.Suppliers.Where(x => x.Code == invoiceCustomer.PrivateCode && x.IsDeleted == false).Select(x => x.Id).ToList();
					
					if(suppliersToSearch.Any() == false)
					{
						suppliersToSearch = dbContext.Suppliers.Where(x => x.VatNumber == invoiceCustomer.VatNumber && x.IsDeleted == false).Select(x => x.Id).ToList();
					}

					foreach (var s in suppliersToSearch)
					{
						price = GetAssemblyPrice(dbContext, s, customerId, productCode, documentDate, addTransportCost);
						if (MathExtensions.IsNullOrZero(price) == false)
						{
							return price;
						}
					}
				}
				
				return price;
			}

			return GetAssemblyPrice(dbContext, supplierId, customerId, productCode, documentDate, addTransportCost);
		}

		public static async Task<decimal> GetAssemblyPriceAsync(ErpDatabaseContainer dbContext, int supplierId, int? customerId, string productCode, DateTime documentDate, bool addTransportCost = true)
		{
			return await Task.Run(() => GetAssemblyPrice(dbContext, supplierId, customerId, productCode, documentDate, addTransportCost));
		}

		/// <summary>
		/// Prices one product for one supplier and customer at a date. When a non-deleted BOM has
		/// this product code, its tool family and BOM product feed the cost tables. Otherwise the
		/// product is priced directly, with no tool family. When addTransportCost is true the
		/// transport cost is added; for example, an assembly cost of 2.50 and a transport cost of
		/// 0.40 give 2.90.
		/// </summary>
		public static decimal GetAssemblyPrice(ErpDatabaseContainer dbContext, int supplierId, int? customerId, string productCode, DateTime documentDate, bool addTransportCost = true)
		{
			var bom = dbContext.Boms
				.Where(x => x.Code == productCode && x.IsDeleted == false)
				.Include("BomComponents.BomRouting.BomRoutingMaterials")
				.FirstOrDefault();

			//componenti assemblati
			if (bom != null)
			{
				// The tool family is derived from the BOM with its components, routings and
				// routing materials loaded by the Include above.
				var tool = BomModel.GetToolFamilyIdFromBom(bom, dbContext);
				var assemblyCost = TrayAssemblyCostModel.GetAssemblyCost(supplierId, customerId, tool, bom.ProductId, dbContext, documentDate);

				if (addTransportCost)
				{
					var transportCost = TrayAssemblyCostModel.GetTransportCost(supplierId, customerId, tool, bom.ProductId, dbContext, documentDate);
					return transportCost + assemblyCost;
				}
				else
				{
					return assemblyCost;
				}
			}
			else
			{
				//semilavorati
				var productId = dbContext.Products.Where(x => x.Code == productCode).Select(x => x.Id).FirstOrDefault();
				// The product id is looked up by code. No match yields 0, which is passed on to
				// the cost tables unchanged.
				var assemblyCost = TrayAssemblyCostModel.GetAssemblyCost(supplierId, customerId, null, productId, dbContext, documentDate);

				if (addTransportCost)
				{
					var transportCost = TrayAssemblyCostModel.GetTransportCost(supplierId, customerId, null, productId, dbContext, documentDate);
					return transportCost + assemblyCost;
				}
				else
				{
					return assemblyCost;
				}
			}
		}

		#region COMMON
		/// <summary>
		/// This synchronous version returns the order price, or the catalog price when the order
		/// price is zero.
		/// </summary>
		public static decimal GetSalesPrice(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
		{
			decimal price = 0M;
			decimal quantity = 0M;

			// The sales order row is found in one of three ways: through loaded navigation
			// properties, by querying SalesOrderRows when only the delivery is loaded, or through
			// Deliveries when the delivery is not loaded. A row with no delivery keeps price and
			// quantity at zero.
			if (productTransactionRow.DeliveryId.IsNullOrZero() == false)
			{
				if (productTransactionRow.Delivery != null)
				{
					if (productTransactionRow.Delivery.SalesOrderRow != null)
					{
						price = productTransactionRow.Delivery.SalesOrderRow.Price;
						quantity = productTransactionRow.Delivery.SalesOrderRow.Quantity;
					}
					else
					{
						var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == productTransactionRow.Delivery.SalesOrderRowId).FirstOrDefault();
						price = salesOrderRow?.Price ?? 0;
						quantity = salesOrderRow?.Quantity ?? 0;
					}
				}
				else
				{
					var salesOrderRow = dbContext.Deliveries.Where(x => x.Id == productTransactionRow.DeliveryId).Select(x => x.SalesOrderRow).FirstOrDefault();
					price = salesOrderRow?.Price ?? 0;
					quantity = salesOrderRow?.Quantity ?? 0;
				}
			}

			// The catalog lookup uses the transaction's customer, destination, currency (0 when
			// null), product and the order quantity, with the document date as both dates. For
			// example, a delivery whose order row price is 0 and quantity 40 is priced from the
			// catalog lot matching 40 units.
			if (MathExtensions.IsNullOrZero(price))
			{
				return SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(
					(int)productTransactionRow.ProductTransaction.CustomerId,
					productTransactionRow.ProductTransaction.DestinationId,
					productTransactionRow.ProductTransaction.CurrencyId ?? 0,
					productTransactionRow.ProductId,
					quantity,
					out _,
					productTransactionRow.ProductTransaction.DocumentDate,
					productTransactionRow.ProductTransaction.DocumentDate,
					dbContext
				);
			}

			return price;
		}

		/// <summary>
		/// Loads the row with its transaction and its delivery's sales order row eagerly, so the
		/// priced overload can take the in-memory path without more queries.
		/// </summary>
		public static async Task<decimal> GetSalesPriceAsync(ErpDatabaseContainer dbContext, int productTransactionRowId)
		{
			var productTransactionRow = dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRowId).Include("ProductTransaction").Include("Delivery.SalesOrderRow").FirstOrDefault();
			var price = await GetSalesPriceAsync(dbContext, productTransactionRow);
			return price;
		}

		/// <summary>
		/// Same lookup as GetSalesPrice, with two more reasons to drop the order price: the order
		/// row is marked as variable price, or the order's customer differs from the transaction's
		/// customer. For example, an order row at 12 for customer 7 is kept for a transaction of
		/// customer 7, but a transaction of customer 9 gets the catalog lot price instead.
		/// </summary>
		public static async Task<decimal> GetSalesPriceAsync(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
		{
			return await Task.Run(() =>
			{
				decimal price = 0M;
				decimal quantity = 0M;
				bool isVariablePrice = false;

				var salesOrderId = 0;

				if (productTransactionRow.DeliveryId.IsNullOrZero() == false)
				{
					if (productTransactionRow.Delivery != null)
					{
						if (productTransactionRow.Delivery.SalesOrderRow != null)
						{
							price = productTransactionRow.Delivery.SalesOrderRow.Price;
							quantity = productTransactionRow.Delivery.SalesOrderRow.Quantity;
							isVariablePrice = productTransactionRow.Delivery.SalesOrderRow.IsVariablePrice;
							salesOrderId = productTransactionRow.Delivery.SalesOrderRow.SalesOrderId;
						}
						else
						{
							var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == productTransactionRow.Delivery.SalesOrderRowId).FirstOrDefault();
							price = salesOrderRow?.Price ?? 0;
							quantity = salesOrderRow?.Quantity ?? 0;
							isVariablePrice = salesOrderRow?.IsVariablePrice ?? false;
							salesOrderId = salesOrderRow?.SalesOrderId ?? 0;
						}
					}
					else
					{
						var salesOrderRow = dbContext.Deliveries.Where(x => x.Id == productTransactionRow.DeliveryId).Select(x => x.SalesOrderRow).FirstOrDefault();
						price = salesOrderRow?.Price ?? 0;
						quantity = salesOrderRow?.Quantity ?? 0;
						isVariablePrice = salesOrderRow?.IsVariablePrice ?? false;
						salesOrderId = salesOrderRow?.SalesOrderId ?? 0;
					}
				}

				// When no order is found, or there is no delivery, the customer id is 0. That
				// never equals a real transaction customer, so such rows always fall back to the
				// catalog.
				var salesOrderCustomerId = dbContext.Orders.Where(x => x.Id == salesOrderId).Select(x => x.CustomerId).DefaultIfEmpty(0).FirstOrDefault();

				if (isVariablePrice || productTransactionRow.ProductTransaction.CustomerId.Value != salesOrderCustomerId)
				{
					price = default(decimal);
				}

				if (MathExtensions.IsNullOrZero(price))
				{
					return SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(
										(int)productTransactionRow.ProductTransaction.CustomerId,
										productTransactionRow.ProductTransaction.DestinationId,
										productTransactionRow.ProductTransaction.CurrencyId ?? 0,
										productTransactionRow.ProductId,
										quantity,
										out _,
										productTransactionRow.ProductTransaction.DocumentDate,
										productTransactionRow.ProductTransaction.DocumentDate,
										dbContext
					);
				}

				return price;
			});
		}
		#endregion COMMON

		/// <summary>
		/// Imports a tray assembly purchase on the main ERP as two local documents: a purchase
		/// return from the tray supplier, then a sale back to the tray customer. It returns both
		/// ids in that order. It does nothing unless a customer has the tray code as its private
		/// code. If the second document fails, the list is emptied, but the first stays stored.
		/// </summary>
		public static async Task<List<int>> ImportPurchaseFromTrayAssembly(ProductTransactionObjectModel trayAssemblyPurchase, int transactionTypeId)
		{
			List<int> productTransactionIds = new List<int>();

			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// This short-lived context serves only the existence check; each import step opens
				// its own.
				var customer = await dbContext.Customers.Where(x => x.PrivateCode == trayAssemblyPurchase.trayAssemblyCode).FirstOrDefaultAsync();
				if (customer == null)
				{
					return productTransactionIds;
				}
			}

			var inPurchaseProductTransactionId = await _importPurchaseReturnFromTrayAssembly(trayAssemblyPurchase._id, transactionTypeId);
			if (MathExtensions.IsNullOrZero(inPurchaseProductTransactionId))
			{
				return productTransactionIds;
			}

			productTransactionIds.Add(inPurchaseProductTransactionId);

			var outboundProductTransactionId = await _importTrayAssemblyPurchase(trayAssemblyPurchase._id);
			if (MathExtensions.IsNullOrZero(outboundProductTransactionId))
			{
				productTransactionIds.Clear();
				return productTransactionIds;
			}

			if (MathExtensions.IsNullOrZero(outboundProductTransactionId) == false)
			{
				productTransactionIds.Add(outboundProductTransactionId);
			}

			return productTransactionIds;
		}

		/// <summary>
		/// Builds the local incoming purchase document from the remote record. The header comes
		/// from the tray supplier. Every row is linked to a local production order row and its
		/// values are zeroed. The deposit comes from the self-consumption purchase setting, falling
		/// back to the general deposit. If any row has no matching production order row, the method
		/// returns 0 before storing.
		/// </summary>
		private static async Task<int> _importPurchaseReturnFromTrayAssembly(string _id, int transactionTypeId)
		{
			var inFromTrayAssembly = await DynaConnect.CDM.Requests.ProductTransactions.Helper.TryGet(_id);
			if (inFromTrayAssembly != null)
			{
				using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					dbContext.Configuration.LazyLoadingEnabled = true;

					if (inFromTrayAssembly.state != null)
					{
						inFromTrayAssembly.state.name = "Emesso";
					}

					var transactionType = await dbContext.TransactionTypes.Where(x => x.Id == transactionTypeId).FirstAsync();
					inFromTrayAssembly.transactionType = TransactionTypeMelsaNexParser.Encode(transactionType);
					inFromTrayAssembly.deposit = await _getSettingDepositObjectModel(dbContext, true);
					inFromTrayAssembly.issueDate = DateTime.Today;

					var supplier = await dbContext.Suppliers.Where(x => x.Code == inFromTrayAssembly.trayAssemblyCode).FirstAsync();
					inFromTrayAssembly.supplier = SupplierMelsaNexParser.Encode(supplier);
					inFromTrayAssembly.paymentMethod = PaymentMethodMelsaNexParser.Encode(supplier.PaymentMethod);
					inFromTrayAssembly.deadline = DeadlineMelsaNexParser.Encode(supplier.Deadline);
					inFromTrayAssembly.carriageType = CarriageTypeMelsaNexParser.Encode(supplier.CarriageType);
					inFromTrayAssembly.transportType = TransportTypeMelsaNexParser.Encode(supplier.TransportType);
					inFromTrayAssembly.discount1 = supplier.Discount2.GetValueOrDefault();
					inFromTrayAssembly.discount2 = default(decimal);
					inFromTrayAssembly.holderDeposit = DepositMelsaNexParser.Encode(supplier.Deposit);

					foreach (var productTransactionRowObjectModel in inFromTrayAssembly.productTransactionRows)
					{
						ProductionOrderRow productionOrderRow = null;
						
						if(productTransactionRowObjectModel.productionOrderRow != null)
						{
							productionOrderRow = await dbContext.ProductionOrderRows.Where(x => x.RowNumber == productTransactionRowObjectModel.productionOrderRow.rowNumber && x.Order.DocumentNumber == productTransactionRowObjectModel.productionOrderRow.order.documentNumber).FirstOrDefaultAsync();
						}

						// When a row has both links, the delivery lookup runs second and overrides
						// the production order row lookup. A failed delivery lookup also replaces
						// an earlier match with null.
						if (productTransactionRowObjectModel.delivery != null)
						{
							productionOrderRow = await dbContext.ProductionOrderRows.Where(x => x.RowNumber == productTransactionRowObjectModel.delivery.salesOrderRow.rowNumber && x.Order.DocumentNumber == productTransactionRowObjectModel.delivery.salesOrderRow.order.documentNumber).FirstOrDefaultAsync();
						}

						if (productionOrderRow == null)
							return 0;

						productTransactionRowObjectModel.productionOrderRow = ProductionOrderRowMelsaNexParser.Encode(productionOrderRow);
						productTransactionRowObjectModel.delivery = null;

						// Purchase rows enter at zero value; only the sale document built
						// afterwards carries prices.
						productTransactionRowObjectModel.valuePerUnit = 0;
						productTransactionRowObjectModel.invoiceValuePerUnit = 0;
					}

					var productTransaction = await Task.Run(() => ProductTransactionMelsaNexParser.Store(inFromTrayAssembly));

					var savedTransaction = await dbContext.ProductTransactions.Where(x => x.Id == productTransaction.Id).FirstOrDefaultAsync();
					if (savedTransaction != null)
					{
						savedTransaction.AuthorSupplierId = savedTransaction.SupplierId;
						await dbContext.SaveChangesAsync();
					}

					return productTransaction.Id;
				}
			}

			return 0;
		}

		/// <summary>
		/// Builds the local sale to the tray. The local customer is the one whose private code is
		/// the tray code, the type is the local SaleToTrayAssembly type, and the supplier is
		/// cleared. Each stored row is priced at the plain sales price, with no assembly deduction.
		/// A missing transaction type returns 0 before storing. The author supplier is the live
		/// supplier with the tray code.
		/// </summary>
		private static async Task<int> _importTrayAssemblyPurchase(string _id)
		{
			var productTransactionObjectModel = await DynaConnect.CDM.Requests.ProductTransactions.Helper.TryGet(_id);
			if (productTransactionObjectModel != null)
			{
				if (productTransactionObjectModel.state != null)
				{
					productTransactionObjectModel.state.name = "Emesso";
				}

				if (productTransactionObjectModel.productTransactionRows.Any())
				{
					using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						dbContext.Configuration.LazyLoadingEnabled = true;
						var customer = await dbContext.Customers.Where(x => x.PrivateCode == productTransactionObjectModel.trayAssemblyCode).FirstAsync();

						int saleToTrayAssembly = (int)TrayAssemblyActionType.SaleToTrayAssembly;

						var transactionType = await dbContext.TransactionTypes.Where(x => x.TrayAssemblyActionType == saleToTrayAssembly).FirstOrDefaultAsync();
						if (transactionType == null)
						{
							return 0;
						}

						productTransactionObjectModel.transactionType = TransactionTypeMelsaNexParser.Encode(transactionType);
						productTransactionObjectModel.customer = CustomerMelsaNexParser.Encode(customer);
						productTransactionObjectModel.deposit = await _getSettingDepositObjectModel(dbContext, true);
						productTransactionObjectModel.issueDate = null;
						productTransactionObjectModel.supplier = null;

						var salesProductTransaction = await Task.Run(() => ProductTransactionMelsaNexParser.Store(productTransactionObjectModel));

						var savedTransaction = await dbContext.ProductTransactions.Where(x => x.Id == salesProductTransaction.Id).FirstOrDefaultAsync();
						if (savedTransaction != null)
						{
							var supplier = await dbContext.Suppliers.Where(x => x.Code == productTransactionObjectModel.trayAssemblyCode && x.IsDeleted == false).FirstAsync();
							savedTransaction.AuthorSupplierId = supplier.Id;
						}

						var productTransactionRows = await dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == salesProductTransaction.Id).ToListAsync();
						foreach (ProductTransactionRow productTransactionRow in productTransactionRows)
						{
							var price = await GetSalesPriceAsync(dbContext, productTransactionRow);

							productTransactionRow.ValuePerUnit = price;
							productTransactionRow.InvoiceValuePerUnit = price;
						}

						await dbContext.SaveChangesAsync();

						return salesProductTransaction.Id;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Imports a tray consumption as one local document. The transaction type comes from the id
		/// given, and the supplier is the one carrying the tray code. Unlike the other imports, the
		/// deposit is the supplier's own deposit, not a setting, and the machine is cleared. The
		/// stored id is returned in a list, or an empty list when the id is zero or the remote
		/// record is missing.
		/// </summary>
		public static async Task<List<int>> ImportTrayAssemblyConsumption(ProductTransactionObjectModel trayAssemblyConsumption, int transactionTypeId)
		{
			var newTrayAssemblyConsumption = await DynaConnect.CDM.Requests.ProductTransactions.Helper.TryGet(trayAssemblyConsumption._id);
			if (newTrayAssemblyConsumption != null)
			{
				using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					dbContext.Configuration.LazyLoadingEnabled = true;
					var transactionType = await dbContext.TransactionTypes.Where(x => x.Id == transactionTypeId).FirstAsync();
					newTrayAssemblyConsumption.transactionType = TransactionTypeMelsaNexParser.Encode(transactionType);
					newTrayAssemblyConsumption.machine = null;

					var supplier = await dbContext.Suppliers.Where(x => x.Code == newTrayAssemblyConsumption.trayAssemblyCode).FirstAsync();
					newTrayAssemblyConsumption.supplier = SupplierMelsaNexParser.Encode(supplier);
					newTrayAssemblyConsumption.deposit = DepositMelsaNexParser.Encode(supplier.Deposit);

					var db = await Task.Run(() => ProductTransactionMelsaNexParser.Store(newTrayAssemblyConsumption));
					var productTransaction = db;

					var savedTransaction = await dbContext.ProductTransactions.Where(x => x.Id == productTransaction.Id).FirstOrDefaultAsync();
					if (savedTransaction != null)
					{
						savedTransaction.AuthorSupplierId = savedTransaction.SupplierId;
						await dbContext.SaveChangesAsync();
					}

					if (MathExtensions.IsNullOrZero(productTransaction.Id) == false)
					{
						return new List<int> { productTransaction.Id };
					}
				}
			}

			return new List<int>();
		}

		/// <summary>
		/// Encodes the deposit named in application settings. Only when the flag is true is the
		/// self-consumption purchase code read first. When the flag is false, or when that code is
		/// an empty string, the general deposit code is read instead.
		/// </summary>
		private static async Task<DepositObjectModel> _getSettingDepositObjectModel(ErpDatabaseContainer dbContext, bool isTrayAssemblySelfConsumptionPurchase = false)
		{
			var depositCode = string.Empty;

			if (isTrayAssemblySelfConsumptionPurchase)
			{
				depositCode = AppSettings.GetValue<string>("TrayAssembly.TrayAssemblySelfConsumptionPurchaseCode");
			}

			if (depositCode == string.Empty)
			{
				depositCode = AppSettings.GetValue<string>("TrayAssembly.DepositCode");
			}

			// A code matching no deposit passes null to the encoder.
			var deposit = await dbContext.Deposits.Where(x => x.Code == depositCode).FirstOrDefaultAsync();

			return DepositMelsaNexParser.Encode(deposit);
		}
	}
}
