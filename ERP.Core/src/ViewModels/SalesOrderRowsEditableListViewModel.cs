/*
 * A paginated list view model for sales order rows, with a filter form and a command that opens a
 * deliveries dialog for one row. The constructor sets up a paginator whose query includes each
 * row's Product and sorts by RowNumber ascending. The filter model is created on first read. Any
 * property change on the filter model or on its Entity invokes its callback, which runs Filter.
 * Filter turns the filled-in criteria into where expressions and reloads the list. Paging and
 * sorting reload through the same BuildListAsync path.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Orders.Add.Sales.SalesOrderRows.Good;
using ERP.Core.ViewModels.SalesOrderRows;
using ERP.Database;
using ERP.Domain.Commands;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Models;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    public class SalesOrderRowsEditableListViewModel : BaseEditableListViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region Commands

        private ICommand _openDeliveriesCommand;

        public ICommand OpenDeliveriesCommand
        {
            get
            {
                if (_openDeliveriesCommand == null)
                {
                    // Built on first read and reused afterwards; execution forwards the command
                    // parameter to OpenDeliveries and the can-execute check to CanOpenDeliveries.
                    _openDeliveriesCommand = new RelayCommand((param) =>
                    {
                        OpenDeliveries(param);
                    }, (param) =>
                    {
                        return CanOpenDeliveries(param);
                    });
                }
                return _openDeliveriesCommand;
            }
        }

        #endregion Commands

        private SalesOrderRowFilterModel _baseFilterModel;

        public SalesOrderRowFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                {
                    // Because of this lazy creation, setting the property to null, as ClearFilter
                    // does, makes the next read return a fresh, empty filter model.
                    _baseFilterModel = new SalesOrderRowFilterModel(null);
                }
                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        private IFilterModel<SalesOrderRow, IGenericTable<ITableField>> _filterModel;

        public override IFilterModel<SalesOrderRow, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel == null)
                {
                    // FilterModel and BaseFilterModel end up as the same object, so Filter can
                    // read criteria from BaseFilterModel while bindings edit FilterModel. The
                    // handler is attached both to the model and to its Entity, so a change in
                    // either re-runs Filter through the callback.
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                    _filterModel = BaseFilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;
                    _filterModel.OnFilterCallback = new Action(() => { Filter(); });
                }
                return _filterModel;
            }
            set
            {
                _filterModel = value;
                NotifyPropertyChanged(nameof(FilterModel));
            }
        }

        //To trigger filtering once any of the properties in the entity of the filtermodel trigger the PropertyChanged event
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Goes through the field rather than the property, so it uses whichever filter model
            // the getter last wired up.
            _filterModel.OnFilterCallback.Invoke();
        }

        //Clear filter and trigger event callback
        public override void ClearFilter(object param)
        {
            // Both properties are nulled so the next FilterModel read builds and wires a new
            // filter model with no criteria set.
            BaseFilterModel = null;
            FilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));
            // Reading FilterModel here runs the getter again if no binding did so during the
            // property change notifications above.
            FilterModel.OnFilterCallback.Invoke();
            // The handler is detached first, so it stays attached once even when the FilterModel
            // getter has already attached it.
            BaseFilterModel.PropertyChanged -= OnPropertyChanged;
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        public SalesOrderRowsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The string list names the Product navigation to include. The default where clause
            // accepts every row, so the unfiltered list shows all rows.
            QueryBuilder<SalesOrderRow> queryBuilder = new QueryBuilder<SalesOrderRow>(Domain.BaseModel<SalesOrderRow, IGenericTable<ITableField>>.DbSet, null, null, null, new System.Collections.Generic.List<string>() { "Product" });
            queryBuilder.DefaultWhereExpressions.Add((entity) => true);
            // The sorter has a single sortable field, RowNumber ascending, so rows appear in
            // row-number order unless Sort changes the direction.
            Paginator = new Domain.Components.Paginator.Paginator<SalesOrderRow>(queryBuilder, 15, 7, new Domain.Components.Sorter.Sorter<SalesOrderRow>(new System.Collections.Generic.List<Domain.Components.Sorter.SortableField<SalesOrderRow>>() { new Domain.Components.Sorter.SortableField<SalesOrderRow>((entity) => entity.RowNumber, Domain.Components.Sorter.SortDirection.Ascending, 0) }));
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ApplicationFunctionality":
                    break;
            }
        }

        public override SalesOrderRowModel ModelBuilder(SalesOrderRow entity)
        {
            return new SalesOrderRowModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(SalesOrderRowModel model)
        {
        }

        public override bool CanDelete(SalesOrderRowModel model)
        {
            return false;
        }

        public override void Delete(SalesOrderRowModel model)
        {
        }

        public override void Filter()
        {
            // Clears defaults left over from an earlier query before the new where list is built.
            Paginator.QueryBuilder.ResetDefaults();
            var wheres = new System.Collections.Generic.List<Expression<Func<SalesOrderRow, bool>>>();
            var includes = new System.Collections.Generic.List<Expression<Func<SalesOrderRow, object>>>();

            // Stays null unless at least one criterion is set. For example, with only ProductId
            // filled there is one where clause, IsFiltering becomes true and the list reloads from
            // the first page.
            Domain.Components.Paginator.Page page = null;

            IsFiltering = false;

            // StartDate and EndDate are inclusive bounds on the parent order's date. The
            // expressions read BaseFilterModel's properties rather than copies of their values.
            if (BaseFilterModel.StartDate != null)
            {
                wheres.Add(x => x.Order.Date >= BaseFilterModel.StartDate);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.EndDate != null)
            {
                wheres.Add(x => x.Order.Date <= BaseFilterModel.EndDate);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.ProductId != null)
            {
                wheres.Add(x => x.ProductId == BaseFilterModel.ProductId);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.CustomerId != null)
            {
                wheres.Add(x => x.Order.CustomerId == BaseFilterModel.CustomerId);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }

            BuildListAsync((SalesOrderOrderRow) => { return new SalesOrderRowModel(SalesOrderOrderRow); }, page, whereExpressions: wheres);
        }

        public override void ChangePage(Domain.Components.Paginator.Page page)
        {
            // Reloads with the given page and the standard row-model builder. No where list is
            // passed here.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(Domain.Components.Sorter.SortableField<SalesOrderRow> sortableField)
        {
            // Updates the sort direction on the paginator's sorter before the list is rebuilt, so
            // the reload uses the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        private bool CanOpenDeliveries(object param)
        {
            return true;
        }

        private void OpenDeliveries(object param)
        {
            // The parameter is expected to be a list of two objects. The first is the row model to
            // show, and the second is turned into text and passed as ShowDialog's second argument.
            var separatedParams = param as System.Collections.Generic.List<object>;

            if (separatedParams[0] is SalesOrderRowModel)
            {
                var deliveries = new UserControls.Orders.Add.Sales.SalesOrderRows.Good.Deliveries();
                // The deliveries control gets an inner view model built from the selected row, so
                // the dialog works on that row's data.
                deliveries.DataContext = new SalesOrderRowsInnerViewModel(
                    (SalesOrderRowModel)separatedParams[0],
                    true
                );
                ShowDialog(deliveries, separatedParams[1].ToString());
            }
        }
    }
}
