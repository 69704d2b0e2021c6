using System;
using System.Globalization;
using System.Windows.Data;

namespace ERP.Core.Converters
{
    /// <summary>
    /// True when the bound value is set, false when it is null (e.g. whether an alternative
    /// currency is chosen).
    /// </summary>
    public class NullToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
