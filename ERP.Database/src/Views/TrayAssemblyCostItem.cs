/*
 * Row for tray assembly and transport costs that are valid between an effective date and an
 * expiration date, with optional supplier, customer, product and tool family ids, each paired with
 * code and name text. Two computed properties build display names for the product and the tool
 * family, returning null when the matching id is absent. The other setters assign fields directly.
 */
using System;

namespace ERP.Database.Views
{
    public class TrayAssemblyCostItem : BaseViewItem
    {
        #region Genera - 0.3
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// All four link ids are nullable, and each can be null independently of the others.
        /// </summary>
        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }
            set { _supplierId = value; }
        }

        private int? _customerId;
        public int? CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }

        private int? _productId;
        public int? ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        private int? _toolFamilyId;
        public int? ToolFamilyId
        {
            get { return _toolFamilyId; }
            set { _toolFamilyId = value; }
        }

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

        /// <summary>
        /// Both costs are non-nullable decimals, so a row with no cost set holds 0.
        /// </summary>
        private decimal _assemblyCost;
        public decimal AssemblyCost
        {
            get { return _assemblyCost; }
            set { _assemblyCost = value; }
        }

        private decimal _transportCost;
        public decimal TransportCost
        {
            get { return _transportCost; }
            set { _transportCost = value; }
        }

        /// <summary>
        /// Supplier and customer get only code and first-name text here, with no computed full name
        /// like the ones for product and tool family.
        /// </summary>
        private string _supplierCode;
        public string SupplierCode
        {
            get { return _supplierCode; }
            set { _supplierCode = value; }
        }

        private string _supplierName1;
        public string SupplierName1
        {
            get { return _supplierName1; }
            set { _supplierName1 = value; }
        }

        private string _customerCode;
        public string CustomerCode
        {
            get { return _customerCode; }
            set { _customerCode = value; }
        }

        private string _customerName1;
        public string CustomerName1
        {
            get { return _customerName1; }
            set { _customerName1 = value; }
        }

        private string _productCode;
        public string ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }

        private string _productDescription1;
        public string ProductDescription1
        {
            get { return _productDescription1; }
            set { _productDescription1 = value; }
        }

        private string _toolFamilyCode;
        public string ToolFamilyCode
        {
            get { return _toolFamilyCode; }
            set { _toolFamilyCode = value; }
        }

        private string _toolFamilyDescription;
        public string ToolFamilyDescription
        {
            get { return _toolFamilyDescription; }
            set { _toolFamilyDescription = value; }
        }
        #endregion

        /// <summary>
        /// The check is on ProductId, not on the text fields. With ProductId 5, ProductCode "P1"
        /// and ProductDescription1 "Box" it returns "P1 - Box"; with ProductId null it returns null
        /// even if the codes are filled in. A null code with an id set gives " - Box", because
        /// interpolation turns null into empty text.
        /// </summary>
        public string ProductFullName
        {
            get
            {
                if (ProductId.HasValue)
                {
                    return $"{ProductCode} - {ProductDescription1}";
                }
                return null;
            }
        }

        /// <summary>
        /// Same rule as ProductFullName, keyed on ToolFamilyId with ToolFamilyCode and
        /// ToolFamilyDescription; both names are rebuilt on every read.
        /// </summary>
        public string ToolFamilyFullName
        {
            get
            {
                if (ToolFamilyId.HasValue)
                {
                    return $"{ToolFamilyCode} - {ToolFamilyDescription}";
                }
                return null;
            }
        }
    }
}
