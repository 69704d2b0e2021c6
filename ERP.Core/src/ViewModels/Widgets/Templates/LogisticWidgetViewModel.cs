/*
 * Loads shipping totals for a board widget over a recent date window and exposes them as bindable
 * properties. Last7Days builds the window from DateTime.Now. PopulateData queries
 * DbContext.GetSoldByDayLogisticBoard between the earliest and latest of those dates. It then sums
 * the sheet and box areas and volumes and the trip counts, formats the window bounds as text and
 * keeps the per-day rows newest first. Every setter raises NotifyPropertyChanged so bound views
 * refresh.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class LogisticWidgetViewModel : Base.BoardWidgetViewModel
    {
        private decimal _totalBoxesShippedM2;
        private decimal _totalBoxesShippedM3;
        private decimal _totalSheetsShippedM2;
        private decimal _totalSheetsShippedM3;
        private int _totalTrips;
        private string _firstDate;
        private string _lastDate;
        private List<GetSoldByDayLogisticBoardResult> _soldByDayOrders;

        /// <summary>
        /// Dates are built newest first, with today at index 0, and are recomputed from
        /// DateTime.Now on every read, so callers that need the oldest or newest date sort the
        /// array.
        /// </summary>
        public virtual System.DateTime[] Last7Days
        {
            get
            {
                // When CustomizedCode.IsMilalor() is true, the window runs from the first of the
                // current month to today: on the 10th, Range(0, 10) gives ten dates, today back to
                // the 1st.
                if (CustomizedCode.IsMilalor())
                {
                    return Enumerable.Range(0, System.DateTime.Now.Day).Select(i => System.DateTime.Now.Date.AddDays(-i)).ToArray();
                }
                else
                {
                    // Otherwise there are exactly seven dates, today and the six days before it.
                    return Enumerable.Range(0, 7).Select(i => System.DateTime.Now.Date.AddDays(-i)).ToArray();
                }
            }
        }

        public decimal TotalBoxesShippedM2
        {
            get => _totalBoxesShippedM2;
            set
            {
                _totalBoxesShippedM2 = value;
                NotifyPropertyChanged(nameof(TotalBoxesShippedM2));
            }
        }

        public decimal TotalBoxesShippedM3
        {
            get => _totalBoxesShippedM3;
            set
            {
                _totalBoxesShippedM3 = value;
                NotifyPropertyChanged(nameof(TotalBoxesShippedM3));
            }
        }

        public decimal TotalSheetsShippedM2
        {
            get => _totalSheetsShippedM2;
            set
            {
                _totalSheetsShippedM2 = value;
                NotifyPropertyChanged(nameof(TotalSheetsShippedM2));
            }
        }

        public decimal TotalSheetsShippedM3
        {
            get => _totalSheetsShippedM3;
            set
            {
                _totalSheetsShippedM3 = value;
                NotifyPropertyChanged(nameof(TotalSheetsShippedM3));
            }
        }

        public int TotalTrips
        {
            get => _totalTrips;
            set
            {
                _totalTrips = value;
                NotifyPropertyChanged(nameof(TotalTrips));
            }
        }

        public string FirstDate
        {
            get => _firstDate;
            set
            {
                _firstDate = value;
                NotifyPropertyChanged(nameof(FirstDate));
            }
        }

        public string LastDate
        {
            get => _lastDate;
            set
            {
                _lastDate = value;
                NotifyPropertyChanged(nameof(LastDate));
            }
        }

        public List<GetSoldByDayLogisticBoardResult> SoldByDayOrders
        {
            get => _soldByDayOrders;
            set
            {
                _soldByDayOrders = value;
                NotifyPropertyChanged(nameof(SoldByDayOrders));
            }
        }

        public LogisticWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model, null)
        {
        }

        public LogisticWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl) : base(editableListViewModel, model, userControl)
        {
        }

        public override void PopulateData()
        {
            // Sorting ascending makes first the oldest date and last today, and these are the
            // bounds passed to the stored query.
            var first = Last7Days.OrderBy(x => x.Date).First();
            var last = Last7Days.OrderBy(x => x.Date).LastOrDefault();
            var items = DbContext.GetSoldByDayLogisticBoard(first, last);

            // When the query returns null no property changes, so the widget keeps the values from
            // the previous load.
            if (items != null)
            {
                // Totals cover every row returned for the window, and an empty list yields zero
                // for each sum.
                TotalSheetsShippedM2 = items.Sum(x => x.MqSheets);
                TotalSheetsShippedM3 = items.Sum(x => x.M3Sheets);

                TotalBoxesShippedM2 = items.Sum(x => x.MqBoxes);
                TotalBoxesShippedM3 = items.Sum(x => x.M3Boxes);

                TotalTrips = items.Sum(x => x.nTrips);

                // The displayed bounds use a two-digit day, a two-digit month and a four-digit
                // year, separated by slashes.
                FirstDate = Last7Days.OrderBy(x => x.Date).First().ToString("dd/MM/yyyy");
                LastDate = Last7Days.OrderBy(x => x.Date).Last().ToString("dd/MM/yyyy");


                // Rows are listed newest first, the reverse of the order used to compute the
                // bounds.
                SoldByDayOrders = items.OrderByDescending(x => x.Date).ToList();
            }
        }
    }
}
