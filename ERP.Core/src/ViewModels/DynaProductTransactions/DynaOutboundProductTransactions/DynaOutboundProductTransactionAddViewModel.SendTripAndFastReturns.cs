/*
 * Produces PDF documents for an outbound product transaction, sends them by email, links the
 * transaction to trips and pallet movements, and builds "fast returns" that copy rows of an
 * earlier inbound transaction into the current one. _export renders the model, or several copies
 * driven by its transport type, through a PDF template and numbers the pages. Unless a sendable
 * copy was asked for, it also attaches the file to the model and saves, and the email methods take
 * the path it returns. The static fast-return methods let the user pick an inbound transaction or
 * row filtered by deposit, date and counterparty. They clone its rows onto the source transaction
 * with reset keys, plus pallet links when the deposit is UDC-handled, save, and then update those
 * pallets through a second context.
 */
namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions {
	using System;
	using System.Collections.Generic;
	using System.Data.Entity;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Threading.Tasks;
	using System.Windows;

	using ERP.Core.Models;
	using ERP.Core.UserControls.ApplicationFunctionalities;
	using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
	using ERP.Database;
	using ERP.Domain;
	using ERP.Domain.Components.Exporter;
	using ERP.Domain.Components.Exporter.FormatExporter;
	using ERP.Domain.Components.NotificationAlert;
	using ERP.Domain.Extensions;
	using ERP.Domain.Interfaces;
	using ERP.Domain.Utilities.MathExtensions;
	using ERP.Domain.Utilities.Pdf;

	using Notification.Wpf;

	public partial class DynaOutboundProductTransactionAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionModel, ProductTransaction> {
		#region Protected and Private methods
		/// <summary>
		/// Returns the path of the generated PDF, or string.Empty after showing a snackbar when any
		/// step throws. With sendableCopy the document is one copy reloaded from the database and
		/// nothing is attached or saved.
		/// </summary>
		private async Task<string> _export(bool sendableCopy = false, bool shouldSeePrice = false, Action<string> callback = null) {
			try {
				this.Model.ShouldSeePrice = shouldSeePrice;
				IEnumerable<DynaOutboundProductTransactionModel> copies;
				if (sendableCopy) {
					copies = new List<DynaOutboundProductTransactionModel> { new DynaOutboundProductTransactionModel(this.Model.Entity.Id, this.DbContext, DynaOutboundProductTransactionModel.DefaultIncludes) };
					copies.First().ShouldSeePrice = shouldSeePrice;
				} else if (!this.Model.Entity.TransportTypeId.IsNullOrZero()) {
					// Both lookups use First, so a TransportTypeId with no matching row throws and
					// ends in the catch block. CopiesDescriptions is split on ';', so "A;B" gives
					// two descriptions, which go to MakeDdtCopiesFor together with CopiesNumber.
					var copiesNumber = this.DbContext.TransportTypes.First(x => x.Id == this.Model.Entity.TransportTypeId).CopiesNumber;
					var descriptions = this.DbContext.TransportTypes.First(x => x.Id == this.Model.Entity.TransportTypeId).CopiesDescriptions.Split(';').ToList();
					copies = this.Model.MakeDdtCopiesFor(descriptions, copiesNumber, this.DbContext);
				} else {
					// With no transport type, a single copy is printed.
					copies = new List<DynaOutboundProductTransactionModel> { new DynaOutboundProductTransactionModel(this.Model.Entity.Id, this.DbContext, DynaOutboundProductTransactionModel.DefaultIncludes) };
				}

				var pdfExporter = new PdfExporter<ProductTransaction>() {
					DataSource = copies
				};

				PdfTemplate pdfTemplate = null;
				// The transaction type's own template wins. Otherwise the first template whose
				// type item is named "ProductTransaction" is used, and pdfTemplate stays null when
				// neither matches.
				if (!(this.Model.TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())) {
					pdfTemplate = this.DbContext.PdfTemplates.FirstOrDefault(x => x.Id == this.Model.TransactionTypeModel.Entity.PdfTemplateId);
				}
				else {
					pdfTemplate = this.DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransaction");
				}
				var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

				// When this attachment type is missing, a null base path goes to the exporter, and
				// no attachment is created below.
				var attachmentType = this.DbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");

				var generatedFilePath = await Exporter.ExportTask(
					pdfExporter,
					pdfTemplateModel,
					attachmentType?.AbsoluteBasePath);

				// The page count passed is the number of copies, so each copy is numbered against
				// that total.
				PdfUtils.SetPageNumbers(generatedFilePath, copies.Count(), App.Resources);

				if(!sendableCopy) {
					if (attachmentType == null) {
						// The snackbar is queued through the dispatcher because, after the awaits
						// above, the method may not be running on the UI thread.
						await Application.Current.Dispatcher.BeginInvoke(
							new Action(() => {
								MainWindow.Snackbar.MessageQueue.Enqueue("Allegato non aggiunto: Crea un Tipo di Allegato di nome OutboundProductTransaction"); }));
					}
					else {
						var generatedFileAttachment = AttachmentModel.Build(
							generatedFilePath,
							attachmentType.Id);

						// The attachment is added to the model and persisted at once with
						// SaveChangesAsync.
						this.Model.AddAttachment(this.DbContext, generatedFileAttachment);
						await DbContext.SaveChangesAsync();
					}

					this.NotifyPropertyChanged(nameof(this.Model));
				}

				return generatedFilePath;
			} catch(Exception exception) {
				// An exception reaches callers only as the empty return value; _sendPriceEmail
				// passes that value on to BuildPriceEmail unchecked.
				MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
				Console.WriteLine(exception.ToString());
				return string.Empty;
			}
		}

		private async Task _sendPriceEmail() {
			// Exports a single reloaded copy with prices shown (the second argument is
			// shouldSeePrice) and sends it directly, with no dialog.
			var export = await this._export(sendableCopy: true, true);

			var email = this.Model.BuildPriceEmail(export);
			App.MailSender.Send(email.Entity);
		}

		/// <summary>
		/// Opens an email dialog for the document. A second dialog for the carrier follows only
		/// when BuildCarrierMail returns a model. The carrier mail takes only the first path, so
		/// attachmentPaths must not be empty.
		/// </summary>
		private void _sendEmail(List<string> attachmentPaths, string dialogHostIdentifier = null) {
			var emailModel = this.Model.BuildEmail(attachmentPaths);
			WindowsManager.OpenWindowDialog(new MailWindow(emailModel), this.Window, Core.Properties.Resources.Emails_EmailSend_Title_Label);

			var carrierEmailModel = this.Model.BuildCarrierMail(attachmentPaths.First());
			if(carrierEmailModel != null) {
				WindowsManager.OpenWindowDialog(new MailWindow(carrierEmailModel), this.Window, Core.Properties.Resources.Emails_EmailSend_Title_Label + " - " + this.Model.Carrier.Description);
			}
		}

		/// <summary>
		/// A trip can be built only when a carrier is set and no trip is linked yet.
		/// </summary>
		private bool CanBuildTrip() {
			var transportDate = this.Model.TransportDateTime;

			return (this.Model.Entity.CarrierId.HasValue && !this.Model.Entity.TripId.HasValue);
		}

		private void BuildTrip() {
			// Once the new trip's id is written to the entity, CanBuildTrip turns false and the
			// trip search list selects that trip.
			var trip = Core.Models.TripModel.Build(this.Model.Entity, this.DbContext);
			this.Model.Entity.TripId = trip.Id;
			this.TripsSearchListViewModel.SetSelectedModel(trip.Id);
		}

		/// <summary>
		/// The command is enabled by the current IsValid state, and OpenPalletMovements validates
		/// again before acting.
		/// </summary>
		bool CanOpenPalletMovements()
		{
			return IsValid;
		}

		async Task OpenPalletMovements()
		{
			bool isValid = await Validate();

			if (!isValid)
			{
				return;
			}

			// Under the IsVellalor customization, transaction type 75 requires a destination.
			// Without one, an error notification is shown and nothing is saved.
			if (Components.CustomizedCode.IsVellalor()
				&& this.Model.TransactionTypeModel.Entity.Id == 75
				&& this.Model.Entity.DestinationId.IsNullOrZero())
			{
                NotificationAlertManager.Send(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"),
                    App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransaction.InsertDestination.Label"),
                    NotificationType.Error);
				return;
			}

			// The state is read before SaveChanges because after the insert the entity is no
			// longer Detached. The saved value decides whether Lock runs, which happens only after
			// the first insert.
			var previousContextState = this.DbContext.Entry(this.Model.Entity).State;
			if (previousContextState == EntityState.Detached)
			{
				this.DbContext.ProductTransactions.Add(this.Model.Entity);
			}

			this.DbContext.SaveChanges();

			if (previousContextState == EntityState.Detached)
			{
				this.Model.Lock();
			}
			// The entity is always saved before the window opens, so pallet movements refer to a
			// persisted transaction. UpdateInnerPallet is passed as the callback.
			ViewModels.PalletMovements.PalletMovementsWindowHelper.OpenWindow(this.Window, this.Model.Entity, this.DbContext, UpdateInnerPallet);
		}
		#endregion

		#region Command Methods
		public bool CanCloseTrip() {
			return !this.IsTripClosed;
		}
		/// <summary>
		/// A fresh context on the selected connection string saves only the trip status change, not
		/// pending edits tracked in this.DbContext. When no trip matches, SaveChanges has nothing
		/// to write.
		/// </summary>
		public void CloseTrip() {
			using(ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
				var trip = dbContext.Trips.Where(x => x.Id == this.Model.Entity.TripId).FirstOrDefault();
				if(trip != null) {
					trip.StatusId = TripModel.ClosedStatusId;
				}
				dbContext.SaveChanges();
			}
			// Raising IsTripClosed lets bindings and CanCloseTrip pick up the new status.
			this.NotifyPropertyChanged(nameof(IsTripClosed));
		}
		#endregion

		#region Static
		/// <summary>
		/// Returns the ids of the newly created rows, or null when the user picks nothing or the
		/// picked transaction has later movements. Only inbound transactions of the same deposit
		/// dated on or before the source document date are offered.
		/// </summary>
		public static async Task<List<int>> CreateFastReturn(ProductTransaction sourceProductTransaction, ErpDatabaseContainer dbContext, DynaWindow window, bool isTransactionTypeUdcHandled)
		{
			var productTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(window);
			productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId);
			productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.DepositId == sourceProductTransaction.DepositId);
			var docDate = sourceProductTransaction.DocumentDate;
			productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.DocumentDate <= docDate);
			// A customer filter takes precedence over a supplier filter. When neither id is set,
			// there is no counterparty filter.
			if (!sourceProductTransaction.CustomerId.IsNullOrZero())
			{
				productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId != null && x.CustomerId == sourceProductTransaction.CustomerId);
			}
			else if (!sourceProductTransaction.SupplierId.IsNullOrZero())
			{
				productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId != null && x.SupplierId == sourceProductTransaction.SupplierId);
			}

			var productTransactionId = await productTransactionsSearchListViewModel.SelectItem();
			if (!productTransactionId.IsNullOrZero())
			{
				if (await CheckReturnLaterMovements(productTransactionId, dbContext)) return null;

				// The header is read untracked, only to copy its values, and FirstAsync throws if
				// the picked id no longer exists.
				var productTransaction = await dbContext.ProductTransactions
					.Where(x => x.Id == productTransactionId)
					.AsNoTracking()
					.FirstAsync();

				// LinkedProductTransactionId records where the return came from, and the header
				// fields that follow are taken from that transaction.
				sourceProductTransaction.LinkedProductTransactionId = productTransactionId;
				sourceProductTransaction.DestinationId = productTransaction.DestinationId;
				sourceProductTransaction.PlantId = productTransaction.PlantId;
				sourceProductTransaction.CarriageTypeId = productTransaction.CarriageTypeId;
				sourceProductTransaction.TransportTypeId = productTransaction.TransportTypeId;
				sourceProductTransaction.PaymentMethodId = productTransaction.PaymentMethodId;
				sourceProductTransaction.DeadlineId = productTransaction.DeadlineId;
				sourceProductTransaction.CurrencyId = productTransaction.CurrencyId;
				sourceProductTransaction.SalesAgentId = productTransaction.SalesAgentId;
				sourceProductTransaction.SalesAgent2Id = productTransaction.SalesAgent2Id;
				sourceProductTransaction.Discount1 = productTransaction.Discount1;
				sourceProductTransaction.Discount2 = productTransaction.Discount2;

				var productTransactionRows = new List<ProductTransactionRow>();

				// Rows are treated as UDC only when both the transaction type flag and the
				// deposit's IsUdcHandled are true, and the deposit is queried only when the flag
				// is set.
				bool isUdc = isTransactionTypeUdcHandled;
				if (isUdc)
				{
					isUdc = await dbContext.Deposits.Where(x => x.Id == sourceProductTransaction.DepositId).Select(x => x.IsUdcHandled).FirstAsync();
				}
				if (isUdc)
				{
					// The pallet links are included only in the UDC case, because only then are
					// they cloned.
					productTransactionRows = await dbContext.ProductTransactionRows
					.Where(x => x.ProductTransactionId == productTransactionId && !x.IsDeleted)
					.Include(nameof(ProductTransactionRow.ProductTransactionRowPallets))
					.AsNoTracking()
					.ToListAsync();
				}
				else
				{
					productTransactionRows = await dbContext.ProductTransactionRows
						.Where(x => x.ProductTransactionId == productTransactionId && !x.IsDeleted)
						.AsNoTracking()
						.ToListAsync();
				}

				var palletIds = new List<int>();
				// The rows were loaded untracked, so each one can be re-added as a new entity. The
				// old id moves to LinkedProductTransactionRowId, Id becomes 0 so the database
				// assigns a key, and the row is moved to the source transaction while keeping its
				// original RowNumber.
				foreach (var rowSavable in productTransactionRows)
				{
					rowSavable.LinkedProductTransactionRowId = rowSavable.Id;
					rowSavable.Id = 0;
					rowSavable.ProductTransactionId = sourceProductTransaction.Id;
					rowSavable.ReturnType = null;
					dbContext.ProductTransactionRows.Add(rowSavable);
					if (isUdc)
					{
						foreach (var rowPalletSavable in rowSavable.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
						{
							// Each pallet link is reset the same way and bound to the new row by
							// navigation, so after saving its foreign key carries the new row's
							// id.
							rowPalletSavable.Id = 0;
							rowPalletSavable.ProductTransactionRowId = 0;
							rowPalletSavable.ProductTransactionRow = rowSavable;

							dbContext.ProductTransactionRowPallets.Add(rowPalletSavable);

							palletIds.Add(rowPalletSavable.PalletId);
						}
					}
				}

				await dbContext.SaveChangesAsync();

				if (isUdc)
				{
					var returnProductTransactionId = sourceProductTransaction.Id;
					// A separate context loads the copied pallets. Each pallet gets the id of its
					// link row inside the return transaction and is marked as downloaded.
					using (var palletDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						var pallets = await palletDbContext.Pallets
						.Where(x => palletIds.Contains(x.Id) && !x.IsDeleted)
						.ToListAsync();
						foreach (var pallet in pallets)
						{
							pallet.OutboundProductTransactionRowId = await palletDbContext.ProductTransactionRowPallets
								.Where(x => x.PalletId == pallet.Id && x.ProductTransactionRow.ProductTransactionId == returnProductTransactionId && !x.IsDeleted)
								.Select(x => x.ProductTransactionRowId)
								.FirstAsync();
							pallet.HasBeenDownloaded = true;
						}
						await palletDbContext.SaveChangesAsync();
					}
				}

				// When the picked transaction had no undeleted rows, the result is an empty list,
				// not null.
				return productTransactionRows.Select(x => x.Id).ToList();
			}

			return null;
		}

		/// <summary>
		/// Returns true and shows an error notification when the transaction has later movements,
		/// and the callers then abandon the return.
		/// </summary>
		public static async Task<bool> CheckReturnLaterMovements(int productTransactionId, ErpDatabaseContainer dbContext)
		{
			if (await ProductTransactionHelpers.HasLaterMovementsAsync(productTransactionId, dbContext))
			{
                NotificationAlertManager.Send(
                    App.Resources.GetByKey("Entities.Default.Properties.Error.Label"),
                    App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"),
                    NotificationType.Error);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Single-row variant of CreateFastReturn. The user picks one inbound row under the same
		/// filters, and the method returns the new row's id or null.
		/// </summary>
		public static async Task<int?> CreateFastRowReturn(ProductTransaction sourceProductTransaction, ErpDatabaseContainer dbContext, DynaWindow window, bool isTransactionTypeUdcHandled)
		{
			var productTransactonRowsSearchListViewModel = new ViewModels.DynaProductTransactionRows.DynaProductTransactionRowsDynaSearchListViewModel(window);
			productTransactonRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId);
			productTransactonRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.DepositId == sourceProductTransaction.DepositId);
			var docDate = sourceProductTransaction.DocumentDate;
			productTransactonRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.DocumentDate <= docDate);
			if (!sourceProductTransaction.CustomerId.IsNullOrZero())
			{
				productTransactonRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId != null && x.CustomerId == sourceProductTransaction.CustomerId);
			}
			else if (!sourceProductTransaction.SupplierId.IsNullOrZero())
			{
				productTransactonRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.SupplierId != null && x.SupplierId == sourceProductTransaction.SupplierId);
			}

			var item = await productTransactonRowsSearchListViewModel.SelectItem();
			var productTransactionRowId = item;
			if (!productTransactionRowId.IsNullOrZero())
			{
				if (await CheckRowReturnLaterMovements(productTransactionRowId, dbContext)) return null;

				ProductTransactionRow productTransactionRow = null;
				bool isUdc = isTransactionTypeUdcHandled;
				if (isUdc)
				{
					isUdc = await dbContext.Deposits.Where(x => x.Id == sourceProductTransaction.DepositId).Select(x => x.IsUdcHandled).FirstAsync();
				}
				if (isUdc)
				{
					productTransactionRow = await dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRowId && !x.IsDeleted)
						.Include(nameof(ProductTransactionRow.ProductTransactionRowPallets))
						.AsNoTracking()
						.FirstAsync();
				}
				else
				{
					productTransactionRow = await dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRowId && !x.IsDeleted)
					.AsNoTracking()
					.FirstAsync();
				}

				productTransactionRow.LinkedProductTransactionRowId = productTransactionRow.Id;
				productTransactionRow.Id = 0;
				productTransactionRow.ProductTransactionId = sourceProductTransaction.Id;
				// The row is numbered after the rows of the source transaction already in the
				// database that have the same IsPalletMovement value. For example, three such rows
				// give this row number 4.
				productTransactionRow.RowNumber = await dbContext.ProductTransactionRows.CountAsync(x => x.ProductTransactionId == sourceProductTransaction.Id && x.IsPalletMovement == productTransactionRow.IsPalletMovement) + 1;
				productTransactionRow.ReturnType = null;
				dbContext.ProductTransactionRows.Add(productTransactionRow);

				if (isUdc)
				{
					foreach (var rowPalletSavable in productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
					{
						rowPalletSavable.Id = 0;
						rowPalletSavable.ProductTransactionRowId = 0;
						rowPalletSavable.ProductTransactionRow = productTransactionRow;

						dbContext.ProductTransactionRowPallets.Add(rowPalletSavable);
					}

					// The save must come before palletIds is used below, because the new row's Id
					// is known only after it.
					await dbContext.SaveChangesAsync();

					var palletIds = productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Select(x => x.PalletId).ToList();
					using (var palletDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						var pallets = await palletDbContext.Pallets
						.Where(x => palletIds.Contains(x.Id) && !x.IsDeleted)
						.ToListAsync();
						foreach (var pallet in pallets)
						{
							// Every pallet points to the single new row, so no per-pallet lookup
							// is needed as in CreateFastReturn.
							pallet.OutboundProductTransactionRowId = productTransactionRow.Id;
							pallet.HasBeenDownloaded = true;
						}
						await palletDbContext.SaveChangesAsync();
					}
				}
				else
				{
					await dbContext.SaveChangesAsync();
				}

				return productTransactionRow.Id;
			}

			return null;
		}
		#endregion
	}
}
