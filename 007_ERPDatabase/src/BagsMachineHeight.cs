using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class BagsMachineHeight : BaseEntity
    {
        private int? _machineId;
        private int? _colorsNumber;
        private int _height;

        public int? MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value, nameof(MachineId)); }
        }

        public int? ColorsNumber
        {
            get { return _colorsNumber; }
            set { SetProperty(ref _colorsNumber, value, nameof(ColorsNumber)); }
        }

        public int Height
        {
            get { return _height; }
            set { SetProperty(ref _height, value, nameof(Height)); }
        }
    }
}
