/*
 * Picks a warning brush by checking a quality search item against a bound reference item on two
 * criteria, ECT and total grammage. Green means both pass, orange only ECT, yellow only grammage;
 * when both fail, or the inputs are missing, unset or not exactly two, the result is transparent.
 */
using ERP.Database.DynaSearchs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ERP.Core.Converters
{
    public class QualitiesItemWarningColorConverter : IMultiValueConverter
    {
        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Count() == 2)
            {
                QualityDynaSearchItem itemField = values[0] as QualityDynaSearchItem;

                // DependencyProperty.UnsetValue arrives while the second binding has not yet
                // produced a value, so no colour is chosen in that case.
                if (itemField != null && values[1] != DependencyProperty.UnsetValue && values[1] != null)
                {
                    QualityDynaSearchItem boundedField = values[1] as QualityDynaSearchItem;

                    bool ectVerify = false;
                    bool grammageVerify = false;

                    // With no reference ECT, the item passes only if it has no ECT either;
                    // otherwise its ECT must be at least the reference's.
                    if (boundedField.Ect == null)
                    {
                        ectVerify = itemField.Ect == null ? true : false;
                    }
                    else
                    {
                        ectVerify = itemField.Ect >= boundedField.Ect;
                    }

                    // Example: reference ECT 5 and grammage 400, item ECT 6 and grammage 420 gives
                    // an ECT pass and a grammage fail, so orange.
                    grammageVerify = itemField.TotalGrammage <= boundedField.TotalGrammage;

                    if (ectVerify && grammageVerify)
                    {
                        return Application.Current.FindResource("WarningGreen") as Brush;
                    }
                    else if (ectVerify && !grammageVerify)
                    {
                        return Application.Current.FindResource("WarningOrange") as Brush;
                    }
                    else if (!ectVerify && grammageVerify)
                    {
                        return Application.Current.FindResource("WarningYellow") as Brush;
                    }
                }
            }

            return Brushes.Transparent;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return value as object[];
        }

        #endregion
    }
}
