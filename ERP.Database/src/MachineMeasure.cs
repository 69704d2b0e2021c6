/*
 * Holds one set of sheet size limits, length and width, each with a minimum and a maximum at a
 * warning level and at a blocking level. The limits belong to a machine and can also be tied to
 * one of its processings. Every property reads its field on get and writes it through the
 * inherited SetProperty on set, with no calculation or validation in between.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The sheet sizes a machine processing accepts, with warning and blocking limits.
    /// </summary>
    public class MachineMeasure : BaseEntity
    {
        /// <summary>
        /// The eight decimal limits are zero on a new instance. This class enforces no order among
        /// them, so a minimum may exceed its maximum, or a warning limit may sit outside its
        /// blocking limit.
        /// </summary>
        private decimal _blockingMaxSheetLength;
        private decimal _blockingMaxSheetWidth;
        private decimal _blockingMinSheetLength;
        private decimal _blockingMinSheetWidth;
        private int _machineId;
        private decimal _warningMaxSheetLength;
        private decimal _warningMaxSheetWidth;
        private decimal _warningMinSheetLength;
        private decimal _warningMinSheetWidth;
        private int? _machineProcessingId;

        public decimal BlockingMaxSheetLength
        {
            get { return _blockingMaxSheetLength; }
            set { SetProperty(ref _blockingMaxSheetLength, value); }
        }

        public decimal BlockingMaxSheetWidth
        {
            get { return _blockingMaxSheetWidth; }
            set { SetProperty(ref _blockingMaxSheetWidth, value); }
        }

        public decimal BlockingMinSheetLength
        {
            get { return _blockingMinSheetLength; }
            set { SetProperty(ref _blockingMinSheetLength, value); }
        }

        public decimal BlockingMinSheetWidth
        {
            get { return _blockingMinSheetWidth; }
            set { SetProperty(ref _blockingMinSheetWidth, value); }
        }

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public decimal WarningMaxSheetLength
        {
            get { return _warningMaxSheetLength; }
            set { SetProperty(ref _warningMaxSheetLength, value); }
        }

        public decimal WarningMaxSheetWidth
        {
            get { return _warningMaxSheetWidth; }
            set { SetProperty(ref _warningMaxSheetWidth, value); }
        }

        public decimal WarningMinSheetLength
        {
            get { return _warningMinSheetLength; }
            set { SetProperty(ref _warningMinSheetLength, value); }
        }

        public decimal WarningMinSheetWidth
        {
            get { return _warningMinSheetWidth; }
            set { SetProperty(ref _warningMinSheetWidth, value); }
        }

        /// <summary>
        /// Nullable, unlike MachineId, so a measure can exist with no processing set. It is null on
        /// a new instance.
        /// </summary>
        public int? MachineProcessingId
        {
            get { return _machineProcessingId; }
            set { SetProperty(ref _machineProcessingId, value); }
        }
    }
}
