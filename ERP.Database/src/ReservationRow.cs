/*
 * Describes one reserved row: product, main and alternative quantities with their units, three
 * descriptions, three dimensions, grammage and two closed flags. Every setter goes through
 * BaseEntity's SetProperty. The row refers to a production order row and a requirement by id, and
 * to its reservation by a nullable id.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One row of a reservation: product, quantities, deposit and the production order row it is for.
    /// </summary>
    public class ReservationRow : BaseEntity
    {
        /// <summary>
        /// Both unit ids in this class are plain ints, so both read 0 until set. In Requirement, by
        /// contrast, the main unit id is nullable.
        /// </summary>
        private int _alternativeMeasureUnitId;
        private decimal _alternativeQuantity;
        private int? _depositId;
        private string _description1;
        private string _description2;
        private string _description3;
        /// <summary>
        /// The three dimensions are non-nullable decimals, so an unspecified dimension reads 0.
        /// </summary>
        private decimal _dimension1;
        private decimal _dimension2;
        private decimal _dimension3;
        private int _grammage;
        /// <summary>
        /// IsClosed and IsClosedByOrder are independent flags. Nothing in this class sets one from
        /// the other.
        /// </summary>
        private bool _isClosed;
        private int _mainMeasureUnitId;
        private decimal _mainQuantity;
        private int _productId;
        /// <summary>
        /// Required int here, while Requirement holds its production order row id as nullable.
        /// </summary>
        private int _productionOrderRowId;
        /// <summary>
        /// RequirementId has no matching navigation property in this class.
        /// </summary>
        private int _requirementId;
        /// <summary>
        /// Nullable, so a row can exist without a reservation even though Reservation owns a
        /// ReservationRows collection.
        /// </summary>
        private int? _reservationId;
        /// <summary>
        /// RowNumber and Sequence are separate integers, and nothing here keeps them consistent
        /// with each other.
        /// </summary>
        private int _rowNumber;
        private bool _isClosedByOrder;
        private int _sequence;

        public int AlternativeMeasureUnitId
        {
            get { return _alternativeMeasureUnitId; }
            set { SetProperty(ref _alternativeMeasureUnitId, value); }
        }

        public decimal AlternativeQuantity
        {
            get { return _alternativeQuantity; }
            set { SetProperty(ref _alternativeQuantity, value); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value); }
        }

        public decimal Dimension1
        {
            get { return _dimension1; }
            set { SetProperty(ref _dimension1, value); }
        }

        public decimal Dimension2
        {
            get { return _dimension2; }
            set { SetProperty(ref _dimension2, value); }
        }

        public decimal Dimension3
        {
            get { return _dimension3; }
            set { SetProperty(ref _dimension3, value); }
        }

        public int Grammage
        {
            get { return _grammage; }
            set { SetProperty(ref _grammage, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public int MainMeasureUnitId
        {
            get { return _mainMeasureUnitId; }
            set { SetProperty(ref _mainMeasureUnitId, value); }
        }

        public decimal MainQuantity
        {
            get { return _mainQuantity; }
            set { SetProperty(ref _mainQuantity, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value); }
        }

        public int RequirementId
        {
            get { return _requirementId; }
            set { SetProperty(ref _requirementId, value); }
        }

        public int? ReservationId
        {
            get { return _reservationId; }
            set { SetProperty(ref _reservationId, value); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value); }
        }

        public bool IsClosedByOrder
        {
            get { return _isClosedByOrder; }
            set { SetProperty(ref _isClosedByOrder, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        /// <summary>
        /// Each navigation below pairs with an id above and is set independently of it.
        /// RequirementId and DepositId have no navigation.
        /// </summary>
        public virtual Product Product { get; set; }
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
        public virtual Reservation Reservation { get; set; }
        public virtual MeasureUnit AlternativeMeasureUnit { get; set; }
        public virtual MeasureUnit MainMeasureUnit { get; set; }
    }
}
