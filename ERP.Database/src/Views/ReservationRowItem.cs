/*
 * Holds one reservation row: the reservation id, an optional production order row id, the product
 * group code and description, the product code, three descriptions, and the dimensions. It also
 * holds main and alternative quantities with their measure unit codes and descriptions, a closed
 * flag and the group's decimals count. Each backed property is a plain get and set over its own
 * field with no checks. ReservationItem navigates to the parent reservation beside the plain
 * ReservationId.
 */
namespace ERP.Database.Views
{
    public class ReservationRowItem : BaseViewItem

    {
		private int _id;
		private int _reservationId;
		private string _productGroupDescription;
		private string _productGroupCode;
		private int? _productionOrderRowId;
		private string _productCode;
		private string _description1;
		private string _description2;
		private string _description3;
		private string _dimensions;
		/// <summary>
		/// Both quantities are non-nullable and stored independently. Setting MainQuantity to 50
		/// leaves AlternativeQuantity at its earlier value, or 0 if it was never set.
		/// </summary>
		private decimal _mainQuantity;
		private decimal _alternativeQuantity;
		/// <summary>
		/// PurchaseOrderRowItem keeps measure unit ids, while this row keeps measure unit codes
		/// alongside the descriptions.
		/// </summary>
		private string _mainMeasureUnitCode;
		private string _alternativeMeasureUnitCode;
		private bool _isClosed;
		private string _mainMeasureUnitDescription;
		private string _alternativeMeasureUnitDescription;
		/// <summary>
		/// ProductGroupDecimalsNumber is a plain int here but int? in PurchaseOrderRowItem, so an
		/// unset value reads 0 in this class. It does not round MainQuantity or
		/// AlternativeQuantity.
		/// </summary>
		private int _productGroupDecimalsNumber;

        public override int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

        public int ReservationId
		{
			get
			{
				return _reservationId;
			}
			set
			{
				_reservationId = value;
			}
		}

        public string ProductGroupDescription
		{
			get
			{
				return _productGroupDescription;
			}
			set
			{
				_productGroupDescription = value;
			}
		}

        public string ProductGroupCode
		{
			get
			{
				return _productGroupCode;
			}
			set
			{
				_productGroupCode = value;
			}
		}

        public int? ProductionOrderRowId
		{
			get
			{
				return _productionOrderRowId;
			}
			set
			{
				_productionOrderRowId = value;
			}
		}

        public string ProductCode
		{
			get
			{
				return _productCode;
			}
			set
			{
				_productCode = value;
			}
		}

        public string Description1
		{
			get
			{
				return _description1;
			}
			set
			{
				_description1 = value;
			}
		}

        public string Description2
		{
			get
			{
				return _description2;
			}
			set
			{
				_description2 = value;
			}
		}

        public string Description3
		{
			get
			{
				return _description3;
			}
			set
			{
				_description3 = value;
			}
		}

        public string Dimensions
		{
			get
			{
				return _dimensions;
			}
			set
			{
				_dimensions = value;
			}
		}

        public decimal MainQuantity
		{
			get
			{
				return _mainQuantity;
			}
			set
			{
				_mainQuantity = value;
			}
		}

        public decimal AlternativeQuantity
		{
			get
			{
				return _alternativeQuantity;
			}
			set
			{
				_alternativeQuantity = value;
			}
		}

        public string MainMeasureUnitCode
		{
			get
			{
				return _mainMeasureUnitCode;
			}
			set
			{
				_mainMeasureUnitCode = value;
			}
		}

        public string AlternativeMeasureUnitCode
		{
			get
			{
				return _alternativeMeasureUnitCode;
			}
			set
			{
				_alternativeMeasureUnitCode = value;
			}
		}

        public bool IsClosed
		{
			get
			{
				return _isClosed;
			}
			set
			{
				_isClosed = value;
			}
		}

        public string MainMeasureUnitDescription
		{
			get
			{
				return _mainMeasureUnitDescription;
			}
			set
			{
				_mainMeasureUnitDescription = value;
			}
		}

        public string AlternativeMeasureUnitDescription
		{
			get
			{
				return _alternativeMeasureUnitDescription;
			}
			set
			{
				_alternativeMeasureUnitDescription = value;
			}
		}

        public int ProductGroupDecimalsNumber
		{
			get
			{
				return _productGroupDecimalsNumber;
			}
			set
			{
				_productGroupDecimalsNumber = value;
			}
		}

		/// <summary>
		/// ReservationItem is virtual, so a derived proxy can override it, and this class does not
		/// keep it in step with ReservationId.
		/// </summary>
		public virtual ReservationItem ReservationItem { get; set; }
    }
}
