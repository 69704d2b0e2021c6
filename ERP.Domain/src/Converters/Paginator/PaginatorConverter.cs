/*
 * Builds pager caption text from bound values, with the parameter string choosing the layout.
 * Resource texts and values are joined by single spaces.
 */
using ERP.Domain.Properties;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Domain.Converters.Paginator
{ 
    public class PaginatorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects values in the order first record, last record, total records. A null value
            // shows as empty text between the spaces.
            if (((string)parameter).Equals("PageRecordsRange")) {
                return Resources.Converters_Paginator_PageRecordsRange_MultiBinding_Lower_Text+ 
                    " " + values[0]?.ToString() + 
                    " " + Resources.Converters_Paginator_PageRecordsRange_MultiBinding_Upper_Text + 
                    " " + values[1]?.ToString() + 
                    " " + Resources.Converters_Paginator_PageRecordsRange_MultiBinding_RecordsCount_Text + 
                    " " + values[2]?.ToString();
            }

            // Expects the current page, then the page count.
            if (((string)parameter).Equals("PageDescription"))
            {
                return Resources.Converters_Paginator_PageDescription_MultiBinding_CurrentPage_Text + 
                    " " + values[0]?.ToString() + 
                    " " + Resources.Converters_Paginator_PageDescription_MultiBinding_PagesCount_Text + 
                    " " + values[1]?.ToString();
            }

            // Any other parameter gives an empty caption.
            return "";
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            string[] result = new string[targetTypes.Length];

            // Every target gets the same value, cast to string.
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (string)value;
            }
            return result;
        }
    }
}
