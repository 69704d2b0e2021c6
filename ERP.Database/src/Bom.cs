/*
 * Describes one bill of materials version: the product it builds, optional customers, supplier and
 * user, type, version number and date, flags and priority, plus child collections and
 * self-references. Versions chain through OriginalVersionId and OriginalVersion, and boms nest
 * through MainFatherBomId. The detail record is linked both ways, via BomDetailId here and BomId
 * on the detail. The constructor creates all nine collections empty; scalar setters store through
 * BaseEntity.SetProperty without checks.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A bill of materials: product, customer, type, version and status, with its components, routings and details.
    /// </summary>
    public partial class Bom : BaseEntity
    {
        /// <summary>
        /// Nullable, so a bom can exist before its detail; the detail also stores a BomId, and
        /// nothing in either class keeps the two ids pointing at each other.
        /// </summary>
        private int? _bomDetailId;
        private string _code;
        private int? _customerId;
        private int? _invoiceCustomerId;
        private bool _isGeneric;
        private bool _isToAssembly;
        /// <summary>
        /// OriginalBomId and OriginalVersionId are distinct ids; only OriginalVersionId has a
        /// navigation property, OriginalVersion, the counterpart of the Versions collection.
        /// </summary>
        private int? _originalBomId;
        private int? _originalVersionId;
        private int _productId;
        private int? _purchaseSupplierId;
        /// <summary>
        /// Plain int with no enum here, so a new bom has Type 0 until set.
        /// </summary>
        private int _type;
        private int? _userId;
        /// <summary>
        /// Non-nullable DateTime: an unset version date reads as DateTime.MinValue, just as an
        /// unset VersionNumber reads 0.
        /// </summary>
        private DateTime _versionDate;
        private int _versionNumber;
        /// <summary>
        /// A stored flag only; no setter in this class consults it, so a bom marked read-only can
        /// still be changed through its properties.
        /// </summary>
        private bool _isReadOnly;
        private int? _creationCustomerId;
        /// <summary>
        /// Defaults to false, so a newly constructed bom is not enabled until this is set.
        /// </summary>
        private bool _isEnabled;
        /// <summary>
        /// Self-reference to another bom, null for a bom with no main father; the MainFatherBom
        /// navigation is set separately from this id.
        /// </summary>
        private int? _mainFatherBomId;
        private int _priority;
        /// <summary>
        /// Starts at 0 on every new instance, like the OldId on BomComponent.
        /// </summary>
        private int _oldId;

        public Bom()
        {
            // Every collection, including Versions of the same type, starts empty rather than
            // null, so children can be added to a new bom at once; the public setters can still
            // replace them.
            BomComponents = new ObservableCollection<BomComponent>();
            BomDetailBctValues = new ObservableCollection<BomDetailBctValue>();
            BomRawMaterialRestrictions = new ObservableCollection<BomRawMaterialRestriction>();
            BomScoreTypes = new ObservableCollection<BomScoreType>();
            BomAlternativeCycles = new ObservableCollection<BomAlternativeCycle>();
            BomAlternativeSheet = new ObservableCollection<BomAlternativeSheet>();
            Versions = new ObservableCollection<Bom>();
            LinkedProductions = new ObservableCollection<LinkedProduction>();
            BomMaterials = new ObservableCollection<BomMaterial>();
        }

        public int? BomDetailId
        {
            get { return _bomDetailId; }
            set { SetProperty(ref _bomDetailId, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int? InvoiceCustomerId
        {
            get { return _invoiceCustomerId; }
            set { SetProperty(ref _invoiceCustomerId, value); }
        }

        public bool IsGeneric
        {
            get { return _isGeneric; }
            set { SetProperty(ref _isGeneric, value); }
        }

        public bool IsToAssembly
        {
            get { return _isToAssembly; }
            set { SetProperty(ref _isToAssembly, value); }
        }

        public int? OriginalBomId
        {
            get { return _originalBomId; }
            set { SetProperty(ref _originalBomId, value); }
        }

        public int? OriginalVersionId
        {
            get { return _originalVersionId; }
            set { SetProperty(ref _originalVersionId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? PurchaseSupplierId
        {
            get { return _purchaseSupplierId; }
            set { SetProperty(ref _purchaseSupplierId, value); }
        }

        public int Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public DateTime VersionDate
        {
            get { return _versionDate; }
            set { SetProperty(ref _versionDate, value); }
        }

        public int VersionNumber
        {
            get { return _versionNumber; }
            set { SetProperty(ref _versionNumber, value); }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { SetProperty(ref _isReadOnly, value); }
        }

        public int? CreationCustomerId
        {
            get { return _creationCustomerId; }
            set { SetProperty(ref _creationCustomerId, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        public int? MainFatherBomId
        {
            get { return _mainFatherBomId; }
            set { SetProperty(ref _mainFatherBomId, value); }
        }

        public int Priority
        {
            get { return _priority; }
            set { SetProperty(ref _priority, value); }
        }

        /// <summary>
        /// The row a copy was made from, while it is being copied; not a column.
        /// </summary>
        public int OldId
        {
            get { return _oldId; }
            set { SetProperty(ref _oldId, value); }
        }

        public virtual BomDetail BomDetail { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual Customer InvoiceCustomer { get; set; }
        public virtual Bom OriginalVersion { get; set; }
        public virtual Product Product { get; set; }
        public virtual ObservableCollection<BomComponent> BomComponents { get; set; }
        public virtual ObservableCollection<BomDetailBctValue> BomDetailBctValues { get; set; }
        public virtual ObservableCollection<BomRawMaterialRestriction> BomRawMaterialRestrictions { get; set; }
        public virtual ObservableCollection<BomScoreType> BomScoreTypes { get; set; }
        public virtual Bom MainFatherBom { get; set; }
        public virtual ObservableCollection<BomAlternativeCycle> BomAlternativeCycles { get; set; }
        /// <summary>
        /// The alternative sheets of this bom.
        /// </summary>
        public virtual ObservableCollection<BomAlternativeSheet> BomAlternativeSheet { get; set; }
        /// <summary>
        /// The boms that are versions of this one (their OriginalVersionId is its Id).
        /// </summary>
        public virtual ObservableCollection<Bom> Versions { get; set; }
        public virtual ObservableCollection<LinkedProduction> LinkedProductions { get; set; }
        public virtual ObservableCollection<BomMaterial> BomMaterials { get; set; }
    }
}
