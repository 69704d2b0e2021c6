/*
 * Code-behind for the quotes list. It creates its own QuotesViewListViewModel, and its two
 * expander handlers each walk up from the expander to the enclosing DataGrid row and flip that
 * row's details pane.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.ViewModels.QuotesView;

namespace ERP.Core.UserControls.QuotesView;

/// <summary>
///     Interaction logic for QuotesViewList.xaml
/// </summary>
public partial class QuotesViewList
{
    #region Constructors and Destructors

    public QuotesViewList()
    {
        // Assigned before InitializeComponent, so the controls created there inherit this context
        // immediately.
        DataContext = new QuotesViewListViewModel();

        InitializeComponent();
    }

    #endregion

    #region Other Methods

    /// <summary>
    /// Climbs visual parents from the sender until it meets a DataGridRow, then flips that row's
    /// DetailsVisibility. A sender that is not a Visual, or a tree without a row, leaves everything
    /// unchanged.
    /// </summary>
    private void exp_Collapsed(object sender, RoutedEventArgs e)
    {
        for (var parent = sender as Visual; parent is not null; parent = VisualTreeHelper.GetParent(parent) as Visual)
        {
            if (parent is not DataGridRow row)
            {
                continue;
            }
            // Visible turns into Collapsed and every other value turns into Visible; returning
            // right after means only the nearest row is touched.
            row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                ? Visibility.Collapsed
                : Visibility.Visible;
            return;
        }
    }

    /// <summary>
    /// Identical walk and toggle to the collapse handler, so an expand event also just flips the
    /// row's current state.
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

    #endregion
}
