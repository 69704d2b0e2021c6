/*
 * Row for a subcontractor work catalog list, with a supplier id, an optional work id, validity
 * dates and display names for both, plus a collection of its adjustment rows. The constructor
 * creates that collection empty so it is not null on a new row, and the other setters assign
 * fields directly.
 */
using System;

namespace ERP.Database.Views
{
    public class SubcontractorWorkCatalogItem : BaseViewItem
    {
        public SubcontractorWorkCatalogItem()
        {
            SubcontractorWorkCatalogAdjustmentItems = new System.Collections.ObjectModel.ObservableCollection<SubcontractorWorkCatalogAdjustmentItem>();
        }

        #region Genera - 0.2
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _supplierId;
        public int SupplierId
        {
            get { return _supplierId; }
            set { _supplierId = value; }
        }

        /// <summary>
        /// Nullable, matching the entity, while SupplierId is always set.
        /// </summary>
        private int? _subcontractorWorkId;
        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { _subcontractorWorkId = value; }
        }

        /// <summary>
        /// These dates are non-nullable, so an unset one holds DateTime.MinValue.
        /// </summary>
        private DateTime _effectiveDate;
        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { _effectiveDate = value; }
        }

        private DateTime _expirationDate;
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }

        private string _supplierFullName;
        public string SupplierFullName
        {
            get { return _supplierFullName; }
            set { _supplierFullName = value; }
        }

        private string _subcontractorWorkFullName;
        public string SubcontractorWorkFullName
        {
            get { return _subcontractorWorkFullName; }
            set { _subcontractorWorkFullName = value; }
        }

        /// <summary>
        /// This is an auto-property with a public setter, so the empty collection created by the
        /// constructor can be replaced, including with null.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<SubcontractorWorkCatalogAdjustmentItem> SubcontractorWorkCatalogAdjustmentItems { get; set; }
        #endregion
    }
}
