/*
 * Holds the pallet lines chosen for invoicing and the invoice date, and turns them into pallet
 * invoices when confirmed. Lines come either as report rows or as movements from the editor, which
 * the second constructor maps to the same row type. Confirm reads the invoice transaction type and
 * the editing state from the settings, then builds at most one document per subject through
 * PalletMovementModel. All of it happens in one context, and the window closes only after the save
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using Notification.Wpf;

namespace ERP.Core.ViewModels.PalletMovements
{
    /// <summary>
    /// The pallet lines chosen for invoicing, each with the quantity to invoice (at most its
    /// balance); confirming makes one invoice per subject on the invoice date.
    /// </summary>
    public class PalletMovementInvoiceQuantitySelectViewModel : BaseViewModel
    {
        private DelegateCommand _confirmCommand;
        private DelegateCommand _cancelCommand;
        private DateTime? _invoiceDate;

        /// <summary>
        /// The collection is set once by the constructor. The view edits the lines inside it.
        /// </summary>
        public ObservableCollection<GetPalletMovementsReportResult> Items { get; }

        public DateTime? InvoiceDate
        {
            get => _invoiceDate;
            set
            {
                _invoiceDate = value;
                NotifyPropertyChanged();
                // The confirm button follows the date at once, because its enabled state depends
                // on whether a date is set.
                ConfirmCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Confirm needs both an invoice date and at least one line. A null date or an empty list
        /// disables it.
        /// </summary>
        public DelegateCommand ConfirmCommand => _confirmCommand ??= new DelegateCommand(_ => Confirm(), _ => InvoiceDate.HasValue && Items != null && Items.Any());
        public DelegateCommand CancelCommand => _cancelCommand ??= new DelegateCommand(_ => Window?.Close());

        public PalletMovementInvoiceQuantitySelectViewModel(List<GetPalletMovementsReportResult> getPalletMovementsReportResults, DateTime? invoiceDate) : base(true)
        {
            // Items is filled before InvoiceDate is set, because the date setter creates the
            // confirm command, and that command's enabled check reads Items.
            Items = new ObservableCollection<GetPalletMovementsReportResult>(getPalletMovementsReportResults);
            InvoiceDate = invoiceDate;
        }

        /// <summary>
        /// Movements of the movements editor become lines of their subject and pallet, with the
        /// balance the model holds.
        /// </summary>
        public PalletMovementInvoiceQuantitySelectViewModel(ObservableCollection<PalletMovementModel> palletMovements, DateTime? invoiceDate)
            : this(palletMovements.Select(x => new GetPalletMovementsReportResult
            {
                PalletMovementId = x.Entity.Id,
                ProductTransactionId = x.Entity.ProductTransactionId,
                SubjectId = x.Entity.SubjectId,
                ProductId = x.Entity.ProductId,
                ProductCode = x.ProductCode,
                ProductDescription1 = x.ProductDescription1,
                DocumentDate = x.DocumentDate,
                DocumentNumber = x.DocumentNumber,
                Balance = x.Balance,
            }).ToList(), invoiceDate)
        { }

        /// <summary>
        /// The invoice type is the transaction type whose code the setting
        /// DepositInformations.PalletInvoice names. All subjects' invoices are saved together.
        /// </summary>
        private void Confirm()
        {
            try
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var transactionTypeCode = AppSettings.GetValue<string>("DepositInformations.PalletInvoice");
                    var transactionType = dbContext.TransactionTypes.FirstOrDefault(x => !x.IsDeleted && x.Code == transactionTypeCode);
                    // When no non-deleted type has that code, nothing is written and the window
                    // stays open after the error notice.
                    if (transactionType == null)
                    {
                        NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
                        return;
                    }
                    var editingStateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");

                    // There is one invoice per subject. For example, lines of subjects 4, 4 and 9
                    // lead to two calls: one with the two lines of subject 4 and one with the line
                    // of subject 9.
                    foreach (var subjectLines in Items.GroupBy(x => x.SubjectId))
                    {
                        var productTransaction = PalletMovementModel.CreateInvoiceProductTransaction(subjectLines.ToList(), transactionType, editingStateId, InvoiceDate.Value, dbContext);
                        // A null result adds nothing for that subject, while the other subjects'
                        // invoices are still saved.
                        if (productTransaction != null)
                            dbContext.ProductTransactions.Add(productTransaction);
                    }

                    dbContext.SaveChanges();
                }
                // The window closes only when the save got through.
                Window?.Close();
            }
            catch (Exception)
            {
                // Any failure, including one in SaveChanges, shows the same error notice as a
                // missing type and leaves the window open.
                NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
            }
        }
    }
}
