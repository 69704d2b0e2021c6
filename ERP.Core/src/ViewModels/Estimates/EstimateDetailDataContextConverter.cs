/*
 * Multi-binding converter that takes a structure tree node and a wrapped estimate result, and
 * yields the estimate's detail rows whose structure item has the same Sequence as the node's
 * structure item. It returns null unless both inputs have the expected types.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using ERP.Domain.Estimates.Classes;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimateDetailDataContextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var node = values[0] as EstimateStructureItemNode;
            var wrapper = values[1] as EstimateResultItemWrapper;

            // Both inputs must be present and of the expected types. If either binding has not
            // resolved yet, the values arrive as other objects, the casts give null, and the
            // method returns null.
            if (node != null && wrapper != null)
            {
                // Filtra gli EstimateDetails in base a Sequence
                var filteredDetails = wrapper.EstimateResultItem.EstimateDetails
                    .Where(x => x.EstimateStructureItem != null &&
                           x.EstimateStructureItem.Sequence == node.EstimateStructureItem.Sequence);

                // The result is a deferred LINQ query that is evaluated each time the binding
                // target enumerates it. Detail rows without a structure item are skipped.
                return filteredDetails; // Restituisce gli EstimateDetails filtrati
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // ConvertBack passes the value through only when it already is an object array;
            // otherwise it returns null.
            return value as object[];
        }
    }
}
