/*
 * Row pairing a product with a customer and the reference text used for it, with an optional BOM
 * id; setters assign fields directly.
 */
namespace ERP.Database.Views
{
    public class ProductCustomerReferenceItem : BaseViewItem
    {
        #region Genera - 0.1
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _productId;
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        private int _customerId;
        public int CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }

        private string _reference;
        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        /// <summary>
        /// The BOM id is nullable while ProductId and CustomerId are not, so a reference row can
        /// exist without any BOM.
        /// </summary>
        private int? _bomId;
        public int? BomId
        {
            get { return _bomId; }
            set { _bomId = value; }
        }
        #endregion
    }
}
