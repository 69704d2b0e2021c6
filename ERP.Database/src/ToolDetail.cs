/*
 * Holds the detail measurements and option ids of one tool as nullable fields. These are blade and
 * counter-blade lengths, bottle and object dimensions, per-box counts, and ids for closures,
 * schemas, clamp, guillotine, disposition and object type. Every setter calls BaseEntity's
 * SetProperty. The class has no object properties or collections, so each id is a bare number and
 * any lookup of what it refers to happens outside this class.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The detail of a tool for bottle boxes: blades, bottle sizes, closures, hives and glue points.
    /// </summary>
    public class ToolDetail : BaseEntity
    {
        /// <summary>
        /// The lengths and diameters are nullable decimals, so fractional measures keep their
        /// precision. Null means no value is set, which differs from 0.
        /// </summary>
        private decimal? _bladeLength;
        private decimal? _bottleBottomDiameter;
        private decimal? _bottleHeight;
        private decimal? _bottleNeckDiameter;
        /// <summary>
        /// BottleQuantityId, BottlesSchemaId, BottomClosureId, TopClosureId and BoxBodyId are
        /// nullable ints with no linked object here. Nothing in this class checks that an id
        /// matches an existing row.
        /// </summary>
        private int? _bottleQuantityId;
        /// <summary>
        /// BottlesPerBox and HivesPerBox are stored on their own, and no property derives either
        /// one from the other or from BottlesSchemaId.
        /// </summary>
        private int? _bottlesPerBox;
        private int? _bottlesSchemaId;
        private int? _bottomClosureId;
        private int? _boxBodyId;
        /// <summary>
        /// CounterBladeLength is separate from BladeLength, and no relation between the two is
        /// enforced.
        /// </summary>
        private decimal? _counterBladeLength;
        /// <summary>
        /// GluePoints is a count held as a nullable int, where null means no count is stored.
        /// </summary>
        private int? _gluePoints;
        /// <summary>
        /// This flag has three states: true, false, or null when nothing is stated. Readers must
        /// decide how to treat null.
        /// </summary>
        private bool? _hasExtractors;
        private int? _hiveProductId;
        private int? _hivesPerBox;
        private int? _objectTypeId;
        private int? _topClosureId;
        /// <summary>
        /// ClampPositionId, GuillotineId and ObjectDispositionId are optional ids with no object
        /// property behind them in this class.
        /// </summary>
        private int? _clampPositionId;
        private int? _guillotineId;
        private int? _objectDispositionId;
        /// <summary>
        /// The three object sizes are separate nullable decimals. A partly filled set, such as
        /// length 120.5 with width null, is accepted, so readers must check each one.
        /// </summary>
        private decimal? _objectLength;
        private decimal? _objectWidth;
        private decimal? _objectHeight;

        public decimal? BladeLength
        {
            get { return _bladeLength; }
            set { SetProperty(ref _bladeLength, value); }
        }

        public decimal? BottleBottomDiameter
        {
            get { return _bottleBottomDiameter; }
            set { SetProperty(ref _bottleBottomDiameter, value); }
        }

        public decimal? BottleHeight
        {
            get { return _bottleHeight; }
            set { SetProperty(ref _bottleHeight, value); }
        }

        public decimal? BottleNeckDiameter
        {
            get { return _bottleNeckDiameter; }
            set { SetProperty(ref _bottleNeckDiameter, value); }
        }

        public int? BottleQuantityId
        {
            get { return _bottleQuantityId; }
            set { SetProperty(ref _bottleQuantityId, value); }
        }

        public int? BottlesPerBox
        {
            get { return _bottlesPerBox; }
            set { SetProperty(ref _bottlesPerBox, value); }
        }

        public int? BottlesSchemaId
        {
            get { return _bottlesSchemaId; }
            set { SetProperty(ref _bottlesSchemaId, value); }
        }

        public int? BottomClosureId
        {
            get { return _bottomClosureId; }
            set { SetProperty(ref _bottomClosureId, value); }
        }

        public int? BoxBodyId
        {
            get { return _boxBodyId; }
            set { SetProperty(ref _boxBodyId, value); }
        }

        public decimal? CounterBladeLength
        {
            get { return _counterBladeLength; }
            set { SetProperty(ref _counterBladeLength, value); }
        }

        public int? GluePoints
        {
            get { return _gluePoints; }
            set { SetProperty(ref _gluePoints, value); }
        }

        public bool? HasExtractors
        {
            get { return _hasExtractors; }
            set { SetProperty(ref _hasExtractors, value); }
        }

        public int? HiveProductId
        {
            get { return _hiveProductId; }
            set { SetProperty(ref _hiveProductId, value); }
        }

        public int? HivesPerBox
        {
            get { return _hivesPerBox; }
            set { SetProperty(ref _hivesPerBox, value); }
        }

        public int? ObjectTypeId
        {
            get { return _objectTypeId; }
            set { SetProperty(ref _objectTypeId, value); }
        }

        public int? TopClosureId
        {
            get { return _topClosureId; }
            set { SetProperty(ref _topClosureId, value); }
        }

        public int? ClampPositionId
        {
            get { return _clampPositionId; }
            set { SetProperty(ref _clampPositionId, value); }
        }

        public int? GuillotineId
        {
            get { return _guillotineId; }
            set { SetProperty(ref _guillotineId, value); }
        }

        public int? ObjectDispositionId
        {
            get { return _objectDispositionId; }
            set { SetProperty(ref _objectDispositionId, value); }
        }

        public decimal? ObjectLength
        {
            get { return _objectLength; }
            set { SetProperty(ref _objectLength, value); }
        }

        public decimal? ObjectWidth
        {
            get { return _objectWidth; }
            set { SetProperty(ref _objectWidth, value); }
        }

        public decimal? ObjectHeight
        {
            get { return _objectHeight; }
            set { SetProperty(ref _objectHeight, value); }
        }
    }
}
