/*
 * Holds a supplier's catalog definition entry: the supplier id, code and first name line, and a
 * pair of validity dates, all copied in as plain values.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    public class StereoDefinitionCatalogItem : BaseViewItem
    {
        private Int32 _id;
        private Int32 _supplierId;
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        private string _supplierCode;
        private string _supplierName1;
        public override Int32 Id { get { return this._id; } set { this._id = value; } }
        public Int32 SupplierId { get => _supplierId; set => _supplierId = value; }
        /// <summary>
        /// DateTime is not nullable, so an unset date reads DateTime.MinValue, and no check here
        /// keeps EffectiveDate before ExpirationDate.
        /// </summary>
        public DateTime EffectiveDate { get => _effectiveDate; set => _effectiveDate = value; }
        public DateTime ExpirationDate { get => _expirationDate; set => _expirationDate = value; }
        public string SupplierCode { get => _supplierCode; set => _supplierCode = value; }
        public string SupplierName1 { get => _supplierName1; set => _supplierName1 = value; }
    }
}
