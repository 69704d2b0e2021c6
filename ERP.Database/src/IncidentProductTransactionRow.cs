/*
 * Holds one link between an incident and a transaction row as two integer keys, each written
 * through the SetProperty inherited from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Links an incident to a transaction row it concerns.
    /// </summary>
    public class IncidentProductTransactionRow : BaseEntity
    {
        private int _productTransactionRowId;
        private int _incidentId;

        /// <summary>
        /// Not nullable, so a link whose row was never set keeps the default 0.
        /// </summary>
        public int ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set { SetProperty(ref _productTransactionRowId, value); }
        }

        public int IncidentId
        {
            get { return _incidentId; }
            set { SetProperty(ref _incidentId, value); }
        }
    }
}
