/*
 * Shows the product transactions of one transaction type in a paged, sortable list, and opens add,
 * view and edit windows for them. The type is found by matching a transaction type's Description
 * to the name of the submenu item selected in the main window. The constructor builds a query
 * restricted to that type, with eager-loaded related entities and a sorter, wraps it in a
 * paginator and starts the first asynchronous load. Paging, sorting and filtering all reload
 * through BuildListAsync, and ModelBuilder wraps each entity it returns. The add and edit windows
 * share App.DatabaseContext and call SaveChanges on it when they close.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactions.InboundProductTransactions;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class InboundProductTransactionsEditableListViewModel :
        BaseEditableListViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region Fields

        public bool _isFiltering;
        private ProductTransactionFilterModel _baseFilterModel;
        private IFilterModel<ProductTransaction, IGenericTable<ITableField>> _filterModel;
        private TransactionTypeModel _transactionTypeModel;

        #endregion

        #region Properties

        /// <summary>
        /// Set to false by Filter before it reloads, and by ClearFilter.
        /// </summary>
        public bool IsFiltering
        {
            get { return _isFiltering; }
            set { _isFiltering = value; NotifyPropertyChanged("IsFiltering"); }
        }

        /// <summary>
        /// Created lazily, so after ClearFilter sets it to null the next read returns a fresh,
        /// empty filter model.
        /// </summary>
        public ProductTransactionFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                {
                    _baseFilterModel = new ProductTransactionFilterModel();
                }

                return _baseFilterModel;
            }
            set { _baseFilterModel = value; NotifyPropertyChanged("BaseFilterModel"); }
        }

        /// <summary>
        /// While no filter model has been assigned, a read attaches OnPropertyChanged to
        /// BaseFilterModel.PropertyChanged, so edits to the base filter call back into the filter
        /// model.
        /// </summary>
        public override IFilterModel<ProductTransaction, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel == null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                }

                return _filterModel;
            }
            set
            {
                _filterModel = value;
                NotifyPropertyChanged("FilterModel");
            }
        }

        /// <summary>
        /// Forwards any property change of the base filter to whichever filter model is assigned
        /// when the event fires.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        #endregion

        public override void ChangePage(Page page)
        {
            BuildListAsync(
                onResult: ModelBuilder,
                page: page
            );
        }

        /// <summary>
        /// Updates the chosen field's direction in the paginator's sorter, then reloads the list
        /// with the new ordering.
        /// </summary>
        public override void Sort(SortableField<ProductTransaction> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildListAsync(onResult: ModelBuilder);
        }

        /// <summary>
        /// Drops both filter models and resets the flag. Reading BaseFilterModel below creates a
        /// new instance through its lazy getter. The handler must be attached to that new instance
        /// so later edits still reach the filter callback.
        /// </summary>
        public override void ClearFilter(object param)
        {
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged("FilterModel");
            NotifyPropertyChanged("BaseFilterModel");
            _filterModel?.OnFilterCallback();

            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Resolved once and cached. First throws InvalidOperationException if no transaction
        /// type's Description equals the selected submenu name. AsNoTracking keeps the loaded
        /// entity out of the shared context's change tracking.
        /// </summary>
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    string subMenuName = (CurrentWindow.DataContext as MainWindowViewModel).MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;

                    _transactionTypeModel = new TransactionTypeModel(App.DatabaseContext.TransactionTypes.AsNoTracking()
                        .First(x => x.Description.Equals(subMenuName)));
                }

                return _transactionTypeModel;
            }
        }

        /// <summary>
        /// TransactionTypeModel is read here, before the query is built, so the submenu must
        /// already be selected when this list is constructed.
        /// </summary>
        public InboundProductTransactionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IsUndockable = false;

            FilterViewModel = new InboundProductTransactionsFilterViewModel(
                filter: () => { Filter(); },
                transactionTypeModel: TransactionTypeModel
            );

            // Navigation properties eagerly loaded with each page; the sort keys below read
            // through several of them, such as Supplier.Name1 and Currency.Code.
            var foreignKeysToEagerLoad = new List<string>
            {
                "TransactionType",
                "Customer",
                "Deposit",
                "Supplier",
                "Machine",
                "PaymentMethod",
                "CarriageType",
                "TransportType",
                "StateIdComboBoxItem",
                "Currency",
                "HolderDeposit",
                "Carrier",
                "InvoiceCustomer",
                "SubCarrier",
                "Deadline",
                "Destination",
                "Currency"
            };

            var queryBuilder = new QueryBuilder<ProductTransaction>(App.DatabaseContext.ProductTransactions, 
                includes: foreignKeysToEagerLoad);

            // Added as a default condition, so every page, sort and filter is limited to this
            // list's transaction type. The lambda reads the cached TransactionTypeModel, so the Id
            // does not change.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.TransactionTypeId == TransactionTypeModel.Entity.Id);

            // DocumentNumber is descending with priority 1 and DocumentDate is descending. The
            // numeric fields are sorted through ToString, which compares text, so "10" comes
            // before "9".
            List<SortableField<ProductTransaction>> sortableFields = new List<SortableField<ProductTransaction>>
            {
                new SortableField<ProductTransaction>(entity => entity.TransactionType.Description),
                new SortableField<ProductTransaction>(
                    key: entity => entity.DocumentNumber, 
                    direction: SortDirection.Descending, 
                    priority: 1
                ),
                new SortableField<ProductTransaction>(
                    key: entity => entity.DocumentDate, 
                    direction: SortDirection.Descending
                ),
                new SortableField<ProductTransaction>(entity => entity.Deposit.Description),
                new SortableField<ProductTransaction>(entity => entity.Supplier.Name1),
                new SortableField<ProductTransaction>(entity => entity.PaymentMethod.Description),
                new SortableField<ProductTransaction>(entity => entity.CarriageType.Description),
                new SortableField<ProductTransaction>(entity => entity.TransportType.Description),
                new SortableField<ProductTransaction>(entity => entity.Discount1.ToString()),
                new SortableField<ProductTransaction>(entity => entity.Discount2.ToString()),
                new SortableField<ProductTransaction>(entity => entity.StateIdComboBoxItem.SortIndex.ToString()),
                new SortableField<ProductTransaction>(entity => entity.Currency.Code),
                new SortableField<ProductTransaction>(entity => entity.ExchangeRateValue.ToString()),
                new SortableField<ProductTransaction>(entity => entity.Customer.Name1),
                new SortableField<ProductTransaction>(entity => entity.Destination.Name1),
                new SortableField<ProductTransaction>(entity => entity.InvoiceCustomer.Name1),
                new SortableField<ProductTransaction>(entity => entity.Carrier.Description),
                new SortableField<ProductTransaction>(entity => entity.SubCarrier.Description),
                new SortableField<ProductTransaction>(entity => entity.Deadline.Description),
                new SortableField<ProductTransaction>(entity => entity.IssueDate)
            };

            var sorter = new Sorter<ProductTransaction>(sortableFields);

            // The paginator must exist before BuildListAsync runs, because Filter and the load
            // both go through it.
            Paginator = new Paginator<ProductTransaction>(queryBuilder, 15, 7, sorter);
            BuildListAsync(onResult: ModelBuilder);
        }

        public override ProductTransactionModel ModelBuilder(ProductTransaction entity)
        {
            return new ProductTransactionModel(entity);
        }

        /// <summary>
        /// Wraps a new, unsaved ProductTransaction and opens it in a modal dialog of fixed size
        /// 1300 by 800. onClosing can stop the dialog from closing. Once the dialog has closed, the
        /// add view model is cancelled and the shared context is saved.
        /// </summary>
        public override void Add(object param)
        {
            ProductTransactionModel productTransactionModel = new ProductTransactionModel(new ProductTransaction());

            var inboundProductTransactionAdd = new InboundProductTransactionAdd(this, productTransactionModel);

            var dynaWindow = new AddWindow(inboundProductTransactionAdd, shouldCenter: false);
            dynaWindow.SetStaticDimensions(width: 1300, height: 800);

            WindowsManager.OpenWindowDialog(
                childWindow: dynaWindow,
                nameResourceKey: "InboundProductTransactions.InboundProductTransactionAdd.Title.Label",
                onClosed: () =>
                {
                    var viewModel = inboundProductTransactionAdd.DataContext as InboundProductTransactionAddViewModel;
                    viewModel.CancelAsync();

                    App.DatabaseContext.SaveChanges();
                },
                willCloseEvent: onClosing
            );
        }

        /// <summary>
        /// Closing goes ahead at once if the entity has no Id yet (null or zero) or the add view
        /// model reports it has saved. Otherwise the close is cancelled before the await, because
        /// the Closing event cannot wait for the asynchronous dialog. The user is then asked to
        /// confirm abandoning the entry. On Affirmative, the record is deleted through the shared
        /// context and this handler is removed before Close, so closing does not prompt again. On
        /// any other answer, the window stays open.
        /// </summary>
        private async void onClosing(object sender, CancelEventArgs e)
        {
            var window = sender as AddWindow;
            var inboundProductTransactionAddViewModel = window.DataContext as InboundProductTransactionAddViewModel;

            if (MathExtensions.IsNullOrZero(inboundProductTransactionAddViewModel.Model.Entity.Id)
                || inboundProductTransactionAddViewModel.HasSaved)
            {
                inboundProductTransactionAddViewModel.CancelAsync();
                return;
            }
            else
            {
                e.Cancel = true;

                var settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                var result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(
                    owner: window, title: "Annullare l'inserimento?",
                    message: "",
                    style: MessageDialogStyle.AffirmativeAndNegative, settings: settings);

                if (result == MessageDialogResult.Affirmative)
                {
                    inboundProductTransactionAddViewModel.CancelAsync();

                    inboundProductTransactionAddViewModel.Model.Delete(App.DatabaseContext);

                    window.Closing -= onClosing;
                    window.Close();
                }

            }
        }

        /// <summary>
        /// Transactions whose StateId matches the WaitingForAccounting or Accounted Id from
        /// AppSettings open in a read-only view window, which gets no close callback. All other
        /// states open an editable window; closing it cancels its view model and saves the shared
        /// context.
        /// </summary>
        public override void Edit(ProductTransactionModel model)
        {
            if (model.Entity.StateId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:WaitingForAccounting") ||
                model.Entity.StateId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Accounted"))
            {
                var viewWindow = new ViewWindow(
                    new InboundProductTransactionView(this, model),
                    shouldCenter: false
                );
                viewWindow.SetStaticDimensions(width: 1300, height: 800);

                WindowsManager.OpenWindow(viewWindow, "InboundProductTransactions.InboundProductTransactionView.Title.Label");
                return;
            }

            var inboundProductTransactionEdit = new InboundProductTransactionEdit(this, model);

            var dynaWindow = new EditWindow(inboundProductTransactionEdit, shouldCenter: false);
            dynaWindow.SetStaticDimensions(width: 1300, height: 800);

            WindowsManager.OpenWindow(
                childWindow: dynaWindow,
                nameResourceKey: "InboundProductTransactions.InboundProductTransactionEdit.Title.Label",
                onClosed: () =>
                {
                    var viewModel = inboundProductTransactionEdit.DataContext as InboundProductTransactionEditViewModel;
                    viewModel.CancelAsync();

                    App.DatabaseContext.SaveChanges();
                }
            );
        }

        public override void Delete(ProductTransactionModel model)
        {
        }

        /// <summary>
        /// Does nothing until the paginator exists. Otherwise it calls ResetDefaults on the query
        /// builder, then reloads with the filter view model's where expressions and no page given.
        /// </summary>
        public override void Filter()
        {
            if (Paginator != null)
            {
                Paginator.QueryBuilder.ResetDefaults();

                var whereExpressions = FilterViewModel.GetWhereExpressions();

                Page page = null;

                IsFiltering = false;

                BuildListAsync(
                    ModelBuilder,
                    page,
                    whereExpressions
                );
            }
        }
    }
}
