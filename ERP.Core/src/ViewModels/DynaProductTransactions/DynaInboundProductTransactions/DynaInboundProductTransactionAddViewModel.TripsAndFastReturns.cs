/*
 * Builds the documents and dialogs around an inbound product transaction: quality-pallet PDF
 * export, trip creation, the containers dialog and quick returns. The quick-return methods first
 * call a later-movements check, which raises an error notification and blocks the return when it
 * finds any. When unblocked, they reload the header by id, turn it into a return credit note
 * through CreateDocumentFast and record its JSON trace. OpenContainers saves the entity before
 * opening the dialog so that the dialog receives a stored id.
 */
using ERP.Core.Models;
using ERP.Core.Models.Export;
using ERP.Core.UserControls;
using ERP.Core.UserControls.Containers;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Containers;
using System.Data.Entity.Core;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
	/// <summary> Modelo sobre la adición en productTransactions </summary>
	public partial class DynaInboundProductTransactionAddViewModel : BaseAddViewModel<DynaInboundProductTransactionModel, ProductTransaction>
	{
		/// <summary>
		/// Export Quality pallet
		/// </summary>
		/// <param name="productTransactionRowModels"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static async Task<List<string>> _exportQuality(List<DynaInboundProductTransactionRowModel> productTransactionRowModels, int index)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				dbContext.Configuration.LazyLoadingEnabled = true;
				List<string> files = new List<string>();
				int? seriePre = productTransactionRowModels.FirstOrDefault().DynaInboundProductTransactionModel.Entity.TransactionTypeId;
				int? depositQualityTypeId = DepositModel.QualityDepositTypesId;
				int productTransactionId = productTransactionRowModels.FirstOrDefault().Entity.ProductTransactionId;
				// True only when the header with that id is not deleted and its deposit is of the
				// quality deposit type.
				bool isQualify = dbContext.ProductTransactions.Where(x => !x.IsDeleted && x.Id == productTransactionId && x.Deposit.DepositTypeId == depositQualityTypeId).Any();
				// PDFs are produced only when the header has a non-zero transaction type, a
				// non-zero quality deposit type exists and the header's deposit is of that type;
				// otherwise the list comes back empty.
				if (!seriePre.IsNullOrZero() && !depositQualityTypeId.IsNullOrZero() && isQualify==true)
				{
					// Exports one PDF per row from index to the end. For example, with three rows
					// and index 1, rows 1 and 2 are exported and two paths are returned.
					while (index < productTransactionRowModels.Count())
					{
						PdfExporter<ProductTransactionRow> qualityPallet = new PdfExporter<ProductTransactionRow>();
						qualityPallet.DataSource = new ProductTransactionQualityRowPalletExport(productTransactionRowModels[index].Entity.Id, dbContext); ;
						// The template is looked up by its type name on every pass through the
						// loop.
						PdfTemplate pdfTemplateQualityPallet = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == nameof(PdfTemplateModel.TypeIdComboBoxItems.ProductTransactionQualityRowPallet));
						PdfTemplateModel pdfTemplateModelQualityPallet = new PdfTemplateModel(pdfTemplateQualityPallet);
						// Each export is awaited before the next row starts, so the paths come
						// back in row order.
						string destinationFilePath = await Exporter.ExportTask(qualityPallet, pdfTemplateQualityPallet.Name, null, null, new Progress<int>(), false, true);
						files.Add(destinationFilePath);
						index++;
					}
				}
				return files;
			}
		}
		/// <summary>
		/// True only when a transport date and a carrier are set and the entity has no trip yet, so
		/// a trip is built at most once.
		/// </summary>
		private bool CanBuildTrip()
		{
			if (Model.Entity.TransportDateTime.HasValue)
			{
				if (Model.Entity.CarrierId.HasValue)
				{
					return !Model.Entity.TripId.HasValue;
				}
			}

			return false;
		}
		private void BuildTrip()
		{
			// TripModel.Build receives the entity and the shared context.
			Trip trip = TripModel.Build(Model.Entity, DbContext);
			// Storing the trip id makes CanBuildTrip return false from now on.
			Model.Entity.TripId = trip.Id;
			// Selects the new trip in the trips list.
			TripsSearchListViewModel.SetSelectedModel(trip.Id);
		}
		private bool CanOpenContainers()
		{
			// Uses the same rule as saving, because opening the dialog saves the entity.
			return CanSave();
		}
		private void OpenContainers()
		{
			// An entity in the Added state has not been stored yet, so it has no database id.
			bool save = DbContext.Entry(Model.Entity).State == System.Data.Entity.EntityState.Added;

			if (save)
			{
				DbContext.ProductTransactions.Add(Model.Entity);
			}

			// Runs in both cases, so any pending edits are also written before the dialog opens.
			DbContext.SaveChanges();

			if (save)
			{
				// The entity is locked only after its first save.
				Model.Lock();
			}

			// The dialog is built with Model.Entity.Id, which is why the save above must come
			// first.
			Child child = new Child(new ContainersProductTransactions(Model.Entity.Id))
			{
				ShowMaxRestoreButton = false,
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
				WindowState = System.Windows.WindowState.Normal
			};
			// The callback passed here does nothing;
			// ContainersProductTransactionsViewModel.OnWindowClosing is passed as the closing
			// handler.
			WindowsManager.OpenWindowDialog(child, Window, "Views.MainWindow.Menu.Items.Containers.Text", () =>
			{
			},
			ContainersProductTransactionsViewModel.OnWindowClosing);
		}

		/// <summary>
		/// Crear Fast Devolucion
		/// </summary>
		/// <returns></returns>
		public static async Task<List<int>> CreateFastReturn(ProductTransaction sourceProductTransaction, ErpDatabaseContainer dbContext, DynaWindow window, bool isTransactionTypeUdcHandled)
		{
			//fecha decumento devolucion = fecha documento devuelto
			DateTime documentDate = sourceProductTransaction.DocumentDate;
			int productTransactionId = sourceProductTransaction.Id;
			// A true result from the check means later movements exist and the return is blocked.
			if (!await DynaInboundProductTransactionAddViewModel.CheckReturnLaterMovements(productTransactionId, dbContext))
			{
				//Obtener la cabecera de documento a devolver
				ProductTransaction productTransaction = dbContext.ProductTransactions.FirstOrDefault(x => x.Id == productTransactionId);
				{
					// Switches the reloaded header to the return credit note series.
					productTransaction.Series = dbContext.Series.FirstOrDefault(x => x.Code == SeriesConstants.ReturnCreditNote);

					productTransaction.DocumentDate = documentDate;
					productTransaction.SapDocumentText = productTransaction.SapDocumentText;
					productTransaction.SapCanceledDocumentNumber = null;
					productTransaction.SapOutboundDocumentNumber = null;

					// When the caller handles the transaction type through a UDC, the loaded type
					// is kept.
					if (!isTransactionTypeUdcHandled)
						productTransaction.TransactionTypeId = DynaInboundProductTransactionModel.ReturnTransactionsTypesId;

					productTransaction.SapDocumentNumber = null;

					// The source id is passed so the new document stays linked to the document it
					// returns.
					productTransaction = await DynaInboundProductTransactionModel.CreateDocumentFast(dbContext, productTransaction, sourceProductTransaction.Id);

					Integration.SAP.DynaInboundProductTransaction.NetCoreBridge.DynaInboundPTTracedJsonHandler.SaveJsonAsUdc(
						productTransaction, nameof(CreateFastReturn), TracedJsonUDCObjects.JsonMethodExecutedOptions.on_peticion_api,
						new DynaInboundProductTransactionModel(productTransaction).JsonString(), dbContext);

					// On success the list holds one id, the created return document's id.
					return new List<int> { productTransaction.Id };
				}
			}
			// A blocked return yields the two-item list { 0, 0 }, which differs from the one-item
			// success result.
			return new List<int> { 0, 0 };
		}
		/// <summary>
		/// Comprobacion de Creditos!!
		/// </summary>
		/// <param name="productTransactionId"></param>
		/// <param name="dbContext"></param>
		/// <returns></returns>
		public static async Task<bool> CheckReturnLaterMovements(int productTransactionId, ErpDatabaseContainer dbContext)
		{
			// Only this helper's result decides whether the return is blocked.
			if (await ProductTransactionHelpers.HasLaterMovementsAsync(productTransactionId, dbContext))
			{
				NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"), Notification.Wpf.NotificationType.Error);
				// True means blocked, and the user has already been notified.
				return true;
			}
			return false;
		}
		/// <summary>
		/// Crear Fast Devolucion para Pallets
		/// </summary>
		/// <returns></returns>
		public static async Task<int?> CreateFastRowReturn(ProductTransaction sourceProductTransaction, ErpDatabaseContainer dbContext, DynaWindow window, bool isTransactionTypeUdcHandled)
		{
			//fecha decumento devolucion = fecha documento devuelto
			DateTime documentDate = sourceProductTransaction.DocumentDate;
			// The id is taken from the source header and used as the row id in both the check and
			// the lookup below.
			int productTransactionRowId = sourceProductTransaction.Id;

			// Uses the row-level later-movements check rather than the header-level one.
			if (!await DynaInboundProductTransactionAddViewModel.CheckRowReturnLaterMovements(productTransactionRowId, dbContext))
			{
				//Obtener la cabecera de documento a devolver
				ProductTransaction productTransaction = dbContext.ProductTransactions.FirstOrDefault(x => x.Id == productTransactionRowId);

				productTransaction.Series = dbContext.Series.FirstOrDefault(x => x.Code == SeriesConstants.ReturnCreditNote);

				productTransaction.DocumentDate = documentDate;
				productTransaction.SapDocumentText = productTransaction.SapDocumentText;
				productTransaction.SapCanceledDocumentNumber = null;
				productTransaction.SapOutboundDocumentNumber = null;

				if (!isTransactionTypeUdcHandled)
				productTransaction.TransactionTypeId = DynaInboundProductTransactionModel.ReturnTransactionsTypesId;

				productTransaction.SapDocumentNumber = null;
				// Unlike CreateFastReturn, this variant also sets the new document's state to
				// pending.
				productTransaction.State = sysdocState.SYSDOC_STATE_PENDING;

				productTransaction = await DynaInboundProductTransactionModel.CreateDocumentFast(dbContext, productTransaction, sourceProductTransaction.Id);

				// The trace is stored under the name CreateFastReturn, the same label the header
				// return uses.
				Integration.SAP.DynaInboundProductTransaction.NetCoreBridge.DynaInboundPTTracedJsonHandler.SaveJsonAsUdc(productTransaction, nameof(CreateFastReturn),
					TracedJsonUDCObjects.JsonMethodExecutedOptions.on_peticion_api,
					new DynaInboundProductTransactionModel(productTransaction).JsonString(),
					dbContext);

				return productTransaction.Id;
			}

			// Returns 0 when later movements block the return.
			return 0;
		}
		/// <summary>
		/// Comprobacion de Creditos!!
		/// </summary>
		/// <param name="productTransactionRowId"></param>
		/// <param name="dbContext"></param>
		/// <returns></returns>
		public static async Task<bool> CheckRowReturnLaterMovements(int productTransactionRowId, ErpDatabaseContainer dbContext)
		{
			// Same flow as CheckReturnLaterMovements, but it asks the row helper.
			if (await ProductTransactionRowHelpers.HasLaterMovementsAsync(productTransactionRowId, dbContext))
			{
				NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"),
					App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"),
					Notification.Wpf.NotificationType.Error);
				return true;
			}
			return false;
		}
	}
}
