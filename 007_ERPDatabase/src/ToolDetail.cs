using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ToolDetail : BaseEntity
    {
        private decimal? _bladeLength;
        private decimal? _bottleBottomDiameter;
        private decimal? _bottleHeight;
        private decimal? _bottleNeckDiameter;
        private int? _bottleQuantityId;
        private int? _bottlesPerBox;
        private int? _bottlesSchemaId;
        private int? _bottomClosureId;
        private int? _boxBodyId;
        private decimal? _counterBladeLength;
        private int? _gluePoints;
        private bool? _hasExtractors;
        private int? _hiveProductId;
        private int? _hivesPerBox;
        private int? _objectTypeId;
        private int? _topClosureId;

        public decimal? BladeLength
        {
            get { return _bladeLength; }
            set { SetProperty(ref _bladeLength, value, nameof(BladeLength)); }
        }

        public decimal? BottleBottomDiameter
        {
            get { return _bottleBottomDiameter; }
            set { SetProperty(ref _bottleBottomDiameter, value, nameof(BottleBottomDiameter)); }
        }

        public decimal? BottleHeight
        {
            get { return _bottleHeight; }
            set { SetProperty(ref _bottleHeight, value, nameof(BottleHeight)); }
        }

        public decimal? BottleNeckDiameter
        {
            get { return _bottleNeckDiameter; }
            set { SetProperty(ref _bottleNeckDiameter, value, nameof(BottleNeckDiameter)); }
        }

        public int? BottleQuantityId
        {
            get { return _bottleQuantityId; }
            set { SetProperty(ref _bottleQuantityId, value, nameof(BottleQuantityId)); }
        }

        public int? BottlesPerBox
        {
            get { return _bottlesPerBox; }
            set { SetProperty(ref _bottlesPerBox, value, nameof(BottlesPerBox)); }
        }

        public int? BottlesSchemaId
        {
            get { return _bottlesSchemaId; }
            set { SetProperty(ref _bottlesSchemaId, value, nameof(BottlesSchemaId)); }
        }

        public int? BottomClosureId
        {
            get { return _bottomClosureId; }
            set { SetProperty(ref _bottomClosureId, value, nameof(BottomClosureId)); }
        }

        public int? BoxBodyId
        {
            get { return _boxBodyId; }
            set { SetProperty(ref _boxBodyId, value, nameof(BoxBodyId)); }
        }

        public decimal? CounterBladeLength
        {
            get { return _counterBladeLength; }
            set { SetProperty(ref _counterBladeLength, value, nameof(CounterBladeLength)); }
        }

        public int? GluePoints
        {
            get { return _gluePoints; }
            set { SetProperty(ref _gluePoints, value, nameof(GluePoints)); }
        }

        public bool? HasExtractors
        {
            get { return _hasExtractors; }
            set { SetProperty(ref _hasExtractors, value, nameof(HasExtractors)); }
        }

        public int? HiveProductId
        {
            get { return _hiveProductId; }
            set { SetProperty(ref _hiveProductId, value, nameof(HiveProductId)); }
        }

        public int? HivesPerBox
        {
            get { return _hivesPerBox; }
            set { SetProperty(ref _hivesPerBox, value, nameof(HivesPerBox)); }
        }

        public int? ObjectTypeId
        {
            get { return _objectTypeId; }
            set { SetProperty(ref _objectTypeId, value, nameof(ObjectTypeId)); }
        }

        public int? TopClosureId
        {
            get { return _topClosureId; }
            set { SetProperty(ref _topClosureId, value, nameof(TopClosureId)); }
        }
    }
}
