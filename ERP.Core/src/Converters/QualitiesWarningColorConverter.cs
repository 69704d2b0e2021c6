/*
 * Colours a QualityModel against a bound reference QualityModel: ECT must not fall below the
 * reference and total grammage must not exceed it. Both passing gives green, only ECT orange, only
 * grammage yellow; both failing, a missing or unset input, or a value count other than two gives
 * transparent.
 */
using ERP.Core.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ERP.Core.Converters
{
    public class QualitiesWarningColorConverter : IMultiValueConverter
    {
        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Count() == 2)
            {
                QualityModel itemField = values[0] as QualityModel;

                // The reference may still be UnsetValue while its binding resolves, which falls
                // through to the transparent brush.
                if (itemField != null && values[1] != DependencyProperty.UnsetValue && values[1] != null)
                {
                    QualityModel boundedField = values[1] as QualityModel;

                    bool ectVerify = false;
                    bool grammageVerify = false;

                    // A reference without ECT accepts only an item that also has none.
                    if (boundedField.Ect == null)
                    {
                        ectVerify = itemField.Ect == null ? true : false;
                    }
                    else
                    {
                        ectVerify = itemField.Ect >= boundedField.Ect;
                    }

                    // Example: reference ECT 4 and grammage 300, item ECT 3 and grammage 280 fails
                    // ECT and passes grammage, so yellow.
                    grammageVerify = itemField.TotalGrammage <= boundedField.TotalGrammage;

                    if(ectVerify && grammageVerify)
                    {
                        return Application.Current.FindResource("WarningGreen") as Brush;
                    }
                    else if(ectVerify && !grammageVerify)
                    {
                        return Application.Current.FindResource("WarningOrange") as Brush;
                    }
                    else if(!ectVerify && grammageVerify)
                    {
                        return Application.Current.FindResource("WarningYellow") as Brush;
                    }
                }
            }

            return Brushes.Transparent;
        }

        /// <summary>
        /// Hands the value back only when it already is an object array; anything else gives null.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return value as object[];
        }

        #endregion
    }
}
