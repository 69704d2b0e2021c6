/*
 * Shows a paged, sortable list of product transactions limited to the one transaction type whose
 * description equals the selected submenu's name, and reloads that list whenever a filter value
 * changes. The constructor resolves the type, builds a query with a default condition on it,
 * attaches a sorter and a paginator, and starts the first load. The FilterModel getter wires
 * change handlers on the base filter model and its entity, so any edit runs Filter. Filter turns
 * each filled-in filter value into a predicate and reloads the list. ClearFilter drops both filter
 * models so the getters rebuild and rewire fresh ones.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProductTransactionsEditableListViewModel : BaseEditableListViewModel<ProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Backing field of IsFiltering; writing it directly skips the change notification that the
        /// property raises.
        /// </summary>
        public bool _isFiltering = false;
        private ProductTransactionFilterModel _baseFilterModel;
        /// <summary>
        /// Taken from BaseFilterModel by the FilterModel getter; while it is null, the next read of
        /// FilterModel attaches the change handlers again.
        /// </summary>
        private IFilterModel<ProductTransaction, IGenericTable<ITableField>> _filterModel;
        public bool IsFiltering
        {
            get
            {
                return _isFiltering;
            }
            set
            {
                _isFiltering = value;
                NotifyPropertyChanged("IsFiltering");
            }
        }

        /// <summary>
        /// Creates a fresh instance on demand, so after ClearFilter sets it to null the next read
        /// yields an empty filter.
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
                NotifyPropertyChanged("BaseFilterModel");
            }
        }

        public override IFilterModel<ProductTransaction, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                // Runs on the first read after construction or after ClearFilter; the setter
                // attaches nothing, so handlers are wired only here.
                if (_filterModel == null)
                {
                    // Together with the entity subscription below, edits on either the base filter
                    // model or the filter entity rerun the filter.
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                    _filterModel = BaseFilterModel.FilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;
                    // Both change handlers reach Filter only through this callback.
                    _filterModel.OnFilterCallback = () =>
                    {
                        Filter();
                    };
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
        /// Ignores which property changed: every change notification from either source reruns the
        /// whole filter.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        private System.Windows.Controls.UserControl _dynamicContent;

        public System.Windows.Controls.UserControl DynamicContent
        {
            get
            {
                return _dynamicContent;
            }
            set
            {
                _dynamicContent = value;
                NotifyPropertyChanged("DynamicContent");
            }
        }

        private TransactionTypeModel _transactionTypeModel;

        public TransactionTypeModel TransactionTypeModel
        {

            get
            {
                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        public string BuilderFieldValueDetail
        {
            get;
            set;
        }

        public ProductTransactionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {


            // The submenu name must equal a TransactionType description, and FirstOrDefault yields
            // null when none matches.
            string subMenuName = (((FrameworkElement)CurrentWindow).DataContext as MainWindowViewModel).MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name;
            TransactionTypeModel = new TransactionTypeModel(App.DatabaseContext.TransactionTypes.Where(x => x.Description.Equals(subMenuName)).FirstOrDefault());

            IQueryBuilder<ProductTransaction> queryBuilder = new QueryBuilder<ProductTransaction>(BaseModel<ProductTransaction, IGenericTable<ITableField>>.DbSet);

            // The lambda reads TransactionTypeModel each time the query is built, so every page
            // and filter stays within this transaction type.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.TransactionTypeId == TransactionTypeModel.Entity.Id);

            // Numeric columns are keyed by their ToString, so they sort as text: for example, 10
            // sorts before 9.
            List<SortableField<ProductTransaction>> sortableFields = new List<SortableField<ProductTransaction>>
            {
                new SortableField<ProductTransaction>(entity => entity.TransactionType.Description, SortDirection.ASC, 0),
                new SortableField<ProductTransaction>(entity => entity.DocumentNumber, SortDirection.DESC, 1),
                new SortableField<ProductTransaction>(entity => entity.DocumentDate, SortDirection.DESC),
                new SortableField<ProductTransaction>(entity => entity.Deposit.Description, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.Supplier.Name1, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.PaymentMethod.Description, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.CarriageType.Description, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.TransportType.Description, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.Discount1.ToString(), SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.Discount2.ToString(), SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.StateIdComboBoxItem.SortIndex.ToString(), SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.Currency.Code, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.ExchangeRateValue.ToString(), SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.Customer.Name1, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.Destination.Name1, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.InvoiceCustomer.Name1, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.Carrier.Description, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.SubCarrier.Description, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.Deadline.Description, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.Machine.Description, SortDirection.ASC),
                new SortableField<ProductTransaction>(entity => entity.IssueDate, SortDirection.ASC)
            };

            ISorter<ProductTransaction> sorter = new Sorter<ProductTransaction>(sortableFields);
            // Each page holds 15 rows.
            Paginator = new Paginator<ProductTransaction>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            // Loads each row's TransactionType together with the row.
            Paginator.QueryBuilder.DefaultIncludes.Add("TransactionType");

            // First load, with no page and no filter predicates.
            BuildListAsync(ModelBuilder);

        }

        public override ProductTransactionModel ModelBuilder(ProductTransaction entity)
        {
            return new ProductTransactionModel(entity);
        }
        public override void Add(object param)
        {
        }

        public override void Edit(ProductTransactionModel model)
        {
        }
        /// <summary>
        /// The confirmation dialog gets this list and the model, so the delete view model can act
        /// on both.
        /// </summary>
        public override void Delete(ProductTransactionModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new ProductTransactionDeleteViewModel(this, model) }));
        }
        /// <summary>
        /// Rebuilds the predicate list from scratch on each call, so only the filter values set now
        /// apply.
        /// </summary>
        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();
            IsFiltering = false;

            List<Expression<Func<ProductTransaction, bool>>> predicate = new List<Expression<Func<ProductTransaction, bool>>>();
            // Stays null when no filter applies; any filter that applies sets it to the first
            // page, so a narrowed result is shown from page one.
            Page page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splits on single spaces, and each word gets its own expression that matches the
                // word in any of the listed columns.
                string[] mixedFilters = FilterModel.MixedFilterString.Split(' ');
                foreach (var mixedFilter in mixedFilters)
                {
                    // The foreach variable is a new variable on each pass, so each expression
                    // keeps its own word rather than the last one.
                    Expression<Func<ProductTransaction, bool>> exp = entity => entity.TransactionType.Description.Contains(mixedFilter) ||
                    entity.DocumentNumber.Contains(mixedFilter) ||
                    entity.DocumentDate.ToString().Contains(mixedFilter) ||
                    entity.Deposit.Description.Contains(mixedFilter) ||
                    entity.Supplier.Name1.Contains(mixedFilter) ||
                    entity.PaymentMethod.Description.Contains(mixedFilter) ||
                    entity.CarriageType.Description.Contains(mixedFilter) ||
                    entity.TransportType.Description.Contains(mixedFilter) ||
                    entity.Discount1.ToString().Contains(mixedFilter) ||
                    entity.Discount2.ToString().Contains(mixedFilter) ||
                    entity.StateIdComboBoxItem.Name.Contains(mixedFilter) ||
                    entity.Currency.Code.Contains(mixedFilter) ||
                    entity.Discount1.ToString().Contains(mixedFilter) ||
                    entity.Discount1.ToString().Contains(mixedFilter) ||
                    entity.ExchangeRateValue.ToString().Contains(mixedFilter);

                    predicate.Add(exp);
                }
                IsFiltering = true;
                page = Page.FirstPage;
            }

            // Null and 0 both mean no customer filter, and the same holds for the supplier and
            // machine checks below.
            if (BaseFilterModel.CustomerId != null && BaseFilterModel.CustomerId != 0)
            {
                predicate.Add(x => x.CustomerId == BaseFilterModel.CustomerId);
                IsFiltering = true;
                page = Page.FirstPage;
            }

            if (BaseFilterModel.SupplierId != null && BaseFilterModel.SupplierId != 0)
            {
                predicate.Add(x => x.SupplierId == BaseFilterModel.SupplierId);
                IsFiltering = true;
                page = Page.FirstPage;
            }

            if (BaseFilterModel.MachineId != null && BaseFilterModel.MachineId != 0)
            {
                predicate.Add(x => x.MachineId == BaseFilterModel.MachineId);
                IsFiltering = true;
                page = Page.FirstPage;
            }

            // With the setting on, rows that have a transport time are compared by date only, with
            // both sides truncated to midnight, so a transport late on the start day still passes;
            // rows without one fall back to DocumentDate.
            if (BaseFilterModel.StartDate != null)
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    predicate.Add(x => (x.TransportDateTime != null) ? DbFunctions.TruncateTime(x.TransportDateTime) >= (DbFunctions.TruncateTime(this.BaseFilterModel.StartDate)) : (x.DocumentDate >= this.BaseFilterModel.StartDate));
                    IsFiltering = true;
                    page = Page.FirstPage;
                }
                else
                {
                    // Compares the full DocumentDate, time of day included, against StartDate.
                    predicate.Add(x => x.DocumentDate >= BaseFilterModel.StartDate);
                    IsFiltering = true;
                    page = Page.FirstPage;
                }
            }

            // In the transport branch, truncation makes the whole end day count; the DocumentDate
            // comparisons keep the time, so a document later on the end day than EndDate's time is
            // left out.
            if (BaseFilterModel.EndDate != null)
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    predicate.Add(x => (x.TransportDateTime != null) ? DbFunctions.TruncateTime(x.TransportDateTime) <= (DbFunctions.TruncateTime(this.BaseFilterModel.EndDate)) : (x.DocumentDate <= this.BaseFilterModel.EndDate));
                    IsFiltering = true;
                    page = Page.FirstPage;
                }
                else
                {
                    predicate.Add(x => x.DocumentDate <= BaseFilterModel.EndDate);
                    IsFiltering = true;
                    page = Page.FirstPage;
                }
            }

            // Only null is skipped here, so a value of 0 still adds a predicate, unlike the
            // customer, supplier and machine checks.
            if (BaseFilterModel.PaymentMethodId != null)
            {
                predicate.Add(x => x.PaymentMethodId == BaseFilterModel.PaymentMethodId);
                IsFiltering = true;
                page = Page.FirstPage;
            }

            // Keeps transactions that have at least one row whose production order's document
            // number equals the code exactly.
            if (BaseFilterModel.ProductionOrderCode != null && BaseFilterModel.ProductionOrderCode != "")
            {
                predicate.Add(x => x.ProductTransactionRows.Where(xx =>
                                   xx.ProductionOrderRow.Order.DocumentNumber == BaseFilterModel.ProductionOrderCode).
                                   FirstOrDefault() != null);
                IsFiltering = true;
                page = Page.FirstPage;

            }

            // Passes the page, which is null when no filter applied, and the collected predicates;
            // the lambda builds the same model as ModelBuilder.
            BuildListAsync(ProductTransaction =>
            {
                return new ProductTransactionModel(ProductTransaction);
            }, page, whereExpressions: predicate);
        }

       
        /// <summary>
        /// Reloads the requested page through ModelBuilder without passing any where expressions.
        /// </summary>
        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Updates the sorter for the chosen field and then reloads the list.
        /// </summary>
        public override void Sort(SortableField<ProductTransaction> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(updatedSortableField: sortableField, resetSortingDirections: true);

            BuildListAsync(ModelBuilder);
        }
        public override void ClearFilter(object param)
        {
            // Nulling both makes the getters create a new base filter model and wire the change
            // handlers onto it.
            BaseFilterModel = null;
            FilterModel = null;
            IsFiltering = false;

            // Raised after both fields are null, so bindings read the newly built instances.
            NotifyPropertyChanged("FilterModel");
            NotifyPropertyChanged("BaseFilterModel");
            // Reading FilterModel here runs the getter again if no binding did so during the
            // property change notifications above.
            FilterModel.OnFilterCallback();
            // Hooks the new base filter model once, whether or not the FilterModel getter has
            // already attached the same handler.
            BaseFilterModel.PropertyChanged -= OnPropertyChanged;
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }
    }
}
