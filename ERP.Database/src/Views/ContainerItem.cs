/*
 * Describes one container: serial number, outer and inner sizes, closed and empty flags, inbound
 * and outbound seal identifiers, the supplier and the deposit it is currently in, with days of
 * storage. The constructor creates an empty collection of linked product transaction entries, so a
 * freshly built container can be enumerated or added to without a null check. All other properties
 * are plain field-backed get/set pairs that raise no change notification.
 */
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    public class ContainerItem : BaseViewItem
    {
		private int _id;
		private string _serialNumber;
		/// <summary>
		/// Sizes are nullable, so a missing measure stays distinct from zero.
		/// </summary>
		private decimal? _width;
		private decimal? _length;
		private decimal? _height;
		private decimal? _internalWidth;
		private decimal? _internalLength;
		private decimal? _internalHeight;
		private bool _isClosed;
		private bool _isEmpty;
		private string _inboundSealIdentifier;
		private string _outboundSealIdentifier;
		private int? _supplierId;
		private string _supplierCode;
		private string _supplierName1;
		private string _actualDepositCode;
		private string _actualDepositDescription;
		private int? _actualDepositId;
		private int? _daysOfStorage;
		/// <summary>
		/// Dimension text is stored on its own; changing Width, Length, Height or their internal
		/// counterparts does not rebuild these strings, so both sets must be filled together to
		/// agree.
		/// </summary>
		private string _containerDimensions;
		private string _containerInternalDimensions;

		public ContainerItem()
		{
			ProductTransactionsContainerItems = new ObservableCollection<ProductTransactionsContainerItem>();
		}

		public override int Id
		{
			get => _id;
			set => _id = value;
		}
		public string SerialNumber
		{
			get => _serialNumber;
			set => _serialNumber = value;
		}
		public decimal? Width
		{
			get => _width;
			set => _width = value;
		}
		public decimal? Length
		{
			get => _length;
			set => _length = value;
		}
		public decimal? Height
		{
			get => _height;
			set => _height = value;
		}
		public decimal? InternalWidth
		{
			get => _internalWidth;
			set => _internalWidth = value;
		}
		public decimal? InternalLength
		{
			get => _internalLength;
			set => _internalLength = value;
		}
		public decimal? InternalHeight
		{
			get => _internalHeight;
			set => _internalHeight = value;
		}
		public bool IsClosed
		{
			get => _isClosed;
			set => _isClosed = value;
		}
		public bool IsEmpty
		{
			get => _isEmpty;
			set => _isEmpty = value;
		}
		public string InboundSealIdentifier
		{
			get => _inboundSealIdentifier;
			set => _inboundSealIdentifier = value;
		}
		public string OutboundSealIdentifier
		{
			get => _outboundSealIdentifier;
			set => _outboundSealIdentifier = value;
		}
		public int? SupplierId
		{
			get => _supplierId;
			set => _supplierId = value;
		}
		public string SupplierCode
		{
			get => _supplierCode;
			set => _supplierCode = value;
		}
		public string SupplierName1
		{
			get => _supplierName1;
			set => _supplierName1 = value;
		}
		public string ActualDepositCode
		{
			get => _actualDepositCode;
			set => _actualDepositCode = value;
		}
		public string ActualDepositDescription
		{
			get => _actualDepositDescription;
			set => _actualDepositDescription = value;
		}
		public int? ActualDepositId
		{
			get => _actualDepositId;
			set => _actualDepositId = value;
		}
		public int? DaysOfStorage
		{
			get => _daysOfStorage;
			set => _daysOfStorage = value;
		}
		public string ContainerDimensions
		{
			get => _containerDimensions;
			set => _containerDimensions = value;
		}
		public string ContainerInternalDimensions
		{
			get => _containerInternalDimensions;
			set => _containerInternalDimensions = value;
		}

		/// <summary>
		/// Starts as the empty collection made in the constructor; the public setter can replace
		/// it, including with null, after which callers must check before enumerating.
		/// </summary>
		public virtual ObservableCollection<ProductTransactionsContainerItem> ProductTransactionsContainerItems { get; set; }
	}
}
