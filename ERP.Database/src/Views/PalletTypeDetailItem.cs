/*
 * Carries one component line of a pallet type: the owning type's id, a quantity, and the product
 * and product group codes and descriptions, all as stored properties. It adds an export form of
 * the quantity and a navigation property back to the owning PalletTypeItem.
 */
namespace ERP.Database.Views
{
    using System.ComponentModel.DataAnnotations.Schema;

    public class PalletTypeDetailItem : BaseViewItem
    {
        private int _id;
        private int _palletTypeId;
        private decimal _quantity;
        private string _productCode;
        private string _productDescription;
        private string _productGroupDescription;
        private string _productGroupCode;

        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int PalletTypeId
        {
            get { return _palletTypeId; }
            set { _palletTypeId = value; }
        }

        /// <summary>
        /// Quantity_Export formats this with "0.##": 12.5 gives "12.5", 3.456 rounds to "3.46" and
        /// 10 gives "10", using the current culture's decimal separator. It is blank whenever
        /// ProductCode is null, even if Quantity is not 0.
        /// </summary>
        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        /// <summary>
        /// The quantity as the export shows it; empty on a pallet type's line without a component.
        /// </summary>
        public string Quantity_Export => ProductCode == null ? string.Empty : string.Format("{0:0.##}", Quantity);

        public string ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }

        public string ProductDescription
        {
            get { return _productDescription; }
            set { _productDescription = value; }
        }

        public string ProductGroupDescription
        {
            get { return _productGroupDescription; }
            set { _productGroupDescription = value; }
        }

        public string ProductGroupCode
        {
            get { return _productGroupCode; }
            set { _productGroupCode = value; }
        }

        public virtual PalletTypeItem PalletTypeItem { get; set; }
    }
}
