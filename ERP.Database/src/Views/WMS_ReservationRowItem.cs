/*
 * Entity for one reservation row. It holds the reserved product with its codes, descriptions,
 * dimensions, main and alternative quantities and units, an optional production order row and a
 * closed flag. It links up to its reservation and down to its pallet lines. Every scalar property
 * is a plain backing-field pair whose setter only stores the value and raises nothing. The two
 * navigation members are virtual and load on access only when lazy loading is on. With the
 * context's string constructor, the pallet collection stays the empty one made by the constructor
 * unless loaded by Include.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database.Views
{
    public class WMS_ReservationRowItem : BaseViewItem
    {
        #region Constructors

        /// <summary>
        /// Starts the pallet collection empty so code can add pallets to a new row without a null
        /// check; this also runs for rows Entity Framework creates.
        /// </summary>
        public WMS_ReservationRowItem()
        {
            ReservationRowPalletItems = new ObservableCollection<WMS_ReservationRowPalletItem>();
        }

        #endregion

        #region Properties

        private int _id;
        /// <summary>
        /// Overrides the Id declared on BaseViewItem with a plain field.
        /// </summary>
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _reservationId;
        /// <summary>
        /// ReservationId and ReservationItem are separate members here; setting one does not update
        /// the other inside this class.
        /// </summary>
        public int ReservationId
        {
            get { return _reservationId; }
            set { _reservationId = value; }
        }

        private int _productId;
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        /// <summary>
        /// Nullable, so a row need not point to a production order row; check HasValue before
        /// reading Value.
        /// </summary>
        private int? _productionOrderRowId;
        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { _productionOrderRowId = value; }
        }        

        private string _productGroupDescription;
        public string ProductGroupDescription
        {
            get { return _productGroupDescription; }
            set { _productGroupDescription = value; }
        }

        private string _productCode;
        public string ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }

        private string _orderNumber;
        public string OrderNumber
        {
            get { return _orderNumber; }
            set { _orderNumber = value; }
        }

        private string _description11;
        public string Description11
        {
            get { return _description11; }
            set { _description11 = value; }
        }

        private string _description2;
        public string Description2
        {
            get { return _description2; }
            set { _description2 = value; }
        }

        private string _description3;
        public string Description3
        {
            get { return _description3; }
            set { _description3 = value; }
        }        

        private string _dimensions;
        public string Dimensions
        {
            get { return _dimensions; }
            set { _dimensions = value; }
        }

        /// <summary>
        /// MainQuantity and AlternativeQuantity are non-nullable and start at 0 on a new row, so 0
        /// can't be told apart from an unset quantity.
        /// </summary>
        private decimal _mainQuantity;
        public decimal MainQuantity
        {
            get { return _mainQuantity; }
            set { _mainQuantity = value; }
        }

        private decimal _alternativeQuantity;
        public decimal AlternativeQuantity
        {
            get { return _alternativeQuantity; }
            set { _alternativeQuantity = value; }
        }

        private string _mainMeasureUnitCode;
        public string MainMeasureUnitCode
        {
            get { return _mainMeasureUnitCode; }
            set { _mainMeasureUnitCode = value; }
        }

        private string _alternativeMeasureUnitCode;
        public string AlternativeMeasureUnitCode
        {
            get { return _alternativeMeasureUnitCode; }
            set { _alternativeMeasureUnitCode = value; }
        }
              
        private bool _isClosed;
        public bool IsClosed
        {
            get { return _isClosed; }
            set { _isClosed = value; }
        }

        private string _mainMeasureUnitDescription;
        public string MainMeasureUnitDescription
        {
            get { return _mainMeasureUnitDescription; }
            set { _mainMeasureUnitDescription = value; }
        }

        private string _alternativeMeasureUnitDescription;
        public string AlternativeMeasureUnitDescription
        {
            get { return _alternativeMeasureUnitDescription; }
            set { _alternativeMeasureUnitDescription = value; }
        }

        private int _productGroupDecimalsNumber;
        public int ProductGroupDecimalsNumber
        {
            get { return _productGroupDecimalsNumber; }
            set { _productGroupDecimalsNumber = value; }
        }

        public virtual WMS_ReservationItem ReservationItem { get; set; }
        /// <summary>
        /// ObservableCollection raises CollectionChanged on add and remove, so bound lists follow
        /// changes. Replacing the whole collection through this setter raises nothing.
        /// </summary>
        public virtual ObservableCollection<WMS_ReservationRowPalletItem> ReservationRowPalletItems { get; set; }

        #endregion
    }
}
