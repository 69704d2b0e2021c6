/*
 * Shows the invoiced outbound movements and the invoices that can be reached from one sales order
 * row, as one item of an order recap, and opens their attachments. Both lists are read with a
 * fresh database container on every property access. Each is limited to the row's deliveries and,
 * when the user's product-group list is non-empty, to products in those groups. IsActive,
 * TransactionsNumber and InvoicesNumber each re-run these queries, so every binding read costs a
 * database round trip. The attachments command checks the type and support flag of its parameter,
 * then opens a modal attachments window built on the base class's DbContext sets.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    /// <summary>
    ///     Provides methods and properties to manage a <see cref="SalesOrderRow" />.
    /// </summary>
    public class InvoiceOrderItemViewModel : BaseOrderRecapItemViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region Fields

        /// <summary>
        /// Created on the first read of OpenAttachmentsCommand and never reassigned, so every later
        /// read returns the same command instance.
        /// </summary>
        private DelegateCommand _openAttachmentsCommand;

        /// <summary>
        /// Product group ids shared by both queries. An empty list applies no group filter, while a
        /// non-empty list keeps only rows whose product belongs to one of the listed groups.
        /// </summary>
        private readonly List<int> _userProductGroups;

        #endregion

        #region Commands

        /// <summary>
        /// Gets an <see cref="DelegateCommand" /> instance.
        /// When executed it will invoke <see cref="OpenAttachments(object)" /> method.
        /// </summary>
        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (_openAttachmentsCommand == null)
                {
                    // Both the execute and can-execute delegates pass the command parameter on
                    // unchanged.
                    _openAttachmentsCommand = new DelegateCommand(param => OpenAttachments(param),
                                                                  param => CanOpenAttachments(param));
                }

                return _openAttachmentsCommand;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Always shown; assigned values are ignored.
        /// </summary>
        public override bool IsVisible { get => true; set { } }

        /// <summary>
        /// True when at least one invoiced movement matches. Each read runs the full movement
        /// query, and assigned values are ignored.
        /// </summary>
        public override bool IsActive { get => ProductTransactionModels.Any(); set { } }

        /// <summary>
        ///     Gets a list of <see cref="DynaOutboundProductTransactionModel" />, 
        ///     related to the <see cref="SalesOrderRow" /> managed by the view model.
        /// </summary>
        public IEnumerable<DynaOutboundProductTransactionModel> ProductTransactionModels
        {
            get
            {
                // Without a model there is no row id to filter on, so an empty list is returned
                // without querying.
                if (Model == null)
                    return new List<DynaOutboundProductTransactionModel>();

                // The container is disposed when the property returns. ToList runs the SQL inside
                // the using block, and the grouping and model creation after it work on the loaded
                // results; they run again on each enumeration of the returned sequence.
                using (var container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Starts from the movement rows delivered against this sales order row, not
                    // from the movements. A movement with several matching rows is listed once.
                    return container.ProductTransactionRows
                        .Where(x => !x.IsDeleted &&
                                     (x.Delivery.SalesOrderRowId == Model.Entity.Id))
                        .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                        .Include(x => x.ProductTransaction)
                        .Select(x => x.ProductTransaction)
                        .Include(x => x.ProductTransactionRows)
                        .Where(x => !string.IsNullOrEmpty(x.InvoiceNumber))
                        .AsNoTracking()
                        .ToList()
                        .GroupBy(x => x.Id)
                        .Select(g => g.First())
                        .Select(x => new DynaOutboundProductTransactionModel(x));
                }
            }
        }

        public IEnumerable<InvoiceModel> InvoiceModels
        {
            get
            {
                if (Model == null)
                    return new List<InvoiceModel>();

                // Unlike the movement query, invoices are not filtered on an invoice number, so
                // every non-deleted invoice row reached through a delivery of this sales order row
                // counts.
                using (var container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Reaches invoices through their rows' linked movement rows and deliveries. An
                    // invoice with several matching rows is listed once.
                    return container.InvoiceRows
                        .Where(x => !x.IsDeleted &&
                                     (x.ProductTransactionRow.Delivery.SalesOrderRowId == Model.Entity.Id))
                        .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                        .Include(x => x.Invoice)
                        .Select(x => x.Invoice)
                        .Include(x => x.InvoiceRows)
                        .AsNoTracking()
                        .ToList()
                        .GroupBy(x => x.Id)
                        .Select(g => g.First())
                        .Select(x => new InvoiceModel(x));
                }
            }
        }

        /// <summary>
        /// Each read re-runs the movement query and counts the distinct movements.
        /// </summary>
        public int TransactionsNumber => ProductTransactionModels.Count();

        /// <summary>
        /// Each read re-runs the invoice query and counts the distinct invoices.
        /// </summary>
        public int InvoicesNumber => InvoiceModels.Count();

        #endregion

        #region Constructors

        /// <summary>
        ///     Instantiates a new <see cref="InvoiceOrderItemViewModel" /> that manages a <see cref="SalesOrderRowModel" />.
        /// </summary>
        /// <param name="model">
        ///     Instance of <see cref="SalesOrderRowModel" /> that represents a <see cref="SalesOrderRow" />
        ///     to be managed by the view model.
        /// </param>
        public InvoiceOrderItemViewModel(SalesOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            // The caller's list is stored by reference, so it is consulted as it stands at each
            // later query.
            _userProductGroups = userProductGroups;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Passes straight through to the base class, as does OpenCommand below.
        /// </summary>
        public override bool CanOpen(SalesOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }
        public override void OpenCommand(SalesOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }
        /// <summary>
        /// Null, and any type other than the two attachment-capable models, give false. Otherwise
        /// the model's own AreAttachmentsSupported flag decides.
        /// </summary>
        public virtual bool CanOpenAttachments(object param)
        {
            if (param == null)
                return false;

            if (param is InvoiceModel)
                return (param as InvoiceModel).AreAttachmentsSupported;

            return (param is DynaOutboundProductTransactionModel) && (param as DynaOutboundProductTransactionModel).AreAttachmentsSupported;
        }
        /// <summary>
        /// Does nothing for null or for a parameter of any other type.
        /// </summary>
        public virtual void OpenAttachments(object param)
        {
            if (param == null)
                return;

            if (param is InvoiceModel)
            {
                var model = param as InvoiceModel;

                // Uses the base class's DbContext attachment-type and attachment sets, bound to
                // the chosen invoice.
                var attachmentsViewModel = new AttachmentsViewModel<Invoice, InvoiceModel>(DbContext.AttachmentTypes, DbContext.Attachments, model);
                var binaryFilesWindow = new AttachmentsWindow(attachmentsViewModel);

                // Opens modally over this view model's Window, titled from the attachments tooltip
                // resource.
                WindowsManager.OpenWindowDialog(binaryFilesWindow, Window, ERP.Core.App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
            }

            if (param is DynaOutboundProductTransactionModel)
            {
                var model = param as DynaOutboundProductTransactionModel;

                // Builds the same kind of window as for invoices, but typed on ProductTransaction
                // so that it works on the chosen movement.
                var attachmentsViewModel = new AttachmentsViewModel<ProductTransaction, DynaOutboundProductTransactionModel>(DbContext.AttachmentTypes, DbContext.Attachments, model);
                var binaryFilesWindow = new AttachmentsWindow(attachmentsViewModel);

                WindowsManager.OpenWindowDialog(binaryFilesWindow, Window, ERP.Core.App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
            }
        }

        #endregion
    }
}
