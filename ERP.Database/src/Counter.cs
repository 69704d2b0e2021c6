/*
 * Stores the settings for numbering one table's documents. These are a fixed prefix and a dynamic
 * prefix, a suffix, a padding width and character, and the next number to hand out, optionally per
 * series and under field conditions. No number is formatted or advanced here; every value is
 * simply stored through SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A document number counter: prefix, suffix, padding and next number, per table and series.
    /// </summary>
    public class Counter : BaseEntity
    {
        private string _code;
        /// <summary>
        /// Nullable id of a table field, with no navigation property here.
        /// </summary>
        private int? _conditionTableFieldId;
        private string _description;
        /// <summary>
        /// Kept apart from Prefix; this class does not combine the two.
        /// </summary>
        private string _dynamicPrefix;
        /// <summary>
        /// Non-nullable and 0 on a new counter. Nothing here increments it, so whatever issues a
        /// number has to update it.
        /// </summary>
        private int _nextAvailableNumber;
        /// <summary>
        /// The width and PaddingChar are stored separately. PaddingChar is a string rather than a
        /// char, so nothing here limits it to one character.
        /// </summary>
        private int? _padding;
        private string _paddingChar;
        private string _prefix;
        /// <summary>
        /// Nullable, so a counter need not be tied to a series.
        /// </summary>
        private int? _seriesId;
        private string _suffix;
        /// <summary>
        /// Conditions are held as one string, and this class does not parse its format.
        /// </summary>
        private string _tableFieldValueConditions;
        /// <summary>
        /// Required table id, with Table as the matching navigation property.
        /// </summary>
        private int _tableId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int? ConditionTableFieldId
        {
            get { return _conditionTableFieldId; }
            set { SetProperty(ref _conditionTableFieldId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string DynamicPrefix
        {
            get { return _dynamicPrefix; }
            set { SetProperty(ref _dynamicPrefix, value); }
        }

        public int NextAvailableNumber
        {
            get { return _nextAvailableNumber; }
            set { SetProperty(ref _nextAvailableNumber, value); }
        }

        public int? Padding
        {
            get { return _padding; }
            set { SetProperty(ref _padding, value); }
        }

        public string PaddingChar
        {
            get { return _paddingChar; }
            set { SetProperty(ref _paddingChar, value); }
        }

        public string Prefix
        {
            get { return _prefix; }
            set { SetProperty(ref _prefix, value); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value); }
        }

        public string Suffix
        {
            get { return _suffix; }
            set { SetProperty(ref _suffix, value); }
        }

        public string TableFieldValueConditions
        {
            get { return _tableFieldValueConditions; }
            set { SetProperty(ref _tableFieldValueConditions, value); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public virtual Table Table { get; set; }
    }
}
