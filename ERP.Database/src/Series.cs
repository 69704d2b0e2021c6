/*
 * Stores a document series as strings plus optional customer and supplier ids, with each write
 * passing through the SetProperty call.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A document series with its code, customer and supplier.
    /// </summary>
    public class Series : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// CustomerId and SupplierId are both nullable and are not checked against each other, so a
        /// series may name one, both or neither. Neither has a navigation property.
        /// </summary>
        private int? _customerId;
        private string _externalCode;
        private int? _supplierId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }
    }
}
