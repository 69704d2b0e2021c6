/*
 * Builds the recap of an advance invoice row: the row itself, then the rows tied to it by
 * transformation or custom-parameter-consumption links, each with a signed amount, and a closing
 * total line. The constructor only stores the row id and the context, and RecapItems queries
 * DbContext again and rebuilds the whole list on every read. OpenProductTransactionCommand
 * receives a row id from the view and opens the editor of the document that owns that row, chosen
 * by the treatment of its transaction type.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using System.Collections.ObjectModel;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ERP.Database;
using System.Windows;
using System.Data.Entity;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe ViewModel del riepilogo di una riga di fattura di acconto
    /// </summary>
    /// <seealso cref="BaseViewModel" />
    public class OutboundProductTransactionAdvancedInvoiceRecapViewModel : BaseViewModel
    {
        #region Private properties

        /// <summary>
        /// Id of the advance invoice row being summarised, set once by the constructor and used as
        /// the filter in every RecapItems query.
        /// </summary>
        private int _advanceInvoceproductTransactionRowId { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Instance of the open product transaction command.
        /// </summary>
        private DelegateCommand _openProductTransactionCommand;

        /// <summary>
        /// Gets the open product transaction command.
        /// </summary>
        public DelegateCommand OpenProductTransactionCommand
        {
            get
            {
                return _openProductTransactionCommand ?? (_openProductTransactionCommand = new DelegateCommand((param) =>
                {
                    // The command parameter must be a boxed int row id, because the unboxing cast
                    // throws on null or on any other type.
                    OpenProductTransaction((int)param);
                }));
            }
        }

        #endregion

        #region InvoiceRecapItems

        public ObservableCollection<InvoiceRecapItem> RecapItems 
        {
            get
            {
                // If the row is deleted or absent, this query is empty and the list starts with
                // linked rows only.
                var productTransactionRow = DbContext.ProductTransactionRows.Where(x => x.IsDeleted == false && x.Id == _advanceInvoceproductTransactionRowId);

                // The projection goes to an anonymous type and is materialised before the
                // InvoiceRecapItem constructor runs, since LINQ to Entities cannot translate a
                // constructor with parameters inside a query.
                var recapList = new ObservableCollection<InvoiceRecapItem>(productTransactionRow.Select(x => new { x.Id, TransactionType = x.ProductTransaction.TransactionType.Code + " - " + x.ProductTransaction.TransactionType.Description, x.ProductTransaction.DocumentNumber, x.ProductTransaction.DocumentDate, x.ProductTransaction.TransactionType.IsCreditNote })
                    .ToList()
                    .Select(x => new InvoiceRecapItem(x.Id, x.TransactionType, x.DocumentNumber, x.DocumentDate, x.IsCreditNote)).ToList());

                // Matches links whose target is the advance row; the row listed for each match is
                // the link's own ProductTransactionRow, i.e. the document that consumed or
                // transformed the advance.
                var rowLinkedItems = DbContext.ProductTransactionRowLinks.Where(x => x.IsDeleted == false && x.LinkedProductTransactionRowId == _advanceInvoceproductTransactionRowId
                && (x.LinkType == LinkType.Transformation || x.LinkType == LinkType.CustomParameterConsumption));
                
                // Any() runs its own query, so linked rows are only projected when at least one
                // matching link exists.
                if (rowLinkedItems.Any())
                {
                    var productTransacitonsFromLinks = rowLinkedItems.Select(x => x.ProductTransactionRow);

                    // Linked rows are appended after the original row, so the original always
                    // comes first when it exists. A row pointed to by several links is listed
                    // once.
                    foreach (var item in new ObservableCollection<InvoiceRecapItem>(productTransacitonsFromLinks.Select(x => new { x.Id, TransactionType = x.ProductTransaction.TransactionType.Code + " - " + x.ProductTransaction.TransactionType.Description, x.ProductTransaction.DocumentNumber, x.ProductTransaction.DocumentDate, x.ProductTransaction.TransactionType.IsCreditNote })
               .Distinct()
               .ToList()
               .Select(x => new InvoiceRecapItem(x.Id, x.TransactionType, x.DocumentNumber, x.DocumentDate, x.IsCreditNote)).ToList()))
                    {
                        recapList.Add(item);
                    }

                }
                foreach (var x in recapList)
                {
                    // Each item loads its row through a short-lived model that includes
                    // ProductTransaction; the model is disposed once the amount is read.
                    using (DynaOutboundProductTransactionRowModel model = new DynaOutboundProductTransactionRowModel(x.Id, DbContext, new List<string>() { "ProductTransaction" }))
                    {
                        // Example: a credit note row with RecapDiscountedAmount 100 and
                        // RecapConaiAmount 2 ends as -102, while an ordinary invoice row with the
                        // same figures stays 102.
                        x.Amount = model.RecapDiscountedAmount + model.RecapConaiAmount;

                        if (x.IsCreditNote == true)
                        {
                            x.Amount = -x.Amount;
                        }
                    }
                }

                // The total line is appended after the amount loop, so it is not reloaded or
                // negated itself. Its Amount is the sum of the signed amounts, and
                // DefaultIfEmpty(0) makes it 0 when the list is empty. Example: an advance of 500
                // and a credit note of -102 give a total of 398.
                recapList.Add(new InvoiceRecapItem(0, App.Resources.GetByKey("Entities.ProductTransactionRows.Properties.Unevaded.Label"), string.Empty, null, false)
                { 
                    Amount = recapList.Select(x => x.Amount).DefaultIfEmpty(0).Sum() 
                });

                return recapList;
            }
        }
        /// <summary>
        /// Display row of the recap grid. The constructor leaves Amount at 0, and RecapItems fills
        /// it afterwards.
        /// </summary>
        public class InvoiceRecapItem
        {
            public int Id { get; set; }
            public string TransactionType { get; set; }
            public string DocumentNumber { get; set; }
            public DateTime? DocumentDate { get; set; }
            public decimal Amount { get; set; }
            public bool IsCreditNote { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="InvoiceRecapItem" /> class.
            /// </summary>
            /// <param name="id">The identifier.</param>
            /// <param name="transactionType">Type of the transaction.</param>
            /// <param name="documentNumber">The document number.</param>
            /// <param name="documentDate">The document date.</param>
            /// <param name="isCreditNote">Indicates whether the current entity is a credit note.</param>
            public InvoiceRecapItem(int id, string transactionType, string documentNumber, DateTime? documentDate, bool isCreditNote)
            {
                Id = id;
                TransactionType = transactionType;
                DocumentNumber = documentNumber;
                DocumentDate = documentDate;
                IsCreditNote = isCreditNote;
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OutboundProductTransactionAdvancedInvoiceRecapViewModel" /> class.
        /// </summary>
        /// <param name="advanceInvoceproductTransactionRowId">The advance invoice row ID.</param>
        /// <param name="dbContext">The database context.</param>
        public OutboundProductTransactionAdvancedInvoiceRecapViewModel(int advanceInvoceproductTransactionRowId, ErpDatabaseContainer dbContext) : base(false)
        {
            // No query runs here; data is read only when RecapItems is accessed.
            _advanceInvoceproductTransactionRowId = advanceInvoceproductTransactionRowId;
            DbContext = dbContext;
        }

        #endregion

        #region Methods

        public void OpenProductTransaction(int productTransactionRowId)
        {
            // Uses its own container on the selected connection string rather than DbContext, and
            // disposes it once the editor call returns.
            using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws when no row has this id, and the Include loads the transaction and
                // its type in the same query.
                var productTransactionRow = container.ProductTransactionRows.Include("ProductTransaction.TransactionType").First(x => x.Id == productTransactionRowId);

                // If the treatment matches none of the three ids, nothing is opened. The inbound
                // editor is opened by transaction id, while the outbound and transformation
                // editors get a model wrapping the entity loaded here.
                if (productTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                    DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(productTransactionRow.ProductTransactionId, false);
                else if(productTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                {
                    DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(new DynaOutboundProductTransactionModel(productTransactionRow.ProductTransaction), false);
                }
                else if (productTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                    DynaTransformationProductTransactionsEditableListViewModel.OpenDynaTransformationProductTransactionEditWindow(new DynaTransformationProductTransactionModel(productTransactionRow.ProductTransaction), null, false);
            }
        }
        #endregion
    }
}
