/*
 * Row pairing a product with a supplier and the reference text for it. Setters assign fields
 * directly, and unlike the customer reference row it carries no BOM id.
 */
namespace ERP.Database.Views
{
    public class ProductSupplierReferenceItem : BaseViewItem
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

        private int _supplierId;
        public int SupplierId
        {
            get { return _supplierId; }
            set { _supplierId = value; }
        }

        private string _reference;
        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }
        #endregion
    }
}
