using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class FefcoBoxFluteDefinitionAdjustment : BaseEntity
    {
        private int? _fluteDefinitionId;
        private int _fefcoBoxId;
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
            set { SetProperty(ref _fluteDefinitionId, value, nameof(FluteDefinitionId)); }
        }

        public int FefcoBoxId
        {
            get { return _fefcoBoxId; }
            set { SetProperty(ref _fefcoBoxId, value, nameof(FefcoBoxId)); }
        }

        public decimal? Adjustment1
        {
            get { return _adjustment1; }
            set { SetProperty(ref _adjustment1, value, nameof(Adjustment1)); }
        }

        public decimal? Adjustment2
        {
            get { return _adjustment2; }
            set { SetProperty(ref _adjustment2, value, nameof(Adjustment2)); }
        }

        public decimal? Adjustment3
        {
            get { return _adjustment3; }
            set { SetProperty(ref _adjustment3, value, nameof(Adjustment3)); }
        }

        public decimal? Adjustment4
        {
            get { return _adjustment4; }
            set { SetProperty(ref _adjustment4, value, nameof(Adjustment4)); }
        }

        public decimal? Adjustment5
        {
            get { return _adjustment5; }
            set { SetProperty(ref _adjustment5, value, nameof(Adjustment5)); }
        }

        public decimal? Adjustment6
        {
            get { return _adjustment6; }
            set { SetProperty(ref _adjustment6, value, nameof(Adjustment6)); }
        }

        public decimal? Adjustment7
        {
            get { return _adjustment7; }
            set { SetProperty(ref _adjustment7, value, nameof(Adjustment7)); }
        }

        public decimal? Adjustment8
        {
            get { return _adjustment8; }
            set { SetProperty(ref _adjustment8, value, nameof(Adjustment8)); }
        }

        public decimal? Adjustment9
        {
            get { return _adjustment9; }
            set { SetProperty(ref _adjustment9, value, nameof(Adjustment9)); }
        }

        public decimal? Adjustment10
        {
            get { return _adjustment10; }
            set { SetProperty(ref _adjustment10, value, nameof(Adjustment10)); }
        }
    }
}
