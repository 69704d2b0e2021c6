/*
 * Lists the inbound transaction rows recorded for one product and opens a chosen row in a window.
 * ProductTransactionRowModelsList copies the product's recap rows into a new list on every read.
 * The open command is built lazily, refuses null rows and rows whose document is locked, and is
 * re-queried on every validation tick. Opening first asks
 * DynaInboundProductTransactionModel.CanOpen. A refusal shows its first message; a showAlert
 * result sends every message and opens a ViewWindow. Otherwise an EditWindow opens with a callback
 * that closes this window when no rows remain, drops DbContext and refreshes the bindings.
 */
using ERP.Database;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.NotificationAlert;

using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.ProductInboundProductTransactionRowsRecap
{
    class ProductInboundProductTransactionRowsRecapViewModel : BaseViewModel
    {
        #region Public Members

        public ProductModel ProductModel { get; set; }

        DelegateCommand _openInboundProductTransactionRowCommand;

        public DelegateCommand OpenInboundProductTransactionRowCommand
        {
            get
            {
                // The command is created only while CanDispose is false. If CanDispose is true and
                // no command was built earlier, the getter returns null.
                if (_openInboundProductTransactionRowCommand == null && !CanDispose)
                {
                    _openInboundProductTransactionRowCommand = new DelegateCommand(param => OpenInboundProductTransactionRow(param as DynaInboundProductTransactionRowModel), param => CanOpenInboundProductTransactionRow(param as DynaInboundProductTransactionRowModel));
                }
                return _openInboundProductTransactionRowCommand;
            }
        }

        public List<DynaInboundProductTransactionRowModel> ProductTransactionRowModelsList
        {
            // A new list is built on each read. The NotifyPropertyChanged call for this property
            // makes bindings read it again, which picks up rows added or removed since.
            get { return ProductModel.InboundProductTransactionRowsRecapModels.ToList(); }
        }

        #endregion

        #region Constructors

        public ProductInboundProductTransactionRowsRecapViewModel(ProductModel productModel) : base(true) { ProductModel = productModel; }

        #endregion

        #region Methods

        private bool CanOpenInboundProductTransactionRow(DynaInboundProductTransactionRowModel model)
        {
            if (model == null)
            {
                return false;
            }

            // This raises IsDocumentLocked on the row model each time the command is queried,
            // which happens on every validation tick. The lock value is then read from the row's
            // parent transaction model.
            model.NotifyPropertyChanged(nameof(model.IsDocumentLocked));
            return !model.DynaInboundProductTransactionModel.IsDocumentLocked;
        }

        private void OpenInboundProductTransactionRow(DynaInboundProductTransactionRowModel model)
        {
            // CanOpen is given only the row's entity id. It reports through out parameters whether
            // alerts must be shown and which message lines apply.
            bool canBeOpened = DynaInboundProductTransactionModel.CanOpen(model.Entity.Id, out bool showAlert, out List<string> notifyMessageRows);
            if (!canBeOpened)
            {
                // Only the first message is shown when opening is refused. First() needs the list
                // to contain at least one entry in that case.
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, notifyMessageRows.First());
                return;
            }

            // With showAlert set, all messages are sent before a ViewWindow is opened. This branch
            // passes no close callback, so nothing is refreshed afterwards.
            if (showAlert == true)
            {
                foreach (string notifyMessageRow in notifyMessageRows)
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, notifyMessageRow);
                }

                ViewWindow viewWindow = null;
                // Return transaction types use the return edit control, with a fixed width of 820,
                // height-only sizing and false as the second window argument. Other types use the
                // normal row edit control, size to content in both directions and pass true.
                if (model.DynaInboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                {
                    viewWindow = new ViewWindow(new DynaInboundProductTransactionRowReturnEdit(null, model.Entity.Id), false)
                    {
                        Width = 820,
                        SizeToContent = System.Windows.SizeToContent.Height
                    };
                }
                else
                {
                    viewWindow = new ViewWindow(new DynaInboundProductTransactionRowEdit(null, model.Entity.Id), true)
                    {
                        SizeToContent = System.Windows.SizeToContent.WidthAndHeight
                    };
                }

                WindowsManager.OpenWindow(viewWindow, App.Resources.GetByKey("Entities.Pallet.Properties.InboundProductTransaction.Label"));
            }
            else
            {
                EditWindow editWindow = null;
                if (model.DynaInboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                {
                    editWindow = new EditWindow(new DynaInboundProductTransactionRowReturnEdit(null, model.Entity.Id), false)
                    {
                        Width = 820,
                        SizeToContent = System.Windows.SizeToContent.Height
                    };
                }
                else
                {
                    editWindow = new EditWindow(new DynaInboundProductTransactionRowEdit(null, model.Entity.Id), true)
                    {
                        SizeToContent = System.Windows.SizeToContent.WidthAndHeight
                    };
                }


                // The callback closes this recap window when the product has no rows left. It then
                // disposes DbContext and clears it, so no disposed context stays referenced, and
                // raises Entity and the list property so bindings re-read them.
                WindowsManager.OpenWindow(editWindow, App.Resources.GetByKey("Entities.Pallet.Properties.InboundProductTransaction.Label"), () =>
                {
                    if (!ProductTransactionRowModelsList.Any())
                    {
                        Window.Close();
                    }

                    DbContext.Dispose();
                    DbContext = null;
                    model.NotifyPropertyChanged(nameof(model.Entity));
                    NotifyPropertyChanged(nameof(ProductTransactionRowModelsList));
                });
            }
        }

        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            // Re-evaluating the command's can-execute here is what refreshes IsDocumentLocked on
            // the selected row on each tick.
            OpenInboundProductTransactionRowCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion

        #region Overrides

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        { }

        #endregion
    }
}
