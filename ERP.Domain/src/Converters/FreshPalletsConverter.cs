/*
 * Formats a pallet count label for a binding, reading only its first value and counting pallets
 * with a suspended inbound row apart.
 */
using ERP.Database;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ERP.Domain.Converters
{
    public class FreshPalletsConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            var collection = (value[0] as ReadOnlyObservableCollection<object>).Cast<Pallet>();

            // Example: three fresh and two suspended pallets give "x 3 (+ 2)".
            if (collection.Any(x => x.InboundProductTransactionRow.IsSuspended))
            {
                var fresh = collection.Where(x => !x.InboundProductTransactionRow.IsSuspended).Count();
                var suspended = collection.Where(x => x.InboundProductTransactionRow.IsSuspended).Count();

                return $"x {fresh} (+ {suspended})";
            }

            // With none suspended, only fresh pallets are counted, so an empty list gives "x 0".
            return $"x {collection.Where(x => !x.InboundProductTransactionRow.IsSuspended).Count()}";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Conversion runs one way only.
            throw new NotSupportedException();
        }
    }
}
