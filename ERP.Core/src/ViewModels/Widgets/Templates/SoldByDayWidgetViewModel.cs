using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    /// <summary>
    /// What was sold and shipped on each of the last seven days, sheets and boxes apart.
    /// </summary>
    public class SoldByDayWidgetViewModel : BoardWidgetViewModel
    {
        private List<SoldByDayWidgetOrderTypes> _soldByDay;

        /// <summary>
        /// Index 0 is today.
        /// </summary>
        public virtual DateTime[] Last7Days => Enumerable.Range(0, 7).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();

        /// <summary>
        /// One entry a day, newest first; a day without sales or shipments shows zeros.
        /// </summary>
        public List<SoldByDayWidgetOrderTypes> SoldByDay
        {
            get => _soldByDay;
            set
            {
                _soldByDay = value;
                NotifyPropertyChanged(nameof(SoldByDay));
            }
        }

        public SoldByDayWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model, null)
        {
        }

        public SoldByDayWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl) : base(editableListViewModel, model, userControl)
        {
        }

        public override void PopulateData()
        {
            var days = Last7Days;
            var items = DbContext.GetSoldByDayBoard(days.Min(), days.Max());
            SoldByDay = ToDays(days, items);
        }

        /// <summary>
        /// The stored procedure's rows summed into the given days, newest first; rows of other days
        /// are left out.
        /// </summary>
        public static List<SoldByDayWidgetOrderTypes> ToDays(IEnumerable<DateTime> days, IEnumerable<GetSoldByDayBoardResult> items)
        {
            var byDay = days.Select(x => x.Date).Distinct().ToDictionary(x => x, x => new SoldByDayWidgetOrderTypes(x));

            foreach (var item in items ?? Enumerable.Empty<GetSoldByDayBoardResult>())
            {
                if (!byDay.TryGetValue(item.DocumentDate.Date, out var day))
                    continue;

                day.Boxes.SalesM2 += item.M2BoxSales;
                day.Boxes.SalesValue += item.ValueBoxSales;
                day.Boxes.ShippedM2 += item.M2BoxOutbound;
                day.Boxes.ShippedValue += item.ValueBoxOutbound;
                day.Sheets.SalesM2 += item.M2SheetSales;
                day.Sheets.SalesValue += item.ValueSheetSales;
                day.Sheets.ShippedM2 += item.M2SheetOutbound;
                day.Sheets.ShippedValue += item.ValueSheetOutbound;
            }

            return byDay.Values.OrderByDescending(x => x.Date).ToList();
        }
    }
}
