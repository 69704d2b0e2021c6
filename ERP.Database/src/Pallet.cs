/*
 * Models one pallet: its product and quantity, identifying strings, where it sits, which
 * production order row made it, and which inbound and outbound transaction rows moved it. Pallets
 * form a tree through FatherPalletId, FatherPallet and ChildrenPallets, and a second grouping
 * through GhostFatherPalletId and GhostChildrenPallets. The constructor starts all four
 * collections empty, and every scalar setter goes through SetProperty from BaseEntity. Nullable
 * ids mark optional links, while ProductId, Sequence and GhostFatherPalletId are required ints
 * that start at 0.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A pallet: product, quantity, barcode and SSCC, location, order row and the transaction rows that moved it.
    /// </summary>
    public partial class Pallet : BaseEntity
    {
        private string _barcode;
        private int? _cQControlId;
        private int? _certificationId;
        private int? _declarationId;
        private int? _depositLocationId;
        private int? _driveInIndex;
        private string _externalReference;
        private int? _fatherPalletId;
        private int _ghostFatherPalletId;
        private bool _hasBeenDownloaded;
        private bool _hasBeenPrinted;
        private int? _inboundProductTransactionRowId;
        private bool _isGhostProduced;
        private int? _originalProductionOrderRowId;
        private int? _outboundProductTransactionRowId;
        private int _productId;
        private int? _productionOrderRowId;
        private decimal _quantity;
        private int _sequence;
        private string _sscc;
        private string _trayAssemlbyUnivocString;
        private int _fatherHashCode;
        private int _hashCode;
        private DateTime? _expirationDate;
        private decimal? _linearMeters;

        /// <summary>
        /// Fills the child, ghost child, transaction row and location collections so a new pallet
        /// can take entries at once; the public setters can still replace them.
        /// </summary>
        public Pallet()
        {
            ChildrenPallets = new ObservableCollection<Pallet>();
            GhostChildrenPallets = new ObservableCollection<Pallet>();
            ProductTransactionRowPallets = new ObservableCollection<ProductTransactionRowPallet>();
            PalletLocations = new ObservableCollection<PalletLocation>();
        }

        public string Barcode
        {
            get { return _barcode; }
            set { SetProperty(ref _barcode, value); }
        }

        public int? CQControlId
        {
            get { return _cQControlId; }
            set { SetProperty(ref _cQControlId, value); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value); }
        }

        public int? DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value); }
        }

        /// <summary>
        /// Pairs with DepositLocation; PalletLocations holds a series of placement entries, and
        /// this class does not keep that series in step with the current location.
        /// </summary>
        public int? DepositLocationId
        {
            get { return _depositLocationId; }
            set { SetProperty(ref _depositLocationId, value); }
        }

        public int? DriveInIndex
        {
            get { return _driveInIndex; }
            set { SetProperty(ref _driveInIndex, value); }
        }

        public string ExternalReference
        {
            get { return _externalReference; }
            set { SetProperty(ref _externalReference, value); }
        }

        /// <summary>
        /// Null for a pallet with no father; pairs with FatherPallet, and the father's
        /// ChildrenPallets is the other side of the same link.
        /// </summary>
        public int? FatherPalletId
        {
            get { return _fatherPalletId; }
            set { SetProperty(ref _fatherPalletId, value); }
        }

        /// <summary>
        /// A plain int, so it cannot be null: a pallet with no ghost father holds 0, the default,
        /// rather than null. No navigation to the ghost father is declared here, only the
        /// GhostChildrenPallets collection.
        /// </summary>
        public int GhostFatherPalletId
        {
            get { return _ghostFatherPalletId; }
            set { SetProperty(ref _ghostFatherPalletId, value); }
        }

        public bool HasBeenDownloaded
        {
            get { return _hasBeenDownloaded; }
            set { SetProperty(ref _hasBeenDownloaded, value); }
        }

        public bool HasBeenPrinted
        {
            get { return _hasBeenPrinted; }
            set { SetProperty(ref _hasBeenPrinted, value); }
        }

        /// <summary>
        /// Inbound and outbound transaction row ids are separate optional links, each paired with
        /// its own ProductTransactionRow navigation, so a pallet can have one, both or neither.
        /// </summary>
        public int? InboundProductTransactionRowId
        {
            get { return _inboundProductTransactionRowId; }
            set { SetProperty(ref _inboundProductTransactionRowId, value); }
        }

        public bool IsGhostProduced
        {
            get { return _isGhostProduced; }
            set { SetProperty(ref _isGhostProduced, value); }
        }

        /// <summary>
        /// Both this and ProductionOrderRowId point at ProductionOrderRow rows through separate
        /// navigations, so the two can hold different rows.
        /// </summary>
        public int? OriginalProductionOrderRowId
        {
            get { return _originalProductionOrderRowId; }
            set { SetProperty(ref _originalProductionOrderRowId, value); }
        }

        public int? OutboundProductTransactionRowId
        {
            get { return _outboundProductTransactionRowId; }
            set { SetProperty(ref _outboundProductTransactionRowId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value); }
        }

        /// <summary>
        /// Decimal, so fractional quantities are allowed; reads 0 on a new pallet.
        /// </summary>
        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public string Sscc
        {
            get { return _sscc; }
            set { SetProperty(ref _sscc, value); }
        }

        public string TrayAssemlbyUnivocString
        {
            get { return _trayAssemlbyUnivocString; }
            set { SetProperty(ref _trayAssemlbyUnivocString, value); }
        }

        /// <summary>
        /// Stored values only: a property named HashCode does not override object.GetHashCode, so
        /// these numbers play no part in hashing the pallet itself.
        /// </summary>
        public int FatherHashCode
        {
            get { return _fatherHashCode; }
            set { SetProperty(ref _fatherHashCode, value); }
        }

        public int HashCode
        {
            get { return _hashCode; }
            set { SetProperty(ref _hashCode, value); }
        }

        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        /// <summary>
        /// Optional; null means no length is recorded, which is distinct from 0.
        /// </summary>
        public decimal? LinearMeters
        {
            get { return _linearMeters; }
            set { SetProperty(ref _linearMeters, value); }
        }

        public virtual DepositLocation DepositLocation { get; set; }
        public virtual Pallet FatherPallet { get; set; }
        public virtual ProductTransactionRow InboundProductTransactionRow { get; set; }
        public virtual ProductTransactionRow OutboundProductTransactionRow { get; set; }
        public virtual Product Product { get; set; }
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
        public virtual ObservableCollection<Pallet> ChildrenPallets { get; set; }
        public virtual ObservableCollection<Pallet> GhostChildrenPallets { get; set; }
        public virtual ObservableCollection<ProductTransactionRowPallet> ProductTransactionRowPallets { get; set; }
        public virtual ObservableCollection<PalletLocation> PalletLocations { get; set; }
        public virtual ProductionOrderRow OriginalProductionOrderRow { get; set; }
    }
}
