/*
 * Code-behind for a purchase-order list that gives itself its own PurchaseOrdersViewListViewModel,
 * built with true. An expander inside a DataGrid row shows or hides that row's details pane, and
 * both expander handlers do this with the same upward walk and flip.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.ViewModels.PurchaseOrdersView;

namespace ERP.Core.UserControls.PurchaseOrdersView;

/// <summary>
///     Interaction logic for PurchaseOrderSubContractorWorksViewList.xaml
/// </summary>
public partial class PurchaseOrderSubContractorWorksViewList : DynaUserControl
{
    #region Constructors and Destructors

    public PurchaseOrderSubContractorWorksViewList()
    {
        // Set before InitializeComponent so the elements it builds inherit this context from the
        // start.
        DataContext = new PurchaseOrdersViewListViewModel(true);

        InitializeComponent();
    }
    #endregion

    /// <summary>
    /// Walks from the sender up through visual parents to the nearest DataGridRow and flips its
    /// DetailsVisibility. If the sender is not a Visual, or no row is found before the root,
    /// nothing changes.
    /// </summary>
    private void exp_Collapsed(object sender, RoutedEventArgs e)
    {
        for (var parent = sender as Visual; parent is not null; parent = VisualTreeHelper.GetParent(parent) as Visual)
        {
            if (parent is not DataGridRow row)
            {
                continue;
            }
            // Flips rather than sets, so Visible becomes Collapsed and any other value, Hidden
            // included, becomes Visible. The return stops at the nearest row, so an enclosing
            // grid's row is left alone.
            row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                ? Visibility.Collapsed
                : Visibility.Visible;
            return;
        }
    }

    /// <summary>
    /// Same walk and flip as the collapse handler, so expanding also toggles whatever the row
    /// currently shows.
    /// </summary>
    private void exp_Expanded(object sender, RoutedEventArgs e)
    {
        for (var parent = sender as Visual; parent is not null; parent = VisualTreeHelper.GetParent(parent) as Visual)
        {
            if (parent is not DataGridRow row)
            {
                continue;
            }
            row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                ? Visibility.Collapsed
                : Visibility.Visible;
            return;
        }
    }
}
