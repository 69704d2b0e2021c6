using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class IncidentProductTransactionRow : BaseEntity
    {
        private int _productTransactionRowId;
        private int _incidentId;

        public int ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set { SetProperty(ref _productTransactionRowId, value, nameof(ProductTransactionRowId)); }
        }

        public int IncidentId
        {
            get { return _incidentId; }
            set { SetProperty(ref _incidentId, value, nameof(IncidentId)); }
        }
    }
}
