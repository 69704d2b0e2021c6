/*
 * Stores up to ten nullable adjustment values for one pairing of a box and a flute definition.
 * Each value goes through SetProperty of BaseEntity, and no totals or defaults are computed here.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The size adjustments of a FEFCO box for one flute definition.
    /// </summary>
    public class FefcoBoxFluteDefinitionAdjustment : BaseEntity
    {
        /// <summary>
        /// FluteDefinitionId may be null, but FefcoBoxId is a non-nullable int that reads 0 on a
        /// new instance. No navigation properties are declared, so the box and flute definition are
        /// reached only through these ids.
        /// </summary>
        private int? _fluteDefinitionId;
        private int _fefcoBoxId;
        /// <summary>
        /// Adjustment1 to Adjustment10 are independent and start as null, not 0. Code that adds
        /// them must handle null, because C# arithmetic with a null decimal? yields null. For
        /// example, an Adjustment1 of 2.5 plus a null Adjustment2 gives null rather than 2.5.
        /// </summary>
        private decimal? _adjustment1;
        private decimal? _adjustment2;
        private decimal? _adjustment3;
        private decimal? _adjustment4;
        private decimal? _adjustment5;
        private decimal? _adjustment6;
        private decimal? _adjustment7;
        private decimal? _adjustment8;
        private decimal? _adjustment9;
        private decimal? _adjustment10;

        public int? FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value); }
        }

        public int FefcoBoxId
        {
            get { return _fefcoBoxId; }
            set { SetProperty(ref _fefcoBoxId, value); }
        }

        public decimal? Adjustment1
        {
            get { return _adjustment1; }
            set { SetProperty(ref _adjustment1, value); }
        }

        public decimal? Adjustment2
        {
            get { return _adjustment2; }
            set { SetProperty(ref _adjustment2, value); }
        }

        public decimal? Adjustment3
        {
            get { return _adjustment3; }
            set { SetProperty(ref _adjustment3, value); }
        }

        public decimal? Adjustment4
        {
            get { return _adjustment4; }
            set { SetProperty(ref _adjustment4, value); }
        }

        public decimal? Adjustment5
        {
            get { return _adjustment5; }
            set { SetProperty(ref _adjustment5, value); }
        }

        public decimal? Adjustment6
        {
            get { return _adjustment6; }
            set { SetProperty(ref _adjustment6, value); }
        }

        public decimal? Adjustment7
        {
            get { return _adjustment7; }
            set { SetProperty(ref _adjustment7, value); }
        }

        public decimal? Adjustment8
        {
            get { return _adjustment8; }
            set { SetProperty(ref _adjustment8, value); }
        }

        public decimal? Adjustment9
        {
            get { return _adjustment9; }
            set { SetProperty(ref _adjustment9, value); }
        }

        public decimal? Adjustment10
        {
            get { return _adjustment10; }
            set { SetProperty(ref _adjustment10, value); }
        }
    }
}
