/*
 * Builds a DynamicFieldsViewModel from a WPF multi-binding by splitting the bound values into
 * table fields and positional configuration values. Any failure while reading or parsing those
 * values makes the conversion return null.
 */
using ERP.Core.ViewModels.DynamicFields;
using ERP.Database;
using ERP.Domain.Extensions;
using System;
using System.Linq;
using System.Windows.Data;

namespace ERP.Core.Converters
{
    public class DynamicFieldsConverter : IMultiValueConverter
    {
        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Table fields are picked by the part of the runtime type name before '_', so
                // subclasses named TableField_ with a suffix also match; null inputs are dropped
                // from both lists.
                var dynamicFieldsValues = values.Where(x => x != null && x.GetType().Name.SubstringBefore('_') == "TableField").ToList();

                var configurationValues = values.Where(x => x != null && x.GetType().Name.SubstringBefore('_') != "TableField").ToList();
                // Positions count only the non-null values that are not table fields, in binding
                // order; fewer than five of them throws and lands in the catch.
                var correctViewModel = configurationValues[0];
                var container = configurationValues[1];
                var margin = configurationValues[2] as string;
                var columnsCount = configurationValues[3] as string;
                var fieldPrefix = configurationValues[4] as string;
                var isForEmbossing = false;

                // An optional sixth value is parsed as an integer, and only 1 turns embossing on:
                // "1" gives true, "0" gives false.
                if (configurationValues.Count == 6)
                {
                    isForEmbossing = int.Parse(configurationValues[5].ToString()) == 1;
                }

                return new DynamicFieldsViewModel(correctViewModel, dynamicFieldsValues.Cast<TableField>().ToArray(), margin, columnsCount, fieldPrefix, isForEmbossing, container);
            }
            catch (Exception) { return null; }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
