/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout; the
 * class also implements DynaUserControl.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;

/// <summary>
/// CleanerProductTransactionRowsReportDynamicList.xaml etkileşim mantığı
/// </summary>
public partial class CleanerProductTransactionRowsReportDynamicList : UserControl, DynaUserControl
{
    public CleanerProductTransactionRowsReportDynamicList()
    {
        // Builds the element tree declared in the paired XAML file.
        InitializeComponent();
    }
}
