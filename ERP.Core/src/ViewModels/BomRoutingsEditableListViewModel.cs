using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using ERP.Domain.Interfaces.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Read-only list of routing steps: add, edit and view do nothing and delete is never allowed.
    /// </summary>
    public class BomRoutingsEditableListViewModel : BaseEditableListViewModel<BomRoutingModel, BomRouting>
    {
        #region Commands

        private DelegateCommand _viewCommand;
        public DelegateCommand ViewCommand => _viewCommand ?? (_viewCommand = new DelegateCommand(param => View(param as BomRoutingModel), param => CanView(param as BomRoutingModel)));

        #endregion

        #region Filters

        /// <summary>
        /// This property contains the private filters model, it's internal use is to dettach and attach the events from the public FilterModel
        /// </summary>
        private BomRoutingFilterModel _baseFilterModel;

        /// <summary>
        /// This property contains the custom filters model defined for this class, which is a collection of actions 
        /// </summary>
        public BomRoutingFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel is null)
                {
                    _baseFilterModel = new BomRoutingFilterModel(null);
                }
                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        private IFilterModel<BomRouting, IGenericTable<ITableField>> _filterModel;
        public override IFilterModel<BomRouting, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel is null)
                {
                    // Any change on the filter model or on its entity re-runs the filter through
                    // OnFilterCallback.
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                    _filterModel = BaseFilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;
                    _filterModel.OnFilterCallback = () => Filter();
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
        /// This method is used as a replacement for the FilterViewModel class in the base method
        /// It triggers the delegate assigned in the OnFilterCallback property
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        /// <summary>
        /// This method overrides the base one, to refresh and clean the filters, returns to the default status as if no filters had been input
        /// </summary>
        public override void ClearFilter(object param)
        {
            // Resetting both fields to null makes the getters build a fresh filter model with new
            // handlers on first access.
            BaseFilterModel = null;
            FilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));
            // Reading FilterModel here runs the getter again if no binding did so during the
            // property change notifications above.
            FilterModel.OnFilterCallback();
            BaseFilterModel.PropertyChanged -= OnPropertyChanged;
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        #endregion

        public BomRoutingsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IQueryBuilder<BomRouting> queryBuilder = new QueryBuilder<BomRouting>(BaseModel<BomRouting, IGenericTable<ITableField>>.DbSet);
            // Always-true default, so every routing is listed unless filters are added.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            Sorter<BomRouting> sorter = new Sorter<BomRouting>(new List<SortableField<BomRouting>>
            {
                new SortableField<BomRouting>(entity => entity.Sequence, 1)
            });
            // Pages of 15 rows sorted by Sequence; 7 is passed as the paginator's third setting.
            Paginator = new Paginator<BomRouting>(queryBuilder, 15, 7, sorter);
        }

        public override BomRoutingModel ModelBuilder(BomRouting entity)
        {
            return new BomRoutingModel(entity);
        }

        public override void Add(object param) { }
        public override void Edit(BomRoutingModel model) { }
        private bool CanView(BomRoutingModel bomRoutingModel) => true;
        private void View(object param) { }
        public override bool CanDelete(BomRoutingModel model) => false;
        public override void Delete(BomRoutingModel model) { }

        #region Database connection

        public override void Filter()
        {
            // The filter list is always empty, so this reloads everything from the first page with
            // default conditions.
            Paginator.QueryBuilder.ResetDefaults();
            List<Expression<Func<BomRouting, bool>>> filters = new List<Expression<Func<BomRouting, bool>>>();
            Page page = null;
            IsFiltering = false;

            BuildListAsync(
                bomRouting => new BomRoutingModel(bomRouting),
                page,
                filters
            );
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<BomRouting> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
        #endregion
    }
}
