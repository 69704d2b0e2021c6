/*
 * Holds the purchase catalogs list's criteria in private nullable fields, apart from the wrapped
 * PurchaseCatalog, and returns itself as the lists' filter model. Each setter stores its value and
 * raises change notification under its nameof name, so bound filter controls refresh. The
 * constructor swaps a null entity for a fresh PurchaseCatalog.
 */
using System;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Criteria of the purchase catalogs' list: supplier, product (or its group or category),
    /// subcontractor work and the validity dates.
    /// </summary>
    public class PurchaseCatalogFilterModel : BaseFilterModel<PurchaseCatalog, IGenericTable<ITableField>>
    {
        private int? _supplierId;
        private int? _productId;
        /// <summary>
        /// Group and category are criteria of their own beside ProductId; all three can be set at
        /// once and no setter clears another.
        /// </summary>
        private int? _productGroupId;
        private int? _productCategoryId;
        /// <summary>
        /// Stored as given; like every other criterion, it starts null.
        /// </summary>
        private int? _subcontractorWorkId;
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;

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

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? SubcontractorWorkId
        {
            get => _subcontractorWorkId;
            set
            {
                _subcontractorWorkId = value;
                NotifyPropertyChanged(nameof(SubcontractorWorkId));
            }
        }

        /// <summary>
        /// The validity range is two independent values; nothing here checks that the effective
        /// date precedes the expiration date.
        /// </summary>
        public DateTime? EffectiveDate
        {
            get => _effectiveDate;
            set
            {
                _effectiveDate = value;
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        public DateTime? ExpirationDate
        {
            get => _expirationDate;
            set
            {
                _expirationDate = value;
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        /// <summary>
        /// The filter model the lists filter with: this one.
        /// </summary>
        public ERP.Domain.Interfaces.Models.IFilterModel<PurchaseCatalog, IGenericTable<ITableField>> FilterModel => this;

        /// <summary>
        /// Only forwards to the base; no criterion is set from the entity.
        /// </summary>
        public PurchaseCatalogFilterModel(PurchaseCatalog entity = null) : base(entity ?? new PurchaseCatalog())
        {
        }
    }
}
