/*
 * Shows bag BOM details; its only logic picks a default row in a list view whenever that list
 * becomes visible with no selection.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.BagBoms
{
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Core.UserControls.Styles.Components;

    /// <summary>
    /// Interaction logic for BagBomDetails.xaml
    /// </summary>
    public partial class BagBomDetails : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BagBomDetails"/> class.
        /// </summary>
        public BagBomDetails()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Runs when the list is shown and when it is hidden; a hidden, empty or already-selected
        /// list is left unchanged.
        /// </summary>
        private void ListView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // With three items and none selected, the item at index 2, the last one, becomes
            // selected.
            if ((sender as ListView).IsVisible && (sender as ListView).Items.Count > 0 && (sender as ListView).SelectedItem == null)
            {
                (sender as ListView).SelectedItem = (sender as ListView).Items.GetItemAt((sender as ListView).Items.Count - 1);
            }
        }
    }
}
