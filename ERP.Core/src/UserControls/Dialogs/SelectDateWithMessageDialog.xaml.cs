/*
 * A plain UserControl, not a MahApps dialog, that shows a caller-supplied message above a calendar
 * that cannot go back before today.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectDateWithMessageDialog.xaml
    /// </summary>
    public partial class SelectDateWithMessageDialog : UserControl
    {
        public SelectDateWithMessageDialog(string dialogMessage)
        {
            InitializeComponent();
            MessageTitle.Text = dialogMessage;
            Calendar.DisplayDateStart = DateTime.Today;
        }

        private void ReleaseMouse(object sender, MouseButtonEventArgs e)
        {
            // Releases mouse capture only when a CalendarItem holds it and leaves other captures
            // alone; otherwise the calendar keeps capture after a pick and the next click
            // elsewhere goes to it.
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
            }
        }
    }
}
