/*
 * Groups the selected consignment outbound rows and turns each group into a new outbound document.
 * LoadOutbounds first sets GroupingId from the customer's order admission rules. It then splits
 * and renumbers the groups by deposit, payment method, deadline, currency, discounts and VAT, and
 * fills OutboundProductTransactionItems. GenerateDocumentsCommand calls GenerateDocuments, which
 * saves one document per GroupingId with copies of the source rows inside a database transaction.
 * It invokes Callback when at least one document was saved.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using Notification.Wpf;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.ConsignmentStockManager;

public class ConsignmentStockManagerGroupingViewModel : BaseConsignmentStockManagerStepViewModel
{
	#region Commands

	private DelegateCommand _generateDocumentsCommand;
	/// <summary>
	/// Set while documents are being generated so that a second command run is ignored; it is
	/// cleared in finally even when generation throws.
	/// </summary>
	private bool _isGeneratingDocuments;
	public DelegateCommand GenerateDocumentsCommand =>
		_generateDocumentsCommand ?? (_generateDocumentsCommand = new DelegateCommand(async param =>
		{
			if (_isGeneratingDocuments)
			{
				return;
			}

			_isGeneratingDocuments = true;

			try
			{
				await GenerateDocuments();
			}
			catch (Exception ex)
			{
				// Each group commits in its own transaction, so documents saved before the
				// exception stay saved.
				NotificationAlertManager.Send(ex.Message, string.Empty, NotificationType.Error, "");
			}
			finally
			{
				_isGeneratingDocuments = false;
			}
		}));

	#endregion

	public Action Callback { get; set; }

	public ConsignmentStockManagerGroupingViewModel(ObservableCollection<ConsignmentStockOutboundProductTransactionRowItem> outboundProductTransactionItems, Action callback)
	{
		Callback = callback;
		// The load is started but not awaited, so the constructor returns before the rows are
		// grouped.
		LoadOutbounds(outboundProductTransactionItems);
	}


	public async Task LoadOutbounds(ObservableCollection<ConsignmentStockOutboundProductTransactionRowItem> outboundProductTransactionItems)
	{
		// Skips a load while one is running or when the input is empty; the empty check also keeps
		// First() below from throwing.
		if (IsLoading || !outboundProductTransactionItems.Any())
		{
			return;
		}

		// A token other than None marks a load still running, so its source is cancelled, disposed
		// and the field cleared before a new token is taken.
		if (_currentCancellationToken != CancellationToken.None)
		{
			CancellationTokenSource.Cancel();
			CancellationTokenSource.Dispose();
			_cancellationTokenSource = null;
		}

		SelectedOutboundProductTransactionItem = null;
		OutboundProductTransactionItems.Clear();

		Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = true);

		await Task.Delay(200);

		_currentCancellationToken = CancellationTokenSource.Token;

		try
		{
			// The customer rules come from the first item only; a null CustomerId becomes 0.
			int customerId = outboundProductTransactionItems.First().OutboundProductTransactionItem.CustomerId.GetValueOrDefault();

			using (var customerModel = new CustomerModel(customerId, DbContext))
			{
				// Only rows with SelectedQuantity above 0 are assigned. When several rule flags
				// are set, each later block overwrites the ids from an earlier one. Example: rows
				// of sales orders A, A, B get ids 1, 1, 2.
				if (customerModel.IsOrderAdmissionIdNoRules)
				{
					foreach (var item in outboundProductTransactionItems.Where(x => x.SelectedQuantity > 0))
					{
						item.GroupingId = 1;
					}
				}

				// Samo ista ponuda
				if (customerModel.IsOrderAdmissionIdSameOrder)
				{
					int groupingId = 1;

					foreach (var group in outboundProductTransactionItems.Where(x => x.SelectedQuantity > 0).GroupBy(x => x.SalesOrderId))
					{
						foreach (var item in group)
						{
							item.GroupingId = groupingId;
						}

						groupingId++;
					}
				}

				// Samo ista narudžba kupca
				if (customerModel.IsOrderAdmissionIdSameCustomerReference)
				{
					int groupingId = 1;

					foreach (var group in outboundProductTransactionItems.Where(x => x.SelectedQuantity > 0).GroupBy(x => x.OrderCustomerReference))
					{
						foreach (var item in group)
						{
							item.GroupingId = groupingId;
						}

						groupingId++;
					}
				}
			}

			// Rows that share a GroupingId but differ in any of the keyed fields land in separate
			// groups, renumbered 1..n in order of first appearance. Example: two rows with id 1 in
			// EUR and USD become ids 1 and 2. Rows with zero quantity are never added to the list.
			int groupingIdDefault = 1;

			foreach (var group in outboundProductTransactionItems.Where(x => x.SelectedQuantity > 0).GroupBy(x => new
			{
				x.GroupingId,
				x.OutboundProductTransactionItem.DepositId,
				x.OutboundProductTransactionItem.PaymentMethodId,
				x.OutboundProductTransactionItem.DeadlineId,
				x.OutboundProductTransactionItem.CurrencyId,
				x.OutboundProductTransactionItem.Discount1,
				x.OutboundProductTransactionItem.Discount2,
				x.VatId
			}).ToList())
			{
				foreach (var item in group.ToList())
				{
					item.GroupingId = groupingIdDefault;

					OutboundProductTransactionItems.Add(item);
				}

				groupingIdDefault++;
			}

			// Resetting to None marks the load as finished for the running check above.
			_currentCancellationToken = CancellationToken.None;

			Dispatcher.CurrentDispatcher.Invoke(() =>
			{
				IsLoading = false;

				NotifyPropertyChanged(nameof(OutboundProductTransactionItems));
			});
		}
		catch (Exception)
		{
			// On failure only the loading flag is cleared; the list may be partly filled and no
			// message is shown.
			Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = false);
		}
	}

	private async Task GenerateDocuments()
	{
		var productTransactions = new List<ProductTransaction>();

		// LoadOutbounds makes deposit, payment method, deadline, currency and discounts equal
		// within a group. Fields such as exchange rate, carriage and sales agents are taken from
		// the first row alone.
		foreach (var group in OutboundProductTransactionItems.GroupBy(x => x.GroupingId))
		{
			using (var outboundProductTransactionModel = new DynaOutboundProductTransactionModel(new ProductTransaction(), true, false))
			{
				outboundProductTransactionModel.Entity.TransactionTypeId = AppSettings.GetValue<int>("ConsignmentStock.TransactionTypeId");
				outboundProductTransactionModel.Entity.DocumentDate = DateTime.Today;
				outboundProductTransactionModel.CustomerId = group.First().OutboundProductTransactionItem.CustomerId;
				outboundProductTransactionModel.DepositId = group.First().OutboundProductTransactionItem.DepositId;
				outboundProductTransactionModel.Entity.PaymentMethodId = group.First().OutboundProductTransactionItem.PaymentMethodId;
				outboundProductTransactionModel.Entity.DeadlineId = group.First().OutboundProductTransactionItem.DeadlineId;
				outboundProductTransactionModel.Entity.CurrencyId = group.First().OutboundProductTransactionItem.CurrencyId;
				outboundProductTransactionModel.Entity.ExchangeRateValue = group.First().OutboundProductTransactionItem.ExchangeRateValue;
				outboundProductTransactionModel.Entity.CarriageTypeId = group.First().OutboundProductTransactionItem.CarriageTypeId;
				outboundProductTransactionModel.Entity.TransportTypeId = group.First().OutboundProductTransactionItem.TransportTypeId;
				outboundProductTransactionModel.Entity.DestinationId = group.First().OutboundProductTransactionItem.DestinationId;
				outboundProductTransactionModel.Entity.SalesAgentId = group.First().OutboundProductTransactionItem.SalesAgentId;
				outboundProductTransactionModel.Entity.SalesAgent2Id = group.First().OutboundProductTransactionItem.SalesAgent2Id;
				outboundProductTransactionModel.Entity.Discount1 = group.First().OutboundProductTransactionItem.Discount1;
				outboundProductTransactionModel.Entity.Discount2 = group.First().OutboundProductTransactionItem.Discount2;

				// Rolled back unless the document is saved, so no header is kept without its rows.
				using var transaction = DbContext.Database.BeginTransaction();
				DbContext.ProductTransactions.Add(outboundProductTransactionModel.Entity);
				// The header is inserted first so that its generated Id can be set on the copied
				// rows.
				DbContext.SaveChanges();

				int rowNumber = 1;

				foreach (var item in group.ToList())
				{
					// The source row is read untracked, so resetting Id to 0 and adding it inserts
					// a new row linked to the original. FirstAsync throws if the row is gone,
					// which stops the whole run.
					var productTransactionRow = (await DbContext.ProductTransactionRows.AsNoTracking().Where(x => x.Id == item.Id).FirstAsync());

					productTransactionRow.Id = 0;
					productTransactionRow.LinkedProductTransactionRowId = item.Id;
					productTransactionRow.ProductTransactionId = outboundProductTransactionModel.Entity.Id;
					productTransactionRow.ProductTransaction = outboundProductTransactionModel.Entity;
					// Rows are numbered from 1 within each document, and all three quantities take
					// the selected quantity.
					productTransactionRow.RowNumber = rowNumber++;
					productTransactionRow.MainQuantity = item.SelectedQuantity;
					productTransactionRow.AlternativeQuantity = item.SelectedQuantity;
					productTransactionRow.InvoiceQuantity = item.SelectedQuantity;

					DbContext.ProductTransactionRows.Add(productTransactionRow);
					outboundProductTransactionModel.Entity.ProductTransactionRows.Add(productTransactionRow);
				}

				var productTransaction = outboundProductTransactionModel.Save(DbContext);

				// A null result from Save leaves the transaction uncommitted, so disposing it
				// rolls back that group's header and rows while later groups still run.
				if (productTransaction != null)
				{
					transaction.Commit();
					productTransactions.Add(productTransaction);
				}
			}
		}

		foreach (var productTransaction in productTransactions)
		{
			NotificationAlertManager.Send(productTransaction.DocumentNumber, string.Empty, NotificationType.Success, "");
		}

		// Each saved document was announced by its number above; Callback runs only if at least
		// one was saved.
		if (productTransactions.Any())
		{
			Callback.Invoke();
		}
	}
}
