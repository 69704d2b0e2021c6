/*
 * Deletes a product transaction row from its holder's list and reverses its effect on pallets and
 * order rows. Delete first discards every pending change in the shared App.DatabaseContext and
 * soft-deletes the row's notes. It then picks a load, unload or transfer path from the row's
 * direction and transformation mode. Each path marks the row and its pallet links deleted but
 * treats the pallets differently. Only after that does it remove the row from the source list,
 * save the context, raise change notifications on the holder and close the dialog with OK.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel for DELETE dialog <see cref="Database.ProductTransactionRow"/> data model
    /// </summary>
    public class ProductTransactionRowDeleteViewModel : BaseDeleteViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        public ProductTransactionRowDeleteViewModel(IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel,
            ProductTransactionRowModel model):base(editableListViewModel, model)
        {
        }

        public override void Cancel()
        {
            // Closes the dialog without touching the context.
            CloseDialog();
        }

        public override void Delete()
        {
            // ToList takes a snapshot because changing an entry's State alters the tracker's
            // entries during the loop. Reverting every added, deleted and modified entry leaves
            // the context clean, so the single SaveChanges below commits only what this method
            // marks. This must run before the soft deletes, or they would be reverted as well.
            foreach (var item in App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList())
            {
                switch (item.State)
                {
                    case EntityState.Added:
                        // An added entity has no database row yet, so it is simply dropped from
                        // tracking.
                        item.State = EntityState.Detached;
                        break;
                    case EntityState.Deleted:
                        item.State = EntityState.Unchanged;
                        break;
                    case EntityState.Modified:
                        // Original values are copied back before marking the entry Unchanged, so
                        // the in-memory object matches the database again.
                        item.CurrentValues.SetValues(item.OriginalValues);
                        item.State = EntityState.Unchanged;
                        break;
                }
            }

            // soft delete notes
            var notes = App.DatabaseContext.Notes.Where(x => x.NoteUsage.EntityName == Model.Table.EntityName && x.TableRecordId == Model.Entity.Id).ToList();
            // Notes are matched by the row's table entity name and record id and are soft-deleted
            // rather than removed.
            foreach (var note in notes)
            {
                note.IsDeleted = true;
            }

            // The branches are tested in order, so a row flagged inbound never reaches the
            // outbound or transformation checks.
            if (Model.IsInbound)
            {
                // Inbound rows take the load path, which deletes their pallets along with the row.
                // A closed row also reopens its purchase order row; First throws if that row is
                // not found.
                DeleteLoadCase();
                // reopen the purchase order row
                if (Model.Entity.IsClosed && !MathExtensions.IsNullOrZero(Model.Entity.PurchaseOrderRowId))
                    App.DatabaseContext.PurchaseOrderRows.First(x => x.Id == (Model.Entity.PurchaseOrderRowId ?? 0)).IsClosed = false;
            }
            else if (Model.IsOutbound)
            {
                if (Model.IsTransfer)
                    DeleteTransferCase();
                else
                {
                    // Non-transfer outbound rows take the unload path; a closed row reopens the
                    // sales order row reached through its delivery.
                    DeleteUnloadCase();
                    // reopen the sales order row
                    if (Model.Entity.IsClosed && !MathExtensions.IsNullOrZero(Model.Entity.DeliveryId))
                        App.DatabaseContext.Deliveries.First(x => x.Id == (Model.Entity.DeliveryId ?? 0)).SalesOrderRow.IsClosed = false;
                }
            }
            else if (Model.IsTransformation)
            {
                // Transformation rows map their mode to load or unload through ids read from
                // AppSettings. A mode matching neither leaves the row and its pallets unmarked, so
                // only the notes are soft-deleted.
                var LOAD_TRANSFORMATION_ID = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load");
                var UNLOAD_TRANSFORMATION_ID = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload");

                if (Model.TransformationModeId == LOAD_TRANSFORMATION_ID)
                    DeleteLoadCase();
                else if (Model.TransformationModeId == UNLOAD_TRANSFORMATION_ID)
                    DeleteUnloadCase();
            }

            // The row leaves the in-memory list before the context is saved.
            SourceEditableListViewModel.ModelsList.Remove(Model);

            // update Holder Transit amount
            NotifyPropertyChanged("SourceEditableListViewModel");

            // Save
            App.DatabaseContext.SaveChanges();

            // Update Holder deposit
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.NotifyPropertyChanged("HasRows");
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged("Deposit");
            // HasRows and Deposit are raised for every row; HolderDeposit is raised only for
            // transfers, and Machine only for transformations.
            if (Model.IsTransfer)
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged("HolderDeposit");
            else if (Model.IsTransformation)
            {
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged("Machine");
            }

            // The OK result tells the opener that the delete went through.
            CloseDialog(dialogResult: (int)System.Windows.Forms.DialogResult.OK);
        }

        public void DeleteLoadCase()
        {
            // delete Pallets first
            foreach (var row in Model.Entity.ProductTransactionRowPallets)
            {
                // Each loaded pallet is soft-deleted together with its link row.
                row.Pallet.IsDeleted = true;
                row.IsDeleted = true;
            }

            // Delete PTR
            Model.Entity.IsDeleted = true;
        }

        public void DeleteUnloadCase()
        {
            // restore Pallets
            foreach (var row in Model.Entity.ProductTransactionRowPallets)
            {
                // The pallet stays in stock: its outbound link is cleared and HasBeenDownloaded is
                // reset, while only the link row is deleted.
                row.Pallet.OutboundProductTransactionRow = null;
                row.Pallet.OutboundProductTransactionRowId = null;
                row.Pallet.HasBeenDownloaded = false;
                row.IsDeleted = true;
            }
            // Delete PTR
            Model.Entity.IsDeleted = true;
        }

        public void DeleteTransferCase()
        {
            // restore Pallets
            foreach (var row in Model.Entity.ProductTransactionRowPallets)
            {
                // Gets every undeleted link row of the pallet, oldest document first, with Id
                // breaking ties. Dropping the last one leaves the pallet's previous movement as
                // the new last; e.g. rows A, B, C leave B. At least two rows are needed, or Last
                // throws.
                var ptrpList = App.DatabaseContext.ProductTransactionRowPallets.Where(x => x.PalletId == row.PalletId && x.IsDeleted == false).OrderBy(x => x.ProductTransactionRow.ProductTransaction.DocumentDate).ThenBy(x => x.Id).ToList();
                ptrpList.Remove(ptrpList.Last());
                var transactionType = new TransactionTypeModel(ptrpList.Last().ProductTransactionRow.ProductTransaction.TransactionType);
                // When that previous transaction is deposit-related with the outbound treatment,
                // the pallet returns to the holder deposit, otherwise to the deposit. In both
                // cases that deposit's default inbound location is used, or else the location
                // First returns for it.
                if (transactionType.IsDepositRelated && transactionType.Entity.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
                    row.Pallet.DepositLocationId = ptrpList.Last().ProductTransactionRow.ProductTransaction.HolderDeposit.DefaultInboundLocationId ?? App.DatabaseContext.DepositLocations.First(x => x.DepositId == ptrpList.Last().ProductTransactionRow.ProductTransaction.HolderDepositId).Id;
                else
                    row.Pallet.DepositLocationId = ptrpList.Last().ProductTransactionRow.ProductTransaction.Deposit.DefaultInboundLocationId ?? App.DatabaseContext.DepositLocations.First(x => x.DepositId == ptrpList.Last().ProductTransactionRow.ProductTransaction.DepositId).Id;
                // Only the link row is soft-deleted here; the pallet itself is kept and relocated.
                row.IsDeleted = true;
            }

            // Delete PTR 
            Model.Entity.IsDeleted = true;
        }
    }
}
