using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MachineMeasure : BaseEntity
    {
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
            set { SetProperty(ref _blockingMaxSheetLength, value, nameof(BlockingMaxSheetLength)); }
        }

        public decimal BlockingMaxSheetWidth
        {
            get { return _blockingMaxSheetWidth; }
            set { SetProperty(ref _blockingMaxSheetWidth, value, nameof(BlockingMaxSheetWidth)); }
        }

        public decimal BlockingMinSheetLength
        {
            get { return _blockingMinSheetLength; }
            set { SetProperty(ref _blockingMinSheetLength, value, nameof(BlockingMinSheetLength)); }
        }

        public decimal BlockingMinSheetWidth
        {
            get { return _blockingMinSheetWidth; }
            set { SetProperty(ref _blockingMinSheetWidth, value, nameof(BlockingMinSheetWidth)); }
        }

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value, nameof(MachineId)); }
        }

        public decimal WarningMaxSheetLength
        {
            get { return _warningMaxSheetLength; }
            set { SetProperty(ref _warningMaxSheetLength, value, nameof(WarningMaxSheetLength)); }
        }

        public decimal WarningMaxSheetWidth
        {
            get { return _warningMaxSheetWidth; }
            set { SetProperty(ref _warningMaxSheetWidth, value, nameof(WarningMaxSheetWidth)); }
        }

        public decimal WarningMinSheetLength
        {
            get { return _warningMinSheetLength; }
            set { SetProperty(ref _warningMinSheetLength, value, nameof(WarningMinSheetLength)); }
        }

        public decimal WarningMinSheetWidth
        {
            get { return _warningMinSheetWidth; }
            set { SetProperty(ref _warningMinSheetWidth, value, nameof(WarningMinSheetWidth)); }
        }

        public int? MachineProcessingId
        {
            get { return _machineProcessingId; }
            set { SetProperty(ref _machineProcessingId, value, nameof(MachineProcessingId)); }
        }
    }
}
