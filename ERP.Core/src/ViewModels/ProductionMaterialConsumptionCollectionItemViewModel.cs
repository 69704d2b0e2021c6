/*
 * Represents one material needed by one production order row, together with the consumption rows
 * recorded against it. Both ids are set by the constructor or by property setters. The
 * ProductionOrderRow and Material properties re-read their entities from the database on every
 * access, so callers get fresh, untracked copies. The totals look only at items whose IsChecked is
 * true and are compared with the first item's ScaledQuantity to flag under-consumption.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ProductionMaterialConsumptionCollectionItemViewModel : BaseViewModel
    {
        private ObservableCollection<DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel> _collectionItems;

        /// <summary>
        /// Each read opens a new context on the selected connection string and queries again,
        /// returning null when no row has ProductionOrderRowId; the order is loaded eagerly because
        /// the context is disposed before the caller uses the result.
        /// </summary>
        public ProductionOrderRow ProductionOrderRow
        {
            get
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.ProductionOrderRows.Include("Order").Where(x => x.Id == ProductionOrderRowId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public Material Material
        {
            get
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.Materials.Where(x => x.Id == MaterialId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel FirstCollectionItem
        {
            get
            {
                return CollectionItems.FirstOrDefault();
            }
        }

        /// <summary>
        /// Absolute value is taken of the sum, not of each term: checked quantities -3 and -2 give
        /// 5, while -3 and +2 give 1; with nothing checked DefaultIfEmpty yields 0.
        /// </summary>
        public decimal MainQuantityTotal => System.Math.Abs(CollectionItems.Where(x => x.IsChecked).Select(x => x.Model.Entity.MainQuantity).DefaultIfEmpty(decimal.Zero).Sum());

        public decimal AlternativeQuantityTotal => System.Math.Abs(CollectionItems.Where(x => x.IsChecked).Select(x => x.Model.Entity.AlternativeQuantity).DefaultIfEmpty(decimal.Zero).Sum());

        /// <summary>
        /// Only the first item's ScaledQuantity is used; with no items the limit is 0, and since
        /// the total is never negative the result is false.
        /// </summary>
        public bool IsQuantityLessThanScaledQuantity => MainQuantityTotal < (FirstCollectionItem?.ScaledQuantity ?? 0);

        public int ProductionOrderRowId { get; set; }

        public int MaterialId { get; set; }

        /// <summary>
        /// Created lazily and never replaced, so bindings keep seeing the same instance.
        /// </summary>
        public ObservableCollection<DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel> CollectionItems
        {
            get
            {
                if (_collectionItems == null)
                    _collectionItems = new ObservableCollection<DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel>();

                return _collectionItems;
            }
        }

        /// <summary>
        /// Leaves both ids at 0 until they are assigned.
        /// </summary>
        public ProductionMaterialConsumptionCollectionItemViewModel()
            : base(true)
        {

        }

        public ProductionMaterialConsumptionCollectionItemViewModel(int productionOrderRowId, int materialId)
            : base(true)
        {
            this.ProductionOrderRowId = productionOrderRowId;
            this.MaterialId = materialId;
        }
    }
}
