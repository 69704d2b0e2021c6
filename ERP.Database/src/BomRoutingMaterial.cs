/*
 * Describes one material attached to a BOM routing. It records the product and its decimal
 * quantity, type, material type and calculation basis, the coverage figures, and optional stereo,
 * anilox, measure-unit and production-quality references. It also carries the
 * ShouldIncreaseConaiWeight and ShouldCreateCharge flags. Scalar state lives in private fields,
 * each read directly and written through BaseEntity's SetProperty, while the navigation properties
 * are auto-properties filled from outside. The one exception is
 * LinkedFinishedFoldingCartonBomComponent, which has no matching key field and raises its change
 * notification by hand.
 */
using System;

// ---------------------------------------------------------------------------------------
// Materiali associati ai cicli di piegaincollatura
// ---------------------------------------------------------------------------------------
namespace ERP.Database
{
    public class BomRoutingMaterial : BaseEntity
    {
        #region Entity fields

        private int _id;
        private int _bomRoutingId;
        private int _productId;
        /// <summary>
        /// Quantity is a decimal rather than an int, so fractional quantities are kept. Being
        /// non-nullable, it reads 0 until assigned.
        /// </summary>
        private decimal _quantity;
        private int _typeId;
        /// <summary>
        /// Sequence is nullable, unlike the int Sequence on BomScoreType, so a material can be left
        /// without a position. Any ordering by this value has to allow for null.
        /// </summary>
        private int? _sequence;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private decimal? _coverage;
        private int? _calculationBasisId;
        private int _materialTypeId;
        private int? _stereoProductId;
        private int? _density;
        private int? _aniloxTypeId;
        private int? _measureUnitId;
        /// <summary>
        /// PieceCoverageCmq and SheetCoverageCmq are stored as assigned, separately from Coverage.
        /// No property in this class derives one of these values from another.
        /// </summary>
        private decimal? _pieceCoverageCmq;
        private decimal? _sheetCoverageCmq;
        private bool _shouldIncreaseConaiWeight;
        private bool _shouldCreateCharge;
        private int? _productionQualityId;
        private int? _productionQualityProductId;
        /// <summary>
        /// PieceLength, PieceWidth and M2Unit are also stored independently. The class does not
        /// compute M2Unit from the two dimensions.
        /// </summary>
        private int? _pieceLength;
        private int? _pieceWidth;
        private decimal? _m2Unit;
        /// <summary>
        /// This is a plain object reference with no matching Id field. It is the only field not
        /// written through SetProperty.
        /// </summary>
        private BomComponent _linkedFinishedFoldingCartonBomComponent;




        #endregion
        #region Constructor

        // setto manualmente il campo che ha default=true altrimenti
        // poi mi aspetto che sia true, ma non lo è perchè setto io
        // la proprietà false nella map
        public BomRoutingMaterial()
        {
            // The bool fields already start at false. Setting them through the properties sends
            // these three initial values through SetProperty as well.
            IsDeleted = false;
            ShouldIncreaseConaiWeight = false;
            ShouldCreateCharge = false;
        }

        #endregion


        #region Entity properties

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int BomRoutingId
        {
            get { return _bomRoutingId; }
            set { SetProperty(ref _bomRoutingId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

        public int? Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public decimal? Coverage
        {
            get { return _coverage; }
            set { SetProperty(ref _coverage, value); }
        }

        public int? CalculationBasisId
        {
            get { return _calculationBasisId; }
            set { SetProperty(ref _calculationBasisId, value); }
        }

        public int MaterialTypeId
        {
            get { return _materialTypeId; }
            set { SetProperty(ref _materialTypeId, value); }
        }

        public int? StereoProductId
        {
            get { return _stereoProductId; }
            set { SetProperty(ref _stereoProductId, value); }
        }

        public int? Density
        {
            get { return _density; }
            set { SetProperty(ref _density, value); }
        }

        public int? AniloxTypeId
        {
            get { return _aniloxTypeId; }
            set { SetProperty(ref _aniloxTypeId, value); }
        }

        public int? MeasureUnitId
        {
            get { return _measureUnitId; }
            set { SetProperty(ref _measureUnitId, value); }
        }

        public decimal? PieceCoverageCmq
        {
            get { return _pieceCoverageCmq; }
            set { SetProperty(ref _pieceCoverageCmq, value); }
        }

        public decimal? SheetCoverageCmq
        {
            get { return _sheetCoverageCmq; }
            set { SetProperty(ref _sheetCoverageCmq, value); }
        }

        public bool ShouldIncreaseConaiWeight
        {
            get { return _shouldIncreaseConaiWeight; }
            set { SetProperty(ref _shouldIncreaseConaiWeight, value); }
        }

        public bool ShouldCreateCharge
        {
            get { return _shouldCreateCharge; }
            set { SetProperty(ref _shouldCreateCharge, value); }
        }

        public int? ProductionQualityId
        {
            get { return _productionQualityId; }
            set { SetProperty(ref _productionQualityId, value); }
        }

        public int? ProductionQualityProductId
        {
            get { return _productionQualityProductId; }
            set { SetProperty(ref _productionQualityProductId, value); }
        }

        public int? PieceLength
        {
            get { return _pieceLength; }
            set { SetProperty(ref _pieceLength, value); }
        }

        public int? PieceWidth
        {
            get { return _pieceWidth; }
            set { SetProperty(ref _pieceWidth, value); }
        }

        public decimal? M2Unit
        {
            get { return _m2Unit; }
            set { SetProperty(ref _m2Unit, value); }
        }

        #endregion
        #region Navigation properties

        public virtual BomRouting BomRouting { get; set; }
        public virtual Product Product { get; set; }
        /// <summary>
        /// There are three ComboBoxItem references, one each for TypeId, CalculationBasisId and
        /// MaterialTypeId. Each is a separate property, so a lookup has to read the one that
        /// belongs to the key being displayed.
        /// </summary>
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
        public virtual ComboBoxItem CalculationBasisIdComboBoxItem { get; set; }
        public virtual ComboBoxItem MaterialTypeIdComboBoxItem { get; set; }

        // stereotipia
        public virtual Product StereoProduct { get; set; }

        // anilox
        public virtual AniloxType AniloxType { get; set; }

        public virtual MeasureUnit MeasureUnit { get; set; }

        /// <summary>
        /// ProductionQualityProduct sits beside ProductionQualityProductId, and ProductionQuality
        /// beside ProductionQualityId. Both keys are nullable, so either reference can be absent.
        /// </summary>
        public virtual Product ProductionQualityProduct { get; set; }

        public virtual Quality ProductionQuality { get; set; }

        public BomComponent LinkedFinishedFoldingCartonBomComponent
        {
            get
            {
                return _linkedFinishedFoldingCartonBomComponent;
            }

            set
            {
                _linkedFinishedFoldingCartonBomComponent = value;
                // The setter notifies on every assignment, even when the same reference is set
                // again, because no equality check comes before the call. The property name is
                // passed as a literal string, so renaming the property means updating the string
                // too.
                NotifyPropertyChanged("LinkedFinishedFoldingCartonBomComponent");
            }
        }

        #endregion
    }
}
