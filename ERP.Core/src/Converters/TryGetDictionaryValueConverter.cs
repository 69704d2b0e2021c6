using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace ERP.Core.Converters
{
    /// <summary>
    /// The value a dictionary holds under a key: values[0] is the dictionary, values[1] the key;
    /// null when the key is missing (e.g. a deposit's stock column on a row with no stock there).
    /// </summary>
    public class TryGetDictionaryValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2 || !(values[0] is IDictionary dictionary) || values[1] == null)
            {
                return null;
            }

            return dictionary.Contains(values[1]) ? dictionary[values[1]] : null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
