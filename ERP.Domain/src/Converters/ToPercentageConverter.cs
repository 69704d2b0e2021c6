/*
 * Scales the fraction part/whole by a third value, such as a full width. Unset bindings count as
 * part 0, whole 1 and scale 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ERP.Domain.Converters {
    [ValueConversion(typeof(bool), typeof(bool))]
    public class ToPercentageConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            double part = System.Convert.ToDouble((values[0] == DependencyProperty.UnsetValue) ? 0 : values[0]);
            double whole = System.Convert.ToDouble((values[1] == DependencyProperty.UnsetValue) ? 1 : values[1]);
            double scale = System.Convert.ToDouble((values[2] == DependencyProperty.UnsetValue) ? 0 : values[2]);
            // Uses double division: part 30, whole 120 and scale 200 give 0.25 * 200 = 50, and
            // whole 0 gives infinity or NaN instead of throwing.
            double fraction = part / whole;
            return fraction * scale;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
