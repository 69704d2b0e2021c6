/*
 * Multi-binding converter that takes a quantity in values[0] and an estimates collection in
 * values[1], and returns the first estimate whose parameter quantity equals that quantity.
 * ConvertBack returns the value as an object array.
 */
using ERP.Domain.Estimates.Classes;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

// ReSharper disable once CheckNamespace
namespace ERP.Core.ViewModels.SalesCatalogRowsView
{
    public class EstimateDetailDataContextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null values[0] still gets through here, and Convert.ToDecimal turns null into 0,
            // so it matches estimates with quantity 0.
            if (values[1] == null || values[1] == DependencyProperty.UnsetValue || values[0] == DependencyProperty.UnsetValue)
                return null;

            decimal quantity = System.Convert.ToDecimal(values[0]);
            var estimates = (ObservableCollection<EstimateResultItem>)values[1];

            // Returns null when no estimate has that quantity.
            return estimates.Where(x => x.Params.Quantity == quantity).FirstOrDefault();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return value as object[];
        }
    }
}
