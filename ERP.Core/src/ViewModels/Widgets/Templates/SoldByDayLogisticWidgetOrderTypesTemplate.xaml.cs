/*
 * Holds one day's logistic figures, split into sheets and boxes, each with area, volume and nTrip
 * values; the constructor creates both parts, so neither is null and every figure starts at zero.
 */
using System;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class SoldByDayLogisticWidgetOrderTypes
    {
        public SoldByDayLogisticWidgetOrderTypesData Sheets { get; set; }
        public SoldByDayLogisticWidgetOrderTypesData Boxes { get; set; }
        public DateTime Date { get; set; }

        public SoldByDayLogisticWidgetOrderTypes(DateTime date)
        {
            Date = date;
            Sheets = new SoldByDayLogisticWidgetOrderTypesData();
            Boxes = new SoldByDayLogisticWidgetOrderTypesData();
        }
    }

    public class SoldByDayLogisticWidgetOrderTypesData
    {
        public decimal SalesM2 { get; set; }
        public decimal SalesM3 { get; set; }
        public int nTrip { get; set; }
    }
}
