/*
 * Holds one day's figures, split into sheets and boxes, each with sold and shipped area and value;
 * the constructor creates both parts, so every figure starts at zero and neither part is null.
 */
using System;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class SoldByDayWidgetOrderTypes
    {
        public SoldByDayWidgetOrderTypesData Sheets { get; set; }
        public SoldByDayWidgetOrderTypesData Boxes { get; set; }
        public DateTime Date { get; set; }

        public SoldByDayWidgetOrderTypes(DateTime date)
        {
            Date = date;
            Sheets = new SoldByDayWidgetOrderTypesData();
            Boxes = new SoldByDayWidgetOrderTypesData();
        }
    }

    public class SoldByDayWidgetOrderTypesData
    {
        public decimal SalesM2 { get; set; }
        public decimal SalesValue { get; set; }
        public decimal ShippedM2 { get; set; }
        public decimal ShippedValue { get; set; }
    }
}
