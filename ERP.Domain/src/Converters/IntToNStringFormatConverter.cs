/*
 * Turns a number into a .NET numeric format string with that many decimals, so 3 gives "N3", and
 * any value that does not parse as an int gives "N2". ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ERP.Domain.Converters {
    [ValueConversion(typeof(int), typeof(int))]
    public class IntToNStringFormatConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (int.TryParse(value.ToString(), out int number))
                return string.Format("N{0}", value);

            return "N2";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            int.TryParse(value.ToString(), out int number);
            return null;
        }
    }
}
