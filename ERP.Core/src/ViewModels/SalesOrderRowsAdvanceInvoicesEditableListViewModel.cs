/*
 * Shows a paged, filterable, read-only list of sales order rows that are open to advance
 * invoicing, and lets the user check rows and create advance invoices for them. The constructor
 * builds a query of open, undeleted rows whose advance invoice type is in AdvanceInvoiceTypes and
 * that meet either the on-production/on-order rule or the tray-assembly rule, then hands it to a
 * Paginator and loads the first page. Changes on the filter model, on its entity or in the filter
 * view model all lead to Filter. CreateInvoice asks for confirmation, sends the checked rows to
 * SalesOrderRowModel.CreateAdvanceInvoice, reloads and reports the outcome in a snackbar, while
 * the validation tick keeps the command's enabled state current.
 */
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.SalesOrderRows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using LinqKit;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BaseViewModel = ERP.Core.ViewModels.Base.BaseViewModel;
using System.Data;
using ERP.Core.Exceptions;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels {
    public class SalesOrderRowsAdvanceInvoicesEditableListViewModel : BaseEditableListViewModel<SalesOrderRowModel, SalesOrderRow> {
        /// <summary>
        /// Backing field for IsFiltering; ClearFilter resets it through the property so bindings
        /// are notified.
        /// </summary>
        public bool _isFiltering = false;
        private SalesOrderRowAdvanceInvoiceFilterModel _baseFilterModel;
        public bool IsFiltering {
            get => _isFiltering;
            set {
                _isFiltering = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Created lazily on first read, so after ClearFilter sets it to null the next read yields
        /// a fresh, empty filter.
        /// </summary>
        public SalesOrderRowAdvanceInvoiceFilterModel BaseFilterModel {
            get {
                if (_baseFilterModel == null)
                    _baseFilterModel = new SalesOrderRowAdvanceInvoiceFilterModel();
                return _baseFilterModel;
            }
            set {
                _baseFilterModel = value;
                NotifyPropertyChanged();
            }
        }

        private IFilterModel<SalesOrderRow, IGenericTable<ITableField>> _filterModel;
        /// <summary>
        /// On first read it subscribes OnPropertyChanged to both BaseFilterModel and the inner
        /// filter entity, and points the callback at Filter, so editing any filter field reruns the
        /// query. This wiring runs only while _filterModel is null, so after ClearFilter nulls it
        /// the next read wires the new instance.
        /// </summary>
        public override IFilterModel<SalesOrderRow, IGenericTable<ITableField>> FilterModel {
            get {
                if (_filterModel == null) {
                    BaseFilterModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
                    this._filterModel = BaseFilterModel.FilterModel;
                    _filterModel.Entity.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
                    _filterModel.OnFilterCallback = () => {
                        Filter();
                    };
                }
                return _filterModel;
            }
            set {
                _filterModel = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Needs _filterModel to have been built by the FilterModel getter, because only the getter
        /// sets OnFilterCallback.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            _filterModel.OnFilterCallback();
        }

        private Interfaces.DelegateCommand _createInvoiceCommand;

        public Interfaces.DelegateCommand CreateInvoiceCommand {
            get {
                if (_createInvoiceCommand == null) {
                    _createInvoiceCommand = new Interfaces.DelegateCommand((param) =>
                        CreateInvoice(),

                    (param) =>
                        CanCreateInvoice()

                    );
                }
                return _createInvoiceCommand;
            }
        }

        /// <summary>
        /// Enabled only when the list has loaded, at least one row is checked and every checked row
        /// allows an advance invoice. The Any check is needed because All on no checked rows would
        /// return true. For example, with three rows checked and one of them not allowed, the
        /// result is false.
        /// </summary>
        public bool CanCreateInvoice() {
            if (this.ModelsListAsync.IsSuccessfullyCompleted) {
                if (this.ModelsListAsync.Result.Any(x => x.IsChecked)) {
                    return this.ModelsListAsync.Result.Where(x => x.IsChecked)
                        .All(x => x.CanCreateAdvanceInvoice);
                } else {
                    return false;
                }
            } else {
                return false;
            }
        }

        public async Task CreateInvoice() {
            try {
                // Closing the dialog with cancel maps to Negative, so dismissing it never creates
                // invoices.
                var metroDialogSettings = new MetroDialogSettings() {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text", defaultValue: null),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text", defaultValue: null),
                    DialogResultOnCancel = MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative
                };

                var result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow,
                    App.Resources.GetByKey("Dialogs.ConfirmCreationAdvanceInvoiceDialog.Message.Text", defaultValue: null),
                    string.Empty,
                    style: MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                    metroDialogSettings);

                if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative) {
                    // Only the checked rows of the current page's loaded list are passed.
                    bool success = SalesOrderRowModel.CreateAdvanceInvoice(this.ModelsListAsync.Result
                        .Where(x => x.IsChecked)
                        .ToList());

                    if (success) {
                        // Reloads the list with the current filter so it reflects the saved
                        // changes.
                        this.Filter();

                        Application.Current.Dispatcher.Invoke(() => {
                            MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", defaultValue: null));
                        });
                    } else {
                        Application.Current.Dispatcher.Invoke(() => {
                            MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", defaultValue: ""));
                        });
                    }
                }
            }
            catch (Exception) {
                // Any exception, whether from the dialog or from creation, shows the same
                // save-error snackbar as a false result.
                Application.Current.Dispatcher.Invoke(() => {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", defaultValue: ""));
                });
            }
        }

        /// <summary>
        /// Raised on the UI thread at each validation tick, so the command's enabled state follows
        /// the checked rows and CanCreateAdvanceInvoice.
        /// </summary>
        public override async Task OnValidationTickElapsed() {
            Application.Current.Dispatcher.Invoke(() => {
                this.CreateInvoiceCommand.RaiseCanExecuteChanged();
            });
        }

        private List<int> _advanceInvoiceTypes = null;
        /// <summary>
        /// Built once and cached: the three production and tray-assembly types are always included,
        /// and the on-order type is added only when the advanced-procedure setting is false. Later
        /// changes to that setting are not picked up by this instance.
        /// </summary>
        public List<int> AdvanceInvoiceTypes {
            get {
                if (_advanceInvoiceTypes == null) {
                    _advanceInvoiceTypes = new List<int> {
                        SalesOrderRowModel.OnProductionAdvanceInvoiceTypeId,
                        SalesOrderRowModel.TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId,
                        SalesOrderRowModel.TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId
                    };

                    bool advanceInvoiceUseAdvancedProcedure = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceUseAdvancedProcedure");
                    if (!advanceInvoiceUseAdvancedProcedure) {
                        _advanceInvoiceTypes.Add(SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId);
                    }
                }

                return _advanceInvoiceTypes;
            }
        }

        public SalesOrderRowsAdvanceInvoicesEditableListViewModel(
            bool shouldPaginate = true
            ) : base(shouldPaginate) {
            this.FilterViewModel = new SalesOrderRowsAdvanceInvoicesFilterViewModel(() => {
                Filter();
            });

            var includes = new List<string>() { "Order", "Order.Customer", "Product", "Product.ProductGroup", "AdvanceInvoiceTypeIdComboBoxItem", "Deliveries" };
            IQueryBuilder<SalesOrderRow> queryBuilder = new QueryBuilder<SalesOrderRow>(DbContext.SalesOrderRows, includes: includes);

            queryBuilder.DefaultWhereExpressions.Add((entity) => true);
            queryBuilder.DefaultWhereExpressions.Add(x => !x.IsClosed && !x.IsDeleted);

            // Keeps only rows whose nullable type is set and is one of AdvanceInvoiceTypes.
            queryBuilder.DefaultWhereExpressions.Add(x => x.AdvanceInvoiceTypeId != null && AdvanceInvoiceTypes.Contains(x.AdvanceInvoiceTypeId.Value));
            // The type ids and the setting are copied into locals, so the expressions below
            // capture plain values.
            int productionTypeId = SalesOrderRowModel.OnProductionAdvanceInvoiceTypeId;
            int trayAssemblyAssembledOutboundTypeId = SalesOrderRowModel.TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId;
            int trayAssemblyNotAssembledOutboundTypeId = SalesOrderRowModel.TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId;
            int onOrderAdvanceInvoiceTypeId = SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId;
            bool advanceInvoiceUseAdvancedProcedure = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceUseAdvancedProcedure");
            // Covers on-production rows, and on-order rows when the advanced procedure is off.
            // Such a row qualifies only if no undeleted product transaction row points at any of
            // its deliveries.
            System.Linq.Expressions.Expression<Func<SalesOrderRow, bool>> onProductionOrOnOrderExpression =
                x =>
                    (x.AdvanceInvoiceTypeId == productionTypeId ||
                        (!advanceInvoiceUseAdvancedProcedure && x.AdvanceInvoiceTypeId == onOrderAdvanceInvoiceTypeId))

                    &&

                    !DbContext.ProductTransactionRows.Any(y => !y.IsDeleted && x.Deliveries.Any(z => z.Id == y.DeliveryId));

            int thirdPartyInvoice = DynaTransactionTypeModel.InvoiceThirdPartyTreatmentId;
            // A tray-assembly row qualifies only when an undeleted production order row has the
            // same row number and a ProductionOrderId equal to the row's SalesOrderId. Its
            // third-party-invoiced quantity must also be below the quantity shipped to the
            // subcontractor for that production order row and product. For example, 40 invoiced
            // against 100 shipped keeps the row, while 100 against 100 drops it. DefaultIfEmpty(0)
            // makes either sum 0 when it has no rows.
            System.Linq.Expressions.Expression<Func<SalesOrderRow, bool>> trayAssemblyExpression =
                x =>
                    (x.AdvanceInvoiceTypeId == trayAssemblyAssembledOutboundTypeId ||
                        x.AdvanceInvoiceTypeId == trayAssemblyNotAssembledOutboundTypeId)

                    &&

                    DbContext.ProductionOrderRows.Where(productionOrderRow =>
                        productionOrderRow.RowNumber == x.RowNumber
                        && productionOrderRow.ProductionOrderId == x.SalesOrderId
                        && !productionOrderRow.IsDeleted).FirstOrDefault() != null

                    &&

                    DbContext.ProductTransactionRows
                        .Where(y => y.ProductTransaction.TransactionType.ThirdPartyTreatmentId == thirdPartyInvoice
                            && y.Delivery.SalesOrderRowId == x.Id
                            && !y.IsDeleted)
                        .Select(y => y.MainQuantity)
                        .DefaultIfEmpty(0)
                        .Sum()
                    <
                    DbContext.GetProductionOrderRowStock(DbContext.ProductionOrderRows.Where(productionOrderRow =>
                        productionOrderRow.RowNumber == x.RowNumber
                        && productionOrderRow.ProductionOrderId == x.SalesOrderId
                        && !productionOrderRow.IsDeleted).FirstOrDefault().Id,
                        x.ProductId,
                        null,
                        null,
                        false,
                        true,
                        null,
                        null)
                        .Select(y => y.ShippedToSubcontractor)
                        .DefaultIfEmpty(0)
                        .Sum();

            // LinqKit joins the two rules with OR into a single default condition.
            queryBuilder.DefaultWhereExpressions.Add(PredicateBuilder.Or(onProductionOrOnOrderExpression, trayAssemblyExpression));


            // Shows 15 rows per page and 7 page links. Sorting is by document number, product
            // code, customer name and quantity, and the last three columns have null selectors.
            Paginator = new Paginator<SalesOrderRow>(queryBuilder: queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: new Sorter<SalesOrderRow>(new List<SortableField<SalesOrderRow>>(){
                new SortableField<SalesOrderRow>((entity)=>entity.Order.DocumentNumber, 2),
                new SortableField<SalesOrderRow>((entity)=>entity.Product.Code),
                new SortableField<SalesOrderRow>((entity)=>entity.Order.Customer.Name1),
                new SortableField<SalesOrderRow>((entity)=>entity.Quantity),
                new SortableField<SalesOrderRow>((entity)=>null),
                new SortableField<SalesOrderRow>((entity)=>null),
                new SortableField<SalesOrderRow>((entity)=>null),
            }));
            // Loads the first page as soon as the view model is built.
            this.Filter();
        }

        public override SalesOrderRowModel ModelBuilder(SalesOrderRow entity) => new SalesOrderRowModel(entity);

        /// <summary>
        /// The list is read-only: adding is disabled, and Add, Edit and Delete do nothing.
        /// </summary>
        public override bool CanAdd(object param) {
            return false;
        }

        public override void Add(object param) {

        }

        public override void Edit(SalesOrderRowModel model) {

        }

        public override void Delete(SalesOrderRowModel model) {

        }

        /// <summary>
        /// Reopens this same list in a separate maximized child window titled by the resource key.
        /// </summary>
        public override void UndockEditableList(object param) {
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new SalesOrderRowsAdvanceInvoicesEditableList())) {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.SalesOrderRowsAdvanceInvoices.Text");
        }

        public override void ChangePage(Domain.Components.Paginator.Page page) {
            // Loads the chosen page with the model builder and no further arguments.
            BuildListAsync(ModelBuilder, page, null, null, null);
        }

        public override void Sort(SortableField<SalesOrderRow> sortableField) {
            // Sets the sort direction for the chosen field, then rebuilds the list.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        public override void ClearFilter(object param) {
            // Nulling both filter fields makes the next reads create a new BaseFilterModel and
            // rewire the FilterModel handlers, and the two notifications below prompt bindings to
            // read them again.
            this.BaseFilterModel = null;
            this.FilterModel = null;
            this.IsFiltering = false;
            NotifyPropertyChanged("FilterModel");
            NotifyPropertyChanged("BaseFilterModel");
            // Works only if FilterModel was rebuilt through its getter after the reset, and then
            // reruns Filter with the empty filter.
            _filterModel.OnFilterCallback();
            BaseFilterModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
        }
    }
}
