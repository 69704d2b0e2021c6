/*
 * Holds one reservation row as a set of nullable values, each kept in a private backing field and
 * written only through the SetProperty method inherited from BaseEntity, which receives the field
 * by reference together with the new value. The class computes nothing itself: quantities, unit
 * codes, customer data, the closed flag and production timestamps are stored exactly as assigned
 * and read back unchanged. Every property accepts null, so a consumer must handle a missing value
 * for any column, including the two identifiers.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database
{
    /// <summary>
    /// It declares no key override of its own; the row and reservation identifiers below are
    /// ordinary nullable properties like the rest.
    /// </summary>
    public class GetReservationRows_Result : BaseEntity
    {
        private int? _reservationRowId;

        public int? ReservationRowId
        {
            get { return _reservationRowId; }
            // Every setter in this class follows this shape: the backing field is passed by ref so
            // SetProperty can assign it, and writing the field directly instead would skip
            // whatever SetProperty does on a change.
            set { SetProperty(ref _reservationRowId, value); }
        }

        private int? _reservationId;

        public int? ReservationId
        {
            get { return _reservationId; }
            set { SetProperty(ref _reservationId, value); }
        }

        private string _reservationDocumentNumber;

        public string ReservationDocumentNumber
        {
            get { return _reservationDocumentNumber; }
            set { SetProperty(ref _reservationDocumentNumber, value); }
        }

        private DateTime? _documentDate;

        public DateTime? DocumentDate
        {
            get { return _documentDate; }
            set { SetProperty(ref _documentDate, value); }
        }

        /// <summary>
        /// The main quantity, its consumed part and its remaining part are three independent
        /// values; nothing here keeps Remaining equal to Main minus Consumed, so for example 10, 4
        /// and 7 can coexist if they are assigned that way.
        /// </summary>
        private decimal? _mainQuantity;

        public decimal? MainQuantity
        {
            get { return _mainQuantity; }
            set { SetProperty(ref _mainQuantity, value); }
        }
        private decimal? _consumedMainQuantity;

        public decimal? ConsumedMainQuantity
        {
            get { return _consumedMainQuantity; }
            set { SetProperty(ref _consumedMainQuantity, value); }
        }
        private decimal? _remainingMainQuantity;

        public decimal? RemainingMainQuantity
        {
            get { return _remainingMainQuantity; }
            set { SetProperty(ref _remainingMainQuantity, value); }
        }

        /// <summary>
        /// The alternative-unit quantities mirror the main-unit trio and are likewise not converted
        /// from or reconciled with them.
        /// </summary>
        private decimal? _alternativeQuantity;

        public decimal? AlternativeQuantity
        {
            get { return _alternativeQuantity; }
            set { SetProperty(ref _alternativeQuantity, value); }
        }

        private decimal? _consumedAlternativeQuantity;

        public decimal? ConsumedAlternativeQuantity
        {
            get { return _consumedAlternativeQuantity; }
            set { SetProperty(ref _consumedAlternativeQuantity, value); }
        }

        private decimal? _remainingAlternativeQuantity;

        public decimal? RemainingAlternativeQuantity
        {
            get { return _remainingAlternativeQuantity; }
            set { SetProperty(ref _remainingAlternativeQuantity, value); }
        }

        /// <summary>
        /// Unit code for the three main quantities; it is a plain string, so both null and empty
        /// are possible values.
        /// </summary>
        private string _mainMeasureUnitCode;
        public string MainMeasureUnitCode
        {
            get { return _mainMeasureUnitCode; }
            set { SetProperty(ref _mainMeasureUnitCode, value); }
        }

        /// <summary>
        /// Unit code paired with the three alternative quantities, as MainMeasureUnitCode is paired
        /// with the main ones.
        /// </summary>
        private string _alterativeMeasureUnitCode;

        public string AlterativeMeasureUnitCode
        {
            get { return _alterativeMeasureUnitCode; }
            set { SetProperty(ref _alterativeMeasureUnitCode, value); }
        }

        private string _customerCode;

        public string CustomerCode
        {
            get { return _customerCode; }
            set { SetProperty(ref _customerCode, value); }
        }

        private string _customerName1;

        public string CustomerName1
        {
            get { return _customerName1; }
            set { SetProperty(ref _customerName1, value); }
        }

        /// <summary>
        /// Nullable flag with three states: true, false and null are distinct, so a check such as
        /// IsClosed == false does not match rows where the value is null.
        /// </summary>
        private bool? _isClosed;

        public bool? IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        private DateTime? _createdAtLocalTime;

        public DateTime? CreatedAtLocalTime
        {
            get { return _createdAtLocalTime; }
            set { SetProperty(ref _createdAtLocalTime, value); }
        }

        /// <summary>
        /// The three production-order timestamps are held independently; the class does not check
        /// that the start time precedes the end time or that any of them is set.
        /// </summary>
        private DateTime? _productionOrderRowProductionDate;

        public DateTime? ProductionOrderRowProductionDate
        {
            get { return _productionOrderRowProductionDate; }
            set { SetProperty(ref _productionOrderRowProductionDate, value); }
        }

        private DateTime? _productionOrderRowRoutingStatusStartTime;

        public DateTime? ProductionOrderRowRoutingStatusStartTime
        {
            get { return _productionOrderRowRoutingStatusStartTime; }
            set { SetProperty(ref _productionOrderRowRoutingStatusStartTime, value); }
        }

        private DateTime? _productionOrderRowRoutingStatusEndTime;

        public DateTime? ProductionOrderRowRoutingStatusEndTime
        {
            get { return _productionOrderRowRoutingStatusEndTime; }
            set { SetProperty(ref _productionOrderRowRoutingStatusEndTime, value); }
        }
    }
}
