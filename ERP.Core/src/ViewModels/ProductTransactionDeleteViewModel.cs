/*
 * Soft-deletes a product transaction and undoes its effect on pallets and on the order rows it
 * closed. Delete first closes the dialog, rolls back pending changes in the shared
 * App.DatabaseContext so that only the flags set here get saved, and reloads the source list's
 * page. It then flags the notes of the transaction and its rows, and picks a load, unload or
 * transfer routine from the transaction type's treatment and, for outbound, its account type.
 * Finally it flags the pallet movements and saves once. The helper routines only set flags and
 * links on tracked entities, and none of them calls SaveChanges.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
	public class ProductTransactionDeleteViewModel : BaseDeleteViewModel<ProductTransactionModel, ProductTransaction>
	{
		#region CONSTRUCTORS

		public ProductTransactionDeleteViewModel(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel, ProductTransactionModel model) : base(editableListViewModel, model)
		{
		}

		public override void Delete()
		{
			// Closing goes through the dispatcher, so it runs on the UI thread whichever thread
			// calls Delete.
			Application.Current.Dispatcher.Invoke(() =>
			{
				CloseDialog(2);
			});

			// The list is built with ToList before the loop because changing entry states while
			// enumerating the tracker would alter the set being read.
			List<DbEntityEntry> changedEntities = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();

			foreach (DbEntityEntry entry in changedEntities)
			{
				switch (entry.State)
				{
					case EntityState.Modified:
						// Copying the original values back undoes edited properties; setting
						// Unchanged alone would keep the edited values in memory.
						entry.CurrentValues.SetValues(entry.OriginalValues);
						entry.State = EntityState.Unchanged;
						break;

					case EntityState.Added:
						// An unsaved new entity is dropped from tracking, so the final SaveChanges
						// never inserts it.
						entry.State = EntityState.Detached;
						break;

					case EntityState.Deleted:
						// Marking it Unchanged cancels a pending delete, so the row stays in the
						// database.
						entry.State = EntityState.Unchanged;
						break;

					default:
						break;
				}
			}

			(SourceEditableListViewModel as BaseEditableListViewModel<ProductTransactionModel, ProductTransaction>).Paginator.QueryBuilder.DbSet = App.DatabaseContext.ProductTransactions;
			(SourceEditableListViewModel as BaseEditableListViewModel<ProductTransactionModel, ProductTransaction>).ChangePage(null);

			// Notes are matched by their usage's entity name plus the record id; for the
			// transaction itself, the name comes from Model.Table.
			foreach (Note note in App.DatabaseContext.Notes.Where(x => x.NoteUsage.EntityName == Model.Table.EntityName && x.TableRecordId == Model.Entity.Id))
			{
				note.IsDeleted = true;
			}

			foreach (ProductTransactionRow productTransactionRow in Model.Entity.ProductTransactionRows)
			{
				// Row notes use the fixed name ProductTransactionRow with each row's id, and rows
				// already flagged deleted are included too.
				foreach (Note note in App.DatabaseContext.Notes.Where(x => x.NoteUsage.EntityName == "ProductTransactionRow" && x.TableRecordId == productTransactionRow.Id))
				{
					note.IsDeleted = true;
				}
			}

			// The treatment id is compared with ids read from AppSettings. A type matching none of
			// the three keys gets no pallet handling, but the transaction is still flagged deleted
			// below.
			if (App.DatabaseContext.TransactionTypes.First(x => x.Id == Model.Entity.TransactionTypeId).TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound"))
			{
				DeleteLoadCase();
			}
			else if (App.DatabaseContext.TransactionTypes.First(x => x.Id == Model.Entity.TransactionTypeId).TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
			{
				// Outbound types whose account type equals the Deposit id restore pallet
				// locations; other outbound types only release pallets from the outbound row.
				if (Model.Entity.TransactionType.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit"))
				{
					DeleteTransferCase();
				}
				else
				{
					DeleteUnloadCase();
				}
			}
			else if (App.DatabaseContext.TransactionTypes.First(x => x.Id == Model.Entity.TransactionTypeId).TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation"))
			{
				foreach (ProductTransactionRow row in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
				{
					// A row with a positive MainQuantity is handled as a load, with its pallets
					// flagged deleted; a row with zero or negative quantity is handled as an
					// unload, with its pallets kept and detached. For example, 5 goes to the load
					// path and -5 to the unload path. These per-row overloads do not reopen order
					// rows.
					if (row.MainQuantity > 0)
					{
						DeleteLoadCase(row);
					}
					else
					{
						DeleteUnloadCase(row);
					}
				}
			}

			Model.Entity.IsDeleted = true;

			// ToList loads the movements so ForEach can set the flag on tracked entities; the
			// SaveChanges call below writes them together with every other flag set above.
			App.DatabaseContext.PalletMovements.Where(x => x.ProductTransactionId == Model.Entity.Id).ToList().ForEach(x => x.IsDeleted = true);

			App.DatabaseContext.SaveChanges();

			SourceEditableListViewModel.Filter();
		}

		/// <summary>
		/// Flags each linked pallet, each link, and then the row itself as deleted.
		/// </summary>
		public void DeleteLoadCase(ProductTransactionRow productTransactionRow)
		{
			foreach (ProductTransactionRowPallet productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets)
			{
				productTransactionRowPallet.Pallet.IsDeleted = true;
				productTransactionRowPallet.IsDeleted = true;
			}

			productTransactionRow.IsDeleted = true;
		}

		public void DeleteLoadCase()
		{
			foreach (ProductTransactionRow productTransactionRow in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
			{
				DeleteLoadCase(productTransactionRow);

				// A closed row tied to a purchase order row reopens that order row. IsNullOrZero
				// treats both null and 0 as no link, and the treatment is checked again here.
				if (productTransactionRow.IsClosed && !productTransactionRow.PurchaseOrderRowId.IsNullOrZero())
				{
					if (App.DatabaseContext.TransactionTypes.First(x => x.Id == Model.Entity.TransactionTypeId).TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound"))
					{
						App.DatabaseContext.PurchaseOrderRows.First(x => x.Id == (productTransactionRow.PurchaseOrderRowId ?? 0)).IsClosed = false;
					}
				}
			}
		}

		/// <summary>
		/// Pallets are kept; each one loses its outbound row reference and downloaded flag, so it
		/// is no longer tied to this row. Only the link and the row are flagged deleted.
		/// </summary>
		public void DeleteUnloadCase(ProductTransactionRow productTransactionRow)
		{
			foreach (ProductTransactionRowPallet productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets)
			{
				productTransactionRowPallet.Pallet.OutboundProductTransactionRow = null;
				productTransactionRowPallet.Pallet.OutboundProductTransactionRowId = null;
				productTransactionRowPallet.Pallet.HasBeenDownloaded = false;
				productTransactionRowPallet.IsDeleted = true;
			}

			productTransactionRow.IsDeleted = true;
		}

		public void DeleteUnloadCase()
		{
			foreach (ProductTransactionRow productTransactionRow in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
			{
				DeleteUnloadCase(productTransactionRow);

				// A closed row with a delivery reopens the sales order row reached through that
				// delivery.
				if (productTransactionRow.IsClosed && !productTransactionRow.DeliveryId.IsNullOrZero())
				{
					if (App.DatabaseContext.TransactionTypes.First(x => x.Id == Model.Entity.TransactionTypeId).TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
					{
						App.DatabaseContext.Deliveries.First(x => x.Id == (productTransactionRow.DeliveryId ?? 0)).SalesOrderRow.IsClosed = false;
					}
				}
			}
		}

		/// <summary>
		/// Each pallet is returned to a location taken from its latest remaining movement; then its
		/// link, the row and the transaction are flagged deleted.
		/// </summary>
		public void DeleteTransferCase()
		{
			foreach (ProductTransactionRow productTransactionRow in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
			{
				foreach (ProductTransactionRowPallet productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets)
				{
					// The history of live links for this pallet is ordered by document date, then
					// by id as a tie-break. The current document's entry is removed so that Last()
					// returns the latest remaining movement.
					List<ProductTransactionRowPallet> productTransactionRowPallets =
						App.DatabaseContext.ProductTransactionRowPallets.Where(x => x.PalletId == productTransactionRowPallet.PalletId && x.IsDeleted == false)
						.OrderBy(x => x.ProductTransactionRow.ProductTransaction.DocumentDate)
						.ThenBy(x => x.Id)
						.ToList();

					productTransactionRowPallets.RemoveAll(x => x.Id == productTransactionRowPallet.Id);

					TransactionTypeModel lastTransactionType = new TransactionTypeModel(productTransactionRowPallets.Last().ProductTransactionRow.ProductTransaction.TransactionType);

					// If the last movement was a deposit-related outbound, the pallet goes to that
					// transaction's holder deposit; otherwise it goes to its deposit. In both
					// cases the default inbound location is used, or the deposit's first location
					// when that is null. Example: links A (day 1), B (day 2) and this one C (day
					// 3) leave B last; if B has deposit D and D has no default, the pallet gets
					// D's first location.
					if (lastTransactionType.IsDepositRelated && lastTransactionType.Entity.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
					{
						productTransactionRowPallet.Pallet.DepositLocationId = productTransactionRowPallets.Last().ProductTransactionRow.ProductTransaction.HolderDeposit.DefaultInboundLocationId ?? App.DatabaseContext.DepositLocations.First(x => x.DepositId == productTransactionRowPallets.Last().ProductTransactionRow.ProductTransaction.HolderDepositId).Id;
					}
					else
					{
						productTransactionRowPallet.Pallet.DepositLocationId = productTransactionRowPallets.Last().ProductTransactionRow.ProductTransaction.Deposit.DefaultInboundLocationId ?? App.DatabaseContext.DepositLocations.First(x => x.DepositId == productTransactionRowPallets.Last().ProductTransactionRow.ProductTransaction.DepositId).Id;
					}

					productTransactionRowPallet.IsDeleted = true;
				}

				productTransactionRow.IsDeleted = true;
			}

			// Delete sets the same flag again after this returns.
			Model.Entity.IsDeleted = true;
		}

		#endregion CONSTRUCTORS
	}
}
