using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Asks for a day, and a time when the time picker is shown; its DataContext says whether to
    /// show the time and the first day that can be chosen.
    /// </summary>
    public partial class SelectDateDialog : UserControl
    {
        public SelectDateDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the dialog with the chosen day, at the chosen time when the time picker is shown;
        /// with no day chosen the result is null.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            DateTime? result = Calendar.SelectedDate;
            if (result != null && TimePicker.Visibility == Visibility.Visible && TimePicker.SelectedTime != null)
            {
                result = result.Value.Date + TimePicker.SelectedTime.Value.TimeOfDay;
            }
            DialogHost.CloseDialogCommand.Execute(result, this);
        }

        /// <summary>
        /// After a click on a day the calendar keeps the mouse captured, so the next click in the
        /// dialog would be swallowed; releasing it lets that click through.
        /// </summary>
        private void ReleaseMouse(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
            }
        }
    }
}
