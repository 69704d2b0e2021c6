/*
 * Filter panel for the pallet movements report. It is bound to a new
 * PalletMovementsUtilityDynaReportViewModel and has one handler that refills an emptied date
 * picker.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PalletMovements;
using System;
using System.Windows;
using System.Windows.Controls;
using static ERP.Core.UserControls.Styles.Components.BaseSearchList;

namespace ERP.Core.UserControls.PalletMovementsReports.Filters
{
    public partial class PalletMovementsReportFilter : UserControl, DynaUserControl
    {
        public PalletMovementsReportFilter()
        {
            this.DataContext = new ERP.Core.ViewModels.UtilityDynaReport.PalletMovements.PalletMovementsUtilityDynaReportViewModel();
            InitializeComponent();
        }

        private void InvoiceDate_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Cleared text is replaced with today's date as ddMMyy, two digits each for day, month
            // and year. Writing Text raises TextChanged again, but the new text is not empty, so
            // the handler stops there.
            if((sender as DatePicker).Text == string.Empty)
                (sender as DatePicker).Text=DateTime.Today.ToString("ddMMyy");
        }
    }
}
