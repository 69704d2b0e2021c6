/*
 * Drives the editable, paged list of outbound product transactions. The constructor wires up a
 * filter view model, a query builder with includes and a fixed transaction-type condition, a
 * sorter and a paginator, then starts the first load. Filter, Sort and ChangePage all rebuild the
 * list through BuildListAsync, with ModelBuilder wrapping each entity. Add, Edit and Delete open
 * windows or dialogs whose view models receive this list. Closing an unsaved add window asks for
 * confirmation, and on yes the already stored entity is deleted. Changes to BaseFilterModel are
 * forwarded to the filter model's callback.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ProductTransactions.OutboundProductTransactions;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using Humanizer;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using AppSettings = ERP.Domain.Components.AppSettings;

namespace ERP.Core.ViewModels
{
    public class OutboundProductTransactionsEditableListViewModel : BaseEditableListViewModel<ProductTransactionModel, ProductTransaction>
    {
        public bool _isFiltering;
        /// <summary>
        /// Filter and ClearFilter reset this to false, and nothing in this class sets it to true.
        /// </summary>
        public bool IsFiltering
        {
            get => _isFiltering;
            set
            {
                _isFiltering = value; NotifyPropertyChanged(nameof(IsFiltering));
            }
        }

        private ProductTransactionFilterModel _baseFilterModel;
        /// <summary>
        /// The model is created lazily on first read, so after ClearFilter assigns null, the next
        /// read yields a fresh, empty filter model.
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
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        private Domain.Interfaces.Models.IFilterModel<ProductTransaction, IGenericTable<ITableField>> _filterModel;
        /// <summary>
        /// While the backing field is null, each read subscribes OnPropertyChanged to
        /// BaseFilterModel's PropertyChanged and returns null. Once a filter model is assigned,
        /// reads just return it.
        /// </summary>
        public override Domain.Interfaces.Models.IFilterModel<ProductTransaction, IGenericTable<ITableField>> FilterModel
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
                NotifyPropertyChanged(nameof(FilterModel));
            }
        }

        /// <summary>
        /// Every BaseFilterModel property change is forwarded to the filter model's
        /// OnFilterCallback. Because it reads _filterModel directly, it depends on a filter model
        /// having been assigned before a criterion changes.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback.Invoke();
        }

        private TransactionTypeModel _transactionTypeModel;

        /// <summary>
        /// The property is read-only here. The constructor passes its value to the filter view
        /// model, and the default where condition reads it.
        /// </summary>
        public TransactionTypeModel TransactionTypeModel => _transactionTypeModel;

        public string BuilderFieldValueDetail { get; set; }

        public OutboundProductTransactionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IsUndockable = false;
            // The filter callback calls Filter, which checks Paginator for null because this view
            // model is created before Paginator is assigned further down.
            FilterViewModel = new OutboundProductTransactionsFilterViewModel(new System.Action(() => {
                Filter();
            }), TransactionTypeModel);

            // These are the navigation paths loaded together with each transaction, including
            // nested ones such as Carrier.Supplier.City and Destination.City.Province, which the
            // sort keys below also reach into.
            List<string> includes = new List<string>
            {
                nameof(TransactionType),
                nameof(Customer),
                nameof(Deposit),
                nameof(Supplier),
                nameof(Machine),
                nameof(PaymentMethod),
                nameof(CarriageType),
                nameof(TransportType),
                "StateIdComboBoxItem",
                nameof(Currency),
                "HolderDeposit",
                nameof(Carrier),
                "Carrier.Supplier",
                "Carrier.Supplier.City",
                "InvoiceCustomer",
                "SubCarrier",
                nameof(Deadline),
                nameof(Destination),
                "Destination.City",
                "Destination.City.Province",
                nameof(Currency),
            };

            Domain.Interfaces.Queries.IQueryBuilder<ProductTransaction> queryBuilder = new Domain.Components.Queries.QueryBuilder<ProductTransaction>(App.DatabaseContext.ProductTransactions,
                null, null, null, includes);
            // The lambda captures the property rather than its current value, so
            // TransactionTypeModel.Entity.Id is read each time the query is translated. Every list
            // query is limited to that single transaction type.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.TransactionTypeId == TransactionTypeModel.Entity.Id);

            // Only DocumentNumber and DocumentDate are given a descending direction and an extra
            // number (1 and 0), while the other fields use the SortableField defaults. Numeric
            // keys such as the discounts, the state sort index and the exchange rate are converted
            // with ToString, so ordering on them compares their text form.
            List<Domain.Components.Sorter.SortableField<ProductTransaction>> sortableFields = new List<Domain.Components.Sorter.SortableField<ProductTransaction>>();
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.TransactionType.Description));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.DocumentNumber, Domain.Components.Sorter.SortDirection.Descending, 1));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.DocumentDate, Domain.Components.Sorter.SortDirection.Descending, 0));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Deposit.Description));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Supplier.Name1));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.PaymentMethod.Description));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.CarriageType.Description));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.TransportType.Description));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Discount1.ToString()));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Discount2.ToString()));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.StateIdComboBoxItem.SortIndex.ToString()));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Currency.Code));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.ExchangeRateValue.ToString()));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Customer.Name1));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Destination.Name1));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.InvoiceCustomer.Name1));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Carrier.Description));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.SubCarrier.Description));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Deadline.Description));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.Machine.Description));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.IssueDate));
            sortableFields.Add(new Domain.Components.Sorter.SortableField<ProductTransaction>(entity => entity.TransportDateTime));

            Domain.Interfaces.Sorter.ISorter<ProductTransaction> sorter = new Domain.Components.Sorter.Sorter<ProductTransaction>(sortableFields);

            // The paginator takes ownership of the query builder and sorter; Filter and Sort reach
            // them later through Paginator.QueryBuilder and Paginator.Sorter.
            Paginator = new Paginator<ProductTransaction>(queryBuilder, 15, 7, sorter);

            // The first load runs with no page and no extra where expressions, and the call is not
            // awaited here.
            BuildListAsync(ModelBuilder);

        }

        /// <summary>
        /// Each loaded entity is wrapped in a ProductTransactionModel, and every BuildListAsync
        /// call in this class passes this method.
        /// </summary>
        public override ProductTransactionModel ModelBuilder(ProductTransaction entity) => new ProductTransactionModel(entity);

        /// <summary>
        /// A new, unsaved ProductTransaction is wrapped and shown in an add window opened through
        /// OpenWindowDialog. Its callback cancels the add view model and then saves the shared
        /// App.DatabaseContext, and onClosing is attached to decide whether the window may close.
        /// </summary>
        public override void Add(object param)
        {
            ProductTransactionModel productTransactionModel = new ProductTransactionModel(new ProductTransaction());
            OutboundProductTransactionAdd outboundProductTransactionAdd = new OutboundProductTransactionAdd(this, productTransactionModel);
            DynaWindow outboundProductTransactionAddWindow = new AddWindow(outboundProductTransactionAdd, false);
            outboundProductTransactionAddWindow.SetStaticDimensions(1350, 800);
            WindowsManager.OpenWindowDialog(outboundProductTransactionAddWindow, $"OutboundProductTransactions.OutboundProductTransactionAdd.Title.Label", () =>
            {
                (outboundProductTransactionAdd.DataContext as OutboundProductTransactionAddViewModel).CancelAsync();
                App.DatabaseContext.SaveChanges();
            }, onClosing);
        }

        /// <summary>
        /// Closing goes ahead untouched when the entity has no Id yet (null or zero) or the view
        /// model reports it saved. Otherwise the close is cancelled before the await, because an
        /// async void handler returns to the window at its first await and a later e.Cancel would
        /// come too late. On Yes, the add is cancelled, the stored entity is deleted, and the
        /// handler is detached before Close so this check does not run again. On No, the window
        /// stays open.
        /// </summary>
        private async void onClosing(object sender, CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            OutboundProductTransactionAddViewModel viewModel = window.DataContext as OutboundProductTransactionAddViewModel;
            if (Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(viewModel.Model.Entity.Id) || viewModel.HasSaved)
            {
                viewModel.CancelAsync();
                return;
            }

            e.Cancel = true;

            MetroDialogSettings dialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
            };
            MessageDialogResult result = await DialogManager.ShowMessageAsync(window, "Annullare l'inserimento?", "", MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

            if (result == MessageDialogResult.Affirmative)
            {
                viewModel.CancelAsync();
                viewModel.Model.Delete(App.DatabaseContext);
                window.Closing -= onClosing;
                window.Close();
            }
        }

        /// <summary>
        /// A transaction whose StateId matches either configured id, WaitingForAccounting or
        /// Accounted, opens in a view window instead of the edit window, and the method returns
        /// early. All others open for editing through OpenWindow, with no closing handler; its
        /// callback cancels the edit view model and saves App.DatabaseContext.
        /// </summary>
        public override void Edit(ProductTransactionModel model)
        {
            if (model.Entity.StateId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:WaitingForAccounting")
                || model.Entity.StateId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Accounted"))
            {
                DynaWindow productTransactionView = new ViewWindow(new OutboundProductTransactionView(this, model), false);
                productTransactionView.SetStaticDimensions(1300, 800);
                WindowsManager.OpenWindow(productTransactionView, "OutboundProductTransactions.OutboundProductTransactionView.Title.Label");
                return;
            }

            OutboundProductTransactionEdit outboundProductTransactionUpdate = new OutboundProductTransactionEdit(this, model);
            DynaWindow updateView = new EditWindow(outboundProductTransactionUpdate, false);
            updateView.SetStaticDimensions(1350, 800);
            WindowsManager.OpenWindow(updateView, $"OutboundProductTransactions.OutboundProductTransactionEdit.Title.Label", () =>
            {
                (outboundProductTransactionUpdate.DataContext as OutboundProductTransactionEditViewModel).CancelAsync();
                App.DatabaseContext.SaveChanges();
            });
        }

        /// <summary>
        /// Deletion goes through a confirmation dialog whose ProductTransactionDeleteViewModel
        /// receives this list and the model; nothing is removed in this method itself.
        /// </summary>
        public override void Delete(ProductTransactionModel model)
        {
            ConfirmDeletionDialog confirmDeletionDialog = new ConfirmDeletionDialog()
            {
                DataContext = new ProductTransactionDeleteViewModel(this, model)
            };
            ShowDialog(UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(confirmDeletionDialog), string.Empty);
        }

        /// <summary>
        /// The builder's defaults are reset before the filter view model's where expressions are
        /// collected, and a null page is passed along with them to the rebuild.
        /// </summary>
        public override void Filter()
        {
            if (Paginator != null)
            {
                Paginator.QueryBuilder.ResetDefaults();
                List<Expression<System.Func<ProductTransaction, bool>>> whereExpressions = FilterViewModel.GetWhereExpressions();
                Page page = null;
                IsFiltering = false;
                BuildListAsync(ModelBuilder, page, whereExpressions);
            }
        }

        /// <summary>
        /// Only the requested page is passed here; no where expressions go to this call.
        /// </summary>
        public override void ChangePage(Page page) => BuildListAsync(ModelBuilder, page);

        /// <summary>
        /// The chosen field is passed with true to SetSortableFieldsDirection, then the list
        /// reloads with no page or where expressions.
        /// </summary>
        public override void Sort(Domain.Components.Sorter.SortableField<ProductTransaction> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        /// Both filter models are set to null and their change notifications are raised. The
        /// callback is then invoked through _filterModel. The last line reads BaseFilterModel,
        /// which recreates an empty instance and subscribes OnPropertyChanged to it, so later edits
        /// trigger filtering again.
        /// </summary>
        public override void ClearFilter(object param)
        {
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));
            _filterModel.OnFilterCallback.Invoke();
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }
    }
}
