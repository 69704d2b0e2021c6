/*
 * When the user clears the date picker, it refills the picker with today's date, written as
 * two-digit day, month and year with no separators.
 */
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.PalletMovementsUtility
{
    /// <summary>
    /// Interaction logic for PalletMovementUtilityInvoiceDateSelector.xaml
    /// </summary>
    public partial class PalletMovementUtilityInvoiceDateSelector : UserControl
    {
        public PalletMovementUtilityInvoiceDateSelector()
        {
            InitializeComponent();
        }

        private void InvoiceDate_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is cast with as, so the handler must only be attached to a DatePicker. A
            // picker holding only spaces is not equal to string.Empty and is left unchanged.
            if ((sender as DatePicker).Text == string.Empty)
            {
                (sender as DatePicker).Text = DateTime.Today.ToString("ddMMyy");
            }
        }
    }
}
