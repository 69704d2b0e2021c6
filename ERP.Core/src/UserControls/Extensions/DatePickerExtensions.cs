/*
 * Attached property that replaces a DatePicker's blackout dates with one single-day range for each
 * DateTime in a list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Extensions
{
    public static class DatePickerExtensions
    {
        public static readonly DependencyProperty ExtraBlackoutDatesProperty = DependencyProperty.RegisterAttached(
            "ExtraBlackoutDates",
            typeof(IList<DateTime>),
            typeof(DatePickerExtensions),
            new PropertyMetadata(null, OnExtraBlackoutDatesChanged));

        public static void SetExtraBlackoutDates(DependencyObject element, IList<DateTime> value)
        {
            element.SetValue(ExtraBlackoutDatesProperty, value);
        }

        public static IList<DateTime> GetExtraBlackoutDates(DependencyObject element)
        {
            return (IList<DateTime>)element.GetValue(ExtraBlackoutDatesProperty);
        }

        private static void OnExtraBlackoutDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DatePicker datePicker)
            {
                // Cleared first so the new list replaces the old blackout dates instead of adding
                // to them; a null value leaves none.
                datePicker.BlackoutDates.Clear();

                if (e.NewValue is IList<DateTime> dates)
                {
                    // Each date becomes its own one-day range, so two dates two days apart block
                    // those two days but not the day between. Editing the same list in place does
                    // not rerun this callback.
                    foreach (var date in dates)
                    {
                        datePicker.BlackoutDates.Add(new CalendarDateRange(date));
                    }
                }
            }
        }
    }
}
