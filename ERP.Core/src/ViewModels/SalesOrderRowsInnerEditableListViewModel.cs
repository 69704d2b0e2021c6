using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The sales rows of an order editor, edited in place. Date changes and the production twin of
    /// a row are handed to the order editor through the callbacks it gives.
    /// </summary>
    public class SalesOrderRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region Properties

        public Order FatherEntity { get; set; }

        /// <summary>
        /// The row number the next added row takes.
        /// </summary>
        public int NextRowNumber { get; set; }

        private ObservableCollection<SalesOrderRowCollectionItemViewModel> _salesOrderRowCollectionItemViewModels;
        /// <summary>
        /// Built from FatherCollection (not deleted rows, by RowNumber) on first read; Add and Delete
        /// keep it in step with FatherCollection.
        /// </summary>
        public ObservableCollection<SalesOrderRowCollectionItemViewModel> SalesOrderRowCollectionItemViewModels
        {
            get
            {
                if (_salesOrderRowCollectionItemViewModels == null)
                    _salesOrderRowCollectionItemViewModels = new ObservableCollection<SalesOrderRowCollectionItemViewModel>(FatherCollection.Where(Predicate).OrderBy(x => x.RowNumber).Select(x => CollectionItemViewModelBuilder(ModelBuilder(x))));
                return _salesOrderRowCollectionItemViewModels;
            }
        }

        private readonly Func<SalesOrderRowCollectionItemViewModel, DateTime, bool, Task> _updateProductionDate;
        private readonly Func<SalesOrderRowCollectionItemViewModel, ProductionOrderRow> _getProductionOrderRow;
        private readonly Func<SalesOrderRowCollectionItemViewModel, ProductionOrderRowCollectionItemViewModel> _getProductionOrderRowCollectionItem;
        private readonly Action _refreshCustomerRisk;

        #endregion

        #region Constructor

        public SalesOrderRowsInnerEditableListViewModel(Order fatherEntity, ObservableCollection<SalesOrderRow> fatherCollection, ErpDatabaseContainer dbContext,
            Func<SalesOrderRowCollectionItemViewModel, DateTime, bool, Task> updateProductionDate,
            Func<SalesOrderRowCollectionItemViewModel, ProductionOrderRow> getProductionOrderRow,
            Func<SalesOrderRowCollectionItemViewModel, ProductionOrderRowCollectionItemViewModel> getProductionOrderRowCollectionItem,
            Action refreshCustomerRisk)
            : base(fatherCollection, dbContext)
        {
            FatherEntity = fatherEntity;
            _updateProductionDate = updateProductionDate;
            _getProductionOrderRow = getProductionOrderRow;
            _getProductionOrderRowCollectionItem = getProductionOrderRowCollectionItem;
            _refreshCustomerRisk = refreshCustomerRisk;
            NextRowNumber = fatherCollection.Any() ? fatherCollection.Max(x => x.RowNumber) + 1 : 0;
        }

        #endregion

        #region Methods

        public override SalesOrderRowModel ModelBuilder(SalesOrderRow entity)
        {
            return new SalesOrderRowModel(entity);
        }

        public SalesOrderRowCollectionItemViewModel CollectionItemViewModelBuilder(SalesOrderRowModel model)
        {
            return new SalesOrderRowCollectionItemViewModel(model, Window, DbContext, this, false, IsOpenedInView);
        }

        /// <summary>
        /// Adds the given row model, or a new row numbered after the last one with the order's
        /// defaults, to the order and to the list.
        /// </summary>
        public override void Add(object param)
        {
            var model = param as SalesOrderRowModel;
            if (model == null)
            {
                var salesOrderRow = new SalesOrderRow { RowNumber = NextRowNumber, ShippingDate = DateTime.Today, OriginalDate = DateTime.Today };
                SalesOrderRowModel.PopulateWithDefaults(salesOrderRow, FatherEntity);
                model = ModelBuilder(salesOrderRow);
            }
            if (model.Entity.RowNumber >= NextRowNumber)
                NextRowNumber = model.Entity.RowNumber + 1;

            FatherCollection.Add(model.Entity);
            SalesOrderRowCollectionItemViewModels.Add(CollectionItemViewModelBuilder(model));
            _refreshCustomerRisk?.Invoke();
        }

        public override void Edit(SalesOrderRowModel model)
        {
        }

        /// <summary>
        /// Takes the row out of the order and the list; a row already saved is also removed from the
        /// context, and an unsaved one detached from it.
        /// </summary>
        public override void Delete(SalesOrderRowModel model)
        {
            if (DbContext.Entry(model.Entity).State != EntityState.Detached)
                DbContext.SalesOrderRows.Remove(model.Entity);
            FatherCollection.Remove(model.Entity);

            var item = SalesOrderRowCollectionItemViewModels.FirstOrDefault(x => x.Model.Entity == model.Entity);
            if (item != null)
                SalesOrderRowCollectionItemViewModels.Remove(item);
        }

        /// <summary>
        /// Drops the rows shown, so they are built again from the order's rows on the next read.
        /// </summary>
        public void ClearCollection()
        {
            _salesOrderRowCollectionItemViewModels = null;
            NotifyPropertyChanged(nameof(SalesOrderRowCollectionItemViewModels));
        }

        public ProductionOrderRow GetProductionOrderRow(SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel)
        {
            return _getProductionOrderRow?.Invoke(salesOrderRowCollectionItemViewModel);
        }

        /// <summary>
        /// Hands a date set on a sales row to the order editor, which moves the production twin.
        /// </summary>
        public async void UpdateProductionDate(SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel, DateTime date, bool checkForDateFix)
        {
            if (_updateProductionDate != null)
                await _updateProductionDate(salesOrderRowCollectionItemViewModel, date, checkForDateFix);
        }

        #endregion
    }
}
