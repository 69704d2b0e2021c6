using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Counter : BaseEntity
    {
        private string _code;
        private int? _conditionTableFieldId;
        private string _description;
        private string _dynamicPrefix;
        private int _nextAvailableNumber;
        private int? _padding;
        private string _paddingChar;
        private string _prefix;
        private int? _seriesId;
        private string _suffix;
        private string _tableFieldValueConditions;
        private int _tableId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public int? ConditionTableFieldId
        {
            get { return _conditionTableFieldId; }
            set { SetProperty(ref _conditionTableFieldId, value, nameof(ConditionTableFieldId)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public string DynamicPrefix
        {
            get { return _dynamicPrefix; }
            set { SetProperty(ref _dynamicPrefix, value, nameof(DynamicPrefix)); }
        }

        public int NextAvailableNumber
        {
            get { return _nextAvailableNumber; }
            set { SetProperty(ref _nextAvailableNumber, value, nameof(NextAvailableNumber)); }
        }

        public int? Padding
        {
            get { return _padding; }
            set { SetProperty(ref _padding, value, nameof(Padding)); }
        }

        public string PaddingChar
        {
            get { return _paddingChar; }
            set { SetProperty(ref _paddingChar, value, nameof(PaddingChar)); }
        }

        public string Prefix
        {
            get { return _prefix; }
            set { SetProperty(ref _prefix, value, nameof(Prefix)); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value, nameof(SeriesId)); }
        }

        public string Suffix
        {
            get { return _suffix; }
            set { SetProperty(ref _suffix, value, nameof(Suffix)); }
        }

        public string TableFieldValueConditions
        {
            get { return _tableFieldValueConditions; }
            set { SetProperty(ref _tableFieldValueConditions, value, nameof(TableFieldValueConditions)); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value, nameof(TableId)); }
        }

        public virtual Table Table { get; set; }
    }
}
