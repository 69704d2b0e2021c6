/*
 * Lists the invoiced inbound movements recorded against one production order row, as an item of an
 * order recap, and opens a chosen movement for editing or viewing. The movement list is queried
 * with a new database container on every access. It is limited to non-deleted rows of this
 * production order row whose movement carries an invoice number, and to the user's product groups
 * when that list is non-empty. Opening an item first asks the inbound movement model whether it
 * may be opened, then picks an edit window, a read-only window or a warning from the answer and
 * the menu rights. Each window is given a callback that raises change notification for
 * ProductTransactionModels.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    /// <summary>
    ///     Provides methods and properties to manage a <see cref="ProductionOrderRow" />.
    /// </summary>
    public class PassiveInvoiceOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        #region Fields

        /// <summary>
        /// Product group ids used to narrow the query. An empty list applies no group filter.
        /// </summary>
        private readonly List<int> _userProductGroups;

        #endregion

        #region Properties

        /// <summary>
        /// Always shown; assigned values are ignored.
        /// </summary>
        public override bool IsVisible { get => true; set { } }

        /// <summary>
        /// Each read runs the movement query; assigned values are ignored.
        /// </summary>
        public override bool IsActive { get => ProductTransactionModels.Any(); set { } }

        /// <summary>
        ///     Gets a list of <see cref="ProductTransactionModel" />, 
        ///     related to the <see cref="ProductionOrderRow" /> managed by the view model.
        /// </summary>
        public IEnumerable<ProductTransactionModel> ProductTransactionModels
        {
            get
            {
                if (Model != null)
                {
                    // The invoice-number check is made on each row's movement before projecting,
                    // so only invoiced movements are loaded. ToList runs inside the using block,
                    // and grouping by Id afterwards lists a movement with several matching rows
                    // once.
                    using (var container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return container.ProductTransactionRows
                            .Where(x => !x.IsDeleted &&
                                         (x.ProductionOrderRowId == Model.Entity.Id))
                            .Where(x => !string.IsNullOrEmpty(x.ProductTransaction.InvoiceNumber))
                            .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                            .Include(x => x.ProductTransaction)
                            .Select(x => x.ProductTransaction)
                            .AsNoTracking()
                            .ToList()
                            .GroupBy(x => x.Id)
                            .Select(g => g.First())
                            .Select(x => new ProductTransactionModel(x));
                    }
                }
                else
                {
                    // Callers get null here, not an empty list; TransactionsNumber checks Model
                    // first for this reason.
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns 0 without querying when there is no model.
        /// </summary>
        public int TransactionsNumber => Model != null ? ProductTransactionModels.Count() : 0;

        #endregion

        #region Constructors

        /// <summary>
        ///     Instantiates a new <see cref="PassiveInvoiceOrderItemViewModel" 
        ///     /> that manages a <see cref="ProductionOrderRowModel" />.
        /// </summary>
        /// <param name="model">
        ///     Instance of <see cref="ProductionOrderRowModel" /> that represents a <see cref="ProductionOrderRow" />
        ///     to be managed by the view model.
        /// </param>
        public PassiveInvoiceOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            // Stored as given and consulted on every query.
            _userProductGroups = userProductGroups;
        }

        #endregion

        #region Methods

        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }
        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }
        /// <summary>
        /// id must have a value, because Value is read directly. When CanOpen returns false, only
        /// the first of its messages is sent as a warning.
        /// </summary>
        public override void OpenItemEdit(int? id)
        {
            if (DynaInboundProductTransactionModel.CanOpen(id.Value, out bool informativeMode, out List<string> messages))
            {
                // With informativeMode set, every message is sent as a warning, then the movement
                // opens in a read-only window that still carries the edit title.
                if (informativeMode)
                {
                    foreach (var message in messages)
                    {
                        NotificationAlertManager.Send(ERP.Core.Properties.Resources.Default_Messages_Warning_Label, message);
                    }
                    WindowsManager.OpenWindow(new ViewWindow(new DynaInboundProductTransactionEdit(null, id.Value),false),
                                              ERP.Core.Properties.Resources.InboundProductTransactions_InboundProductTransactionEdit_Title_Label, () => NotifyPropertyChanged("ProductTransactionModels"));
                }
                else
                {
                    // Looks up the user menu entry for the inbound movements list, so that its
                    // edit and view rights can be read.
                    var viewMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string>
                    { $"ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView.InboundProductTransactionsViewList" });

                    // A missing menu entry is treated like edit rights, so the full edit window
                    // opens. With view rights only, the read-only window opens under the view
                    // title. With neither right, a cannot-execute warning is sent.
                    if ((viewMenuItem == null) || ((viewMenuItem != null) && viewMenuItem.CanEdit))
                        WindowsManager.OpenWindow(new EditWindow(new DynaInboundProductTransactionEdit(null, id.Value), false),
                                                  Core.Properties.Resources.InboundProductTransactions_InboundProductTransactionEdit_Title_Label, () => NotifyPropertyChanged("ProductTransactionModels"));

                    else if (viewMenuItem.CanView)
                        WindowsManager.OpenWindow(new ViewWindow(new DynaInboundProductTransactionEdit(null, id.Value), false),
                                                  Core.Properties.Resources.InboundProductTransactions_InboundProductTransactionView_Title_Label, () => NotifyPropertyChanged("ProductTransactionModels"));

                    else
                        NotificationAlertManager.Send(ERP.Core.Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.ApplicationFunctionalities_Action_CannotExecute_Text);
                }
            }
            else
                NotificationAlertManager.Send(ERP.Core.Properties.Resources.Default_Messages_Warning_Label, messages.First());
        }

        #endregion
    }
}
