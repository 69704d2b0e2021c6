
/*
 * Picks a Material Design icon for a sort header. The bound object's type name must contain
 * "SortableField", and its Direction property is read through reflection, so no particular type is
 * required. None, Ascending and Descending give up/down arrows, an up circle and a down circle.
 * Null, other types and other Direction values fall back to the up/down arrows.
 */
using MaterialDesignThemes.Wpf;

using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ERP.Domain.Converters {
    [ValueConversion(typeof(bool), typeof(bool))]
    public class SortDirectionConverter : IValueConverter {
        /// <summary>
        /// Direction is compared with these values by number, so its numbering must match.
        /// </summary>
        public enum Sorting { None = 0, Ascending = 1, Descending = 2 };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

            if (value != null) {
                if (value.GetType().Name.Contains("SortableField")) {
                    if ((int)value.GetType().GetProperty("Direction").GetValue(value) == (int)Sorting.None)
                        return PackIconKind.ArrowsUpDown;
                    else if ((Sorting)value.GetType().GetProperty("Direction").GetValue(value) == Sorting.Ascending) {
                        return PackIconKind.ArrowTopCircle;
                    }
                    else if ((Sorting)value.GetType().GetProperty("Direction").GetValue(value) == Sorting.Descending) {
                        return PackIconKind.ArrowBottomCircle;
                    }
                    return PackIconKind.ArrowsUpDown;
                }
                return PackIconKind.ArrowsUpDown;
            }
            return PackIconKind.ArrowsUpDown;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
