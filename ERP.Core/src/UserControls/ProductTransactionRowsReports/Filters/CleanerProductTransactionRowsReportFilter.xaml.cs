/*
 * Code-behind for a WPF filter control that gives each instance its own new
 * CleanerProductTransactionRowsReportViewModel as data context, then loads its XAML layout.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters;

/// <summary>
/// CleanerProductTransactionRowsReportFilter.xaml etkileşim mantığı
/// </summary>
public partial class CleanerProductTransactionRowsReportFilter : UserControl, DynaUserControl
{
    #region Initialize

    public CleanerProductTransactionRowsReportFilter()
    {
        // Set before InitializeComponent so the XAML bindings resolve against this view model as
        // the elements are created.
        DataContext = new CleanerProductTransactionRowsReportViewModel();
        InitializeComponent();
    }

    #endregion
}
