/*
 * Describes one routing step of a production order row: the machine that runs it at a given
 * Sequence, how many units go in and come out, the product groups on each side, and optional
 * packing data for bundles, layers and pallets. Each plain setter goes through the inherited
 * SetProperty, and ParsedNumberInAndOut derives a whole-number ratio from the in and out counts.
 * The constructor sets RoutingSequence to 1 and creates an empty materials collection, so a new
 * step can take materials at once.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class ProductionOrderRowRouting : BaseEntity
    {
        private int _id;
        private int _productionOrderRowId;
        private int _sequence;
        private int _machineId;
        private int _numberIn;
        private int _numberOut;
        private int _productGroupIdIn;
        private int _productGroupIdOut;
        private int? _quantityPerBundle;
        private int? _bundlesPerLayer;
        private int? _layersPerPallet;
        private int? _quantityPerPallet;
        private int? _palletTypeId;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
        private bool _isPalletWrapped;
        private bool _isPalletStrapped;
        private int? _palletNumBundleLength;
        private int _routingSequence;
        private int? _workPhaseId;
        private int? _verticalBundlesPerPallet;

        public override int Id { get { return _id; } set { this.SetProperty(ref _id, value); } }
        public int ProductionOrderRowId { get { return _productionOrderRowId; } set { this.SetProperty(ref _productionOrderRowId, value); } }
        public int Sequence { get { return _sequence; } set { this.SetProperty(ref _sequence, value); } }
        public int MachineId { get { return _machineId; } set { this.SetProperty(ref _machineId, value); } }
        /// <summary>
        /// NumberIn and NumberOut feed ParsedNumberInAndOut, which reads a zero in either as 1.
        /// </summary>
        public int NumberIn { get { return _numberIn; } set { this.SetProperty(ref _numberIn, value); } }
        public int NumberOut { get { return _numberOut; } set { this.SetProperty(ref _numberOut, value); } }
        public int ProductGroupIdIn { get { return _productGroupIdIn; } set { this.SetProperty(ref _productGroupIdIn, value); } }
        public int ProductGroupIdOut { get { return _productGroupIdOut; } set { this.SetProperty(ref _productGroupIdOut, value); } }
        /// <summary>
        /// The packing fields are nullable so a step without palletizing can leave them empty, and
        /// none is computed from the others, so QuantityPerPallet is not derived from the bundle
        /// and layer values here.
        /// </summary>
        public int? QuantityPerBundle { get { return _quantityPerBundle; } set { this.SetProperty(ref _quantityPerBundle, value); } }
        public int? BundlesPerLayer { get { return _bundlesPerLayer; } set { this.SetProperty(ref _bundlesPerLayer, value); } }
        public int? LayersPerPallet { get { return _layersPerPallet; } set { this.SetProperty(ref _layersPerPallet, value); } }
        public int? QuantityPerPallet { get { return _quantityPerPallet; } set { this.SetProperty(ref _quantityPerPallet, value); } }
        public int? PalletTypeId { get { return _palletTypeId; } set { this.SetProperty(ref _palletTypeId, value); } }
        public override bool IsDeleted { get { return _isDeleted; } set { this.SetProperty(ref _isDeleted, value); } }
        public override System.DateTime CreatedAt { get { return _createdAt; } set { this.SetProperty(ref _createdAt, value); } }
        public override System.DateTime UpdatedAt { get { return _updatedAt; } set { this.SetProperty(ref _updatedAt, value); } }
        public bool IsPalletWrapped { get { return _isPalletWrapped; } set { this.SetProperty(ref _isPalletWrapped, value); } }
        public bool IsPalletStrapped { get { return _isPalletStrapped; } set { this.SetProperty(ref _isPalletStrapped, value); } }
        public int? PalletNumBundleLength { get { return _palletNumBundleLength; } set { this.SetProperty(ref _palletNumBundleLength, value); } }
        public int RoutingSequence { get { return _routingSequence; } set { this.SetProperty(ref _routingSequence, value); } }

        /// <summary>
        /// Returns NumberOut divided by NumberIn, rounded up to a whole number. For example,
        /// NumberIn 3 and NumberOut 8 give 8 / 3 = 2.67, which rounds up to 3, while NumberIn 4 and
        /// NumberOut 8 give exactly 2.
        /// </summary>
        public int ParsedNumberInAndOut
        {
            get
            {
                // Both counts become decimal so the division keeps its fraction, because int
                // division would cut 8 / 3 to 2 before Math.Ceiling could round it up. A zero is
                // replaced by 1 to avoid dividing by zero: NumberIn 0 and NumberOut 5 give 5, and
                // both zero give 1.
                decimal denom = (this.NumberOut == 0) ? 1 : this.NumberOut;
                decimal num = (this.NumberIn == 0) ? 1 : this.NumberIn;
                return Convert.ToInt32(Math.Ceiling(denom / num));
            }
        }

        public ProductionOrderRowRouting()
        {
            this.IsDeleted = false;
            this.RoutingSequence = 1;
            this.ProductionOrderRowRoutingMaterials = new ObservableCollection<ProductionOrderRowRoutingMaterial>();
        }

        #region Relaciones
        public int? WorkPhaseId
        {
            get { return _workPhaseId; }
            // Unlike the other setters, this one passes the property name to SetProperty
            // explicitly.
            set { SetProperty(ref _workPhaseId, value, nameof(WorkPhaseId)); }
        }

        public int? VerticalBundlesPerPallet
        {
            get { return _verticalBundlesPerPallet; }
            set { SetProperty(ref _verticalBundlesPerPallet, value, nameof(VerticalBundlesPerPallet)); }
        }

        public virtual ObservableCollection<ProductionOrderRowRoutingMaterial> ProductionOrderRowRoutingMaterials { get; set; }
        public virtual Machine Machine { get; set; }
        public virtual ProductGroup ProductGroupIn { get; set; }
        public virtual ProductGroup ProductGroupOut { get; set; }
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
        public virtual PalletType PalletType { get; set; }
        #endregion
    }
}
