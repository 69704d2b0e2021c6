using System;

namespace ERP.Database
{
    /// <summary>
    /// A height a bag machine can make for a number of colours.
    /// </summary>
    public class BagsMachineHeight : BaseEntity
    {
        private int? _machineId;
        private int? _colorsNumber;
        private int _height;

        public int? MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public int? ColorsNumber
        {
            get { return _colorsNumber; }
            set { SetProperty(ref _colorsNumber, value); }
        }

        public int Height
        {
            get { return _height; }
            set { SetProperty(ref _height, value); }
        }
    }
}
