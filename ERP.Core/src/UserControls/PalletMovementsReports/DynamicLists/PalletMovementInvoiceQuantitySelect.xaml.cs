/*
 * Hosts the screen for choosing invoice quantities for pallet movements, together with an optional
 * invoice date. Its view model can be built from movement models that are already loaded or from
 * raw report result rows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.PalletMovements;
using System.Collections.Generic;
using ERP.Database;
using System.Collections.ObjectModel;
using ERP.Core.Models;

namespace ERP.Core.UserControls.PalletMovementsReports.DynamicLists
{
    /// <summary>
    /// Logica di interazione per PalletMovementInvoiceQuantitySelect.xaml
    /// </summary>
    public partial class PalletMovementInvoiceQuantitySelect : UserControl
    {
        public PalletMovementInvoiceQuantitySelect(ObservableCollection<PalletMovementModel> palletMovements, DateTime? invoiceDate)
        {
            // The view model is assigned before InitializeComponent so that bindings created while
            // the XAML loads find it at once. Both constructors keep this order.
            DataContext = new PalletMovementInvoiceQuantitySelectViewModel(palletMovements, invoiceDate);
            InitializeComponent();
        }

        public PalletMovementInvoiceQuantitySelect(List<GetPalletMovementsReportResult> getPalletMovementsReportResults, DateTime? invoiceDate)
        {
            DataContext = new PalletMovementInvoiceQuantitySelectViewModel(getPalletMovementsReportResults, invoiceDate);
            InitializeComponent();
        }
    }
}
