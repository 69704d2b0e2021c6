/*
 * Holds optional product-list filter criteria, mostly nullable ids plus three dimensions and a
 * tolerance, each stored in a backing field whose setter raises a change notification by property
 * name so bound views refresh. The cost centre selection is a separate view model created on first
 * read and then kept. The constructor wraps a Product entity, resets most criteria, clears the
 * cost centre selection and seeds the entity's status from the database, so each new instance runs
 * one query. FilterModel hands back the instance itself through the filter interface.
 */
using System.Linq;
using ERP.Core.ViewModels.CostCenters;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
   /// <summary>
   /// Filter criteria for product lists; every property is optional and null means no restriction.
   /// </summary>
   public class ProductFilterModel : BaseFilterModel<Product, IGenericTable<ITableField>>
    {
        public int? ProductCategoryId
        {
            get => _productCategoryId;
            // There is no equality check, so assigning the current value still raises the
            // notification; the same holds for every setter here.
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? CutterId
        {
            get => _cutterId;
            set
            {
                _cutterId = value;
                NotifyPropertyChanged(nameof(CutterId));
            }
        }
        
        /// <summary>
        /// The constructor does not reset the three dimensions or the tolerance; as nullable fields
        /// they simply start as null.
        /// </summary>
        public int? Dimension1
        {
            get => _dimension1;
            set
            {
                _dimension1 = value;
                NotifyPropertyChanged(nameof(Dimension1));
            }
        }

        public int? Dimension2
        {
            get => _dimension2;
            set
            {
                _dimension2 = value;
                NotifyPropertyChanged(nameof(Dimension2));
            }
        }

        public int? Dimension3
        {
            get => _dimension3;
            set
            {
                _dimension3 = value;
                NotifyPropertyChanged(nameof(Dimension3));
            }
        }

        /// <summary>
        /// Spelled as in the rest of the code; bindings refer to this name.
        /// </summary>
        public int? Tollerance
        {
            get => _tollerance;
            set
            {
                _tollerance = value;
                NotifyPropertyChanged(nameof(Tollerance));
            }
        }

        public CostCenterSelectionViewModel CostCenterSelectionViewModel
        {
            get
            {
                // Created on first access with the cost centre label, so touching this property
                // instantiates the view model.
                if (_costCenterSelectionViewModel == null)
                    _costCenterSelectionViewModel =
                        new CostCenterSelectionViewModel(Properties.Resources
                            .Entities_CostCenter_CostCenter_Label);
                // Later reads return the same instance, so SelectedIds persist between calls.
                return _costCenterSelectionViewModel;
            }
        }

        public int? BusinessUnitId
        {
            get => _businessUnitId;
            set
            {
                _businessUnitId = value;
                NotifyPropertyChanged(nameof(BusinessUnitId));
            }
        }

        public int? ProductLineId
        {
            get => _productLineId;
            set
            {
                _productLineId = value;
                NotifyPropertyChanged(nameof(ProductLineId));
            }
        }

        /// <summary>
        /// All backing fields default to null, so a new filter restricts nothing until a property
        /// is set.
        /// </summary>
        private int? _productCategoryId;
        private int? _productGroupId;
        private int? _customerId;
        private int? _supplierId;
        private int? _productId;
        private int? _cutterId;
        private int? _dimension1;
        private int? _dimension2;
        private int? _dimension3;
        private int? _tollerance;
        /// <summary>
        /// Has no setter path besides the lazy getter, so once created it is never replaced.
        /// </summary>
        private CostCenterSelectionViewModel _costCenterSelectionViewModel;
        private int? _businessUnitId;
        private int? _productLineId;

        /// <summary>
        /// The filter model the lists filter with: this one.
        /// </summary>
        public ERP.Domain.Interfaces.Models.IFilterModel<Product, IGenericTable<ITableField>> FilterModel => this;

        /// <summary>
        /// A null argument gets a fresh Product, so Entity is never null when the body sets its
        /// StatusId.
        /// </summary>
        public ProductFilterModel(Product entity = null) : base(entity ?? new Product())
        {
            // Each filter starts cleared, and each assignment raises a change notification.
            CustomerId = null;
            SupplierId = null;
            CutterId = null;
            ProductId = null;
            ProductGroupId = null;
            ProductCategoryId = null;
            BusinessUnitId = null;
            ProductLineId = null;
            // Reading the property here creates the cost centre view model and clears any
            // selection.
            CostCenterSelectionViewModel.SelectedIds.Clear();
            // The entity's status defaults to the product status marked as default; with none it
            // becomes 0.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;
                // Only the Id is projected, so no ProductStatus entity is materialised; with
                // several defaults, the first one the database returns wins.
                Entity.StatusId = dbContext.ProductStatus.Where(x => x.IsDefault).Select(x => x.Id).FirstOrDefault();
            }
        }
    }
}
