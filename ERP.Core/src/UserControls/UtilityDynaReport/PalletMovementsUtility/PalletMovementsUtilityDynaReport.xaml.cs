/*
 * Sets a new PalletMovementsUtilityDynaReportViewModel as DataContext before InitializeComponent,
 * and refills a cleared invoice date picker with today's date as ddMMyy.
 */
using ERP.Core.ViewModels.UtilityDynaReport.PalletMovements;

using System;
using System.Windows;
using System.Windows.Controls;


namespace ERP.Core.UserControls.UtilityDynaReport.PalletMovementsUtility
{
    /// <summary>
    /// Interaction logic for PalletMovementsUtilityReport.xaml
    /// </summary>
    public partial class PalletMovementsUtilityReport : UserControl, DynaUserControl
    {
        public PalletMovementsUtilityReport()
        {
            DataContext = new PalletMovementsUtilityDynaReportViewModel();
            InitializeComponent();
        }

        private void InvoiceDate_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only an exactly empty text triggers the refill, and the cast with as requires the
            // sender to be a DatePicker.
            if ((sender as DatePicker).Text == string.Empty)
            {
                (sender as DatePicker).Text = DateTime.Today.ToString("ddMMyy");
            }
        }
    }
}
