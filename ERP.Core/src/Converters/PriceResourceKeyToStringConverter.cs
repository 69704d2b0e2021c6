using ERP.Domain.Components;
using System;
using System.Windows.Data;

namespace ERP.Core.Converters
{
    /// <summary>
    /// Returns the localized caption for a price, followed by the configured price multiplier when
    /// that is not 1.
    /// </summary>
    public class PriceResourceKeyToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string resourceKey;

            // Read from parameter (if a paramenter is present, look for the RK only in the ResourceKey parameter), otherwise read from the Value
            if (parameter != null)
            {
                resourceKey = App.Resources.GetByKey(parameter as string);
            }
            else
            {
                resourceKey = App.Resources.GetByKey(value as string);
            }

            // Add multiplier if required
            int multiplierValue = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
            // For example, multiplier 1000 turns "Price" into "Price x 1000". The caption stays
            // unchanged when it already contains "x 1000", which avoids a doubled suffix.
            if (multiplierValue != 1 && !resourceKey.Contains(string.Format("x {0}", multiplierValue)))
            {
                return string.Format("{0} x {1}", resourceKey, multiplierValue);
            }

            return resourceKey;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
