/*
 * Gathers inbound product transactions from every external source that is enabled or connected,
 * wraps each one in an inbound model and lists only those that pass validation, so the user can
 * import them one at a time. Both constructors set the transaction type and then start the
 * asynchronous load, which reports its problems as notifications instead of throwing. The import
 * command checks that the chosen row is valid, saves it through the view model's database context,
 * removes it from the list and opens an edit window on the saved transaction. A periodic
 * validation tick re-evaluates whether the command can run.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using Notification.Wpf;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
    class DynaInboundProductTransactionsDynaOrdImporterViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Created on first read. Execute and can-execute both get the bound row cast to the
        /// inbound model, so a parameter of any other type arrives as null: CanImport refuses it
        /// and Import ignores it.
        /// </summary>
        private Interfaces.DelegateCommand _importCommand;
        public Interfaces.DelegateCommand ImportCommand
        {
            get
            {
                if (_importCommand == null)
                {
                    _importCommand = new Interfaces.DelegateCommand(param =>
                    {
                        this.Import(param as Models.DynaInboundProductTransactionModel);
                    }, canExecute: param =>
                    {
                        return this.CanImport(param as Models.DynaInboundProductTransactionModel);
                    });
                }
                return _importCommand;
            }
        }
        /// <summary>
        /// Set only by the first constructor and passed on to the edit window that opens after a
        /// save; with the second constructor it stays null.
        /// </summary>
        private DynaInboundProductTransactionsEditableListViewModel _dynaInboundProductTransactionsEditableListViewModel;
        private ObservableCollection<Models.DynaInboundProductTransactionModel> _parsedProductTransactionModels;
        /// <summary>
        /// Replaced with a new empty collection at the start of each load, then filled in place
        /// once every source has been read.
        /// </summary>
        public ObservableCollection<Models.DynaInboundProductTransactionModel> ParsedProductTransactionModels
        {
            get
            {
                return _parsedProductTransactionModels;
            }
            set
            {
                _parsedProductTransactionModels = value;
                NotifyPropertyChanged(
                    "_parsedProductTransactionModels");
            }
        }
        private Models.DynaTransactionTypeModel _transactionTypeModel;
        /// <summary>
        /// Never returns null, because a blank model is created on first read if none has been
        /// assigned.
        /// </summary>
        public Models.DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    _transactionTypeModel = new Models.DynaTransactionTypeModel();
                }
                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged(
                    "TransactionTypeModel");
            }
        }
        #endregion Properties
        #region Constructor
        public DynaInboundProductTransactionsDynaOrdImporterViewModel(DynaInboundProductTransactionsEditableListViewModel dynaInboundProductTransactionsEditableListViewModel) : base(true)
        {
            this._dynaInboundProductTransactionsEditableListViewModel = dynaInboundProductTransactionsEditableListViewModel;
            // The transaction type has to be set before LoadInbound runs, because every source is
            // queried with its entity id.
            this.TransactionTypeModel = this._dynaInboundProductTransactionsEditableListViewModel.TransactionTypeModel;
            this.LoadInbound();
        }
        public DynaInboundProductTransactionsDynaOrdImporterViewModel(Models.DynaTransactionTypeModel transactionTypeModel) : base(true)
        {
            this.TransactionTypeModel = transactionTypeModel;
            this.LoadInbound();
        }
        #endregion Constructor
        #region Methods
        /// <summary>
        /// Being async void, it is not awaited by the constructors: the view model is usable at
        /// once with an empty list that fills in when the awaits complete. Sources are queried one
        /// after another in a fixed order and their results are concatenated.
        /// </summary>
        private async void LoadInbound()
        {
            try
            {
                this.ParsedProductTransactionModels = new ObservableCollection<Models.DynaInboundProductTransactionModel>();

                List<ProductTransaction> productTransactions = new List<ProductTransaction>();

                if (global::DynaConnect.WebOrd.WebordManager.IsDynaOrdEnabled)
                {
                    productTransactions.AddRange(await DynaConnectHelpers.LoadDynaOrdInbounds(this.TransactionTypeModel.Entity.Id));
                }

                if (global::DynaConnect.Onducart.OnducartManager.IsConnected)
                {
                    // The callback reports each problem the source raises during its import, as a
                    // warning or an error by its flag, and the load carries on.
                    productTransactions.AddRange(await global::DynaConnect.Onducart.OnducartManager.ImportInbounds(this.TransactionTypeModel.Entity.Id, (error, isWarning) =>
                    {
                        Domain.Components.NotificationAlert.NotificationAlertManager.Send("ERROR IMPORT", error, 10, isWarning ? NotificationType.Warning : NotificationType.Error);
                    }));
                }

                if (global::DynaConnect.Saica.SaicaManager.IsConnected)
                {
                    productTransactions.AddRange(await global::DynaConnect.Saica.SaicaManager.ImportInbounds(this.TransactionTypeModel.Entity.Id, (error, isWarning) =>
                    {
                        Domain.Components.NotificationAlert.NotificationAlertManager.Send("ERROR IMPORT", error, 10, isWarning ? NotificationType.Warning : NotificationType.Error);
                    }));
                }

                if (CustomizedCode.IsPapelera())
                {
                    // This source's callback carries no warning flag, so every message it reports
                    // is shown as an error.
                    productTransactions.AddRange(await global::DynaConnect.Gazella.GazellaManager.ImportInbounds(this.TransactionTypeModel.Entity.Id, (error) =>
                    {
                        Domain.Components.NotificationAlert.NotificationAlertManager.Send("ERROR IMPORT", error, 10, NotificationType.Error);
                    }));
                }

                // Also fires when no source is enabled or connected; the loop below then adds
                // nothing.
                if (!productTransactions.Any())
                {
                    Domain.Components.NotificationAlert.NotificationAlertManager.Send(ERP.Core.Properties.Resources.Default_Messages_Warning_Label, "NO VALID DOCUMENTS FOUND", 10, NotificationType.Error);
                }

                foreach (var productTransaction in productTransactions)
                {
                    var parsedProductTransactionModel = new Models.DynaInboundProductTransactionModel(productTransaction);

                    // Transactions that fail validation are dropped without a message, so when
                    // every one of them fails the list ends up empty and no warning is shown.
                    if (!parsedProductTransactionModel.Validate())
                    {
                        continue;
                    }

                    this.ParsedProductTransactionModels.Add(parsedProductTransactionModel);
                }
            }
            catch (System.Exception ex)
            {
                // Rows are added only after all sources have been read, so an exception from any
                // source leaves the list empty, including the results already fetched from earlier
                // sources.
                Domain.Components.NotificationAlert.NotificationAlertManager.Send("ERROR IMPORT", ex.Message, 10, NotificationType.Error);
            }
        }
        /// <summary>
        /// Serves as the command's can-execute. Because it is re-evaluated on every validation
        /// tick, a row that becomes valid after editing enables the command at the next tick.
        /// </summary>
        public bool CanImport(Models.DynaInboundProductTransactionModel param)
        {
            if (param == null)
            {
                return false;
            }

            return param.Validate();
        }
        public void Import(Models.DynaInboundProductTransactionModel param)
        {
            if (param == null)
            {
                return;
            }

            // A non-null result from Save counts as success; on null the row stays in the list and
            // no window opens.
            if (param.Save(this.DbContext) != null)
            {
                this.ParsedProductTransactionModels.Remove(param);

                DynaWindow window = null;

                // The edit view gets the list view model from the first constructor and the id
                // that the save gave the entity.
                window = new EditWindow(
                    new DynaInboundProductTransactionEdit(this._dynaInboundProductTransactionsEditableListViewModel, param.Entity.Id));

                window.WindowState = WindowState.Maximized;
                window.SizeToContent = SizeToContent.Manual;

                // The window is titled with the transaction type's description.
                WindowsManager.OpenWindow(window, this.TransactionTypeModel.Entity.Description);
            }
        }
        /// <summary>
        /// Row validity can change without the command being told, so can-execute is raised again
        /// on every tick before the base handling runs.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            this.ImportCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        #endregion Methods
    }
}
