/*
 * Records one set of measured test values for a supplier's quality, valid from an effective date.
 * Every measurement is a nullable decimal, so any test may be left unrecorded, and each setter
 * passes its field by reference to SetProperty. The record links to its QualitySupplier only
 * through a nullable id, with no navigation property.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The measured specification of a supplier's quality from a date: ECT, BCT, calibre, Cobb, grammage and more.
    /// </summary>
    public class QualitySupplierSpecification : BaseEntity
    {
        /// <summary>
        /// Non-nullable DateTime, so a new specification has DateTime.MinValue until a date is
        /// assigned.
        /// </summary>
        private DateTime _effectiveDate;
        /// <summary>
        /// Nullable, unlike the required ids on QualitySupplier, so a specification can exist
        /// without a parent.
        /// </summary>
        private int? _qualitySupplierId;
        private int? _userId;
        /// <summary>
        /// Null means the value was not measured, which is distinct from 0. For example, a Cobb1 of
        /// null with a Cobb2 of 0 records one test as missing and the other as a zero result.
        /// </summary>
        private decimal? _ect;
        private decimal? _bct;
        private decimal? _calibre;
        private decimal? _cobb1;
        private decimal? _cobb2;
        private decimal? _drilling;
        private decimal? _fct;
        private decimal? _grammage;
        private decimal? _mullen;
        /// <summary>
        /// Stored as a plain decimal; the class does not limit it to the range 0 to 100.
        /// </summary>
        private decimal? _recyclingPercentage;

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public int? QualitySupplierId
        {
            get { return _qualitySupplierId; }
            set { SetProperty(ref _qualitySupplierId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }
        public decimal? Ect
        {
            get { return _ect; }
            set { SetProperty(ref _ect, value); }
        }

        public decimal? Bct
        {
            get { return _bct; }
            set { SetProperty(ref _bct, value); }
        }

        public decimal? Calibre
        {
            get { return _calibre; }
            set { SetProperty(ref _calibre, value); }
        }

        public decimal? Cobb1
        {
            get { return _cobb1; }
            set { SetProperty(ref _cobb1, value); }
        }

        public decimal? Cobb2
        {
            get { return _cobb2; }
            set { SetProperty(ref _cobb2, value); }
        }

        public decimal? Drilling
        {
            get { return _drilling; }
            set { SetProperty(ref _drilling, value); }
        }

        public decimal? Fct
        {
            get { return _fct; }
            set { SetProperty(ref _fct, value); }
        }

        public decimal? Grammage
        {
            get { return _grammage; }
            set { SetProperty(ref _grammage, value); }
        }

        public decimal? Mullen
        {
            get { return _mullen; }
            set { SetProperty(ref _mullen, value); }
        }

        public decimal? RecyclingPercentage
        {
            get { return _recyclingPercentage; }
            set { SetProperty(ref _recyclingPercentage, value); }
        }
    }
}
