/*
 * Code-behind for a pallet-selection control that binds its XAML to a view model built from the
 * pallet list view model and the database context. When the grid of pallet items loads, it walks
 * the visual tree of the first row to find a TextBox. It then focuses that box and selects its
 * text. The static tree search is generic and reusable. It needs the visual tree to exist, so it
 * is only useful once the grid's rows have containers.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Database;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per DynaOutboundProductTransactionRowPalletSelection.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionRowPalletSelection : UserControl, DynaUserControl
    {
        public DynaOutboundProductTransactionRowPalletSelection(DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel collection, ErpDatabaseContainer dbContext)
        {
            this.DataContext = new DynaOutboundProductTransactionRowPalletSelectionViewModel(collection, dbContext);

            this.InitializeComponent();
        }

        /// <summary>
        /// Depth-first search: each child is tested before the search descends into it, so child
        /// 0's whole subtree is searched before child 1. For example, with a Border at index 0
        /// holding a TextBox and a TextBox at index 1, the nested one is returned. A null start
        /// node or no match gives null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    else
                    {
                        T childItem = FindVisualChild<T>(child);
                        if (childItem != null) return childItem;
                    }
                }
            }
            return null;
        }

        private void PalletSelectionItemsDynaGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.PalletSelectionItemsDynaGrid.HasItems)
                return;

            // ContainerFromIndex can return null if the row container is not generated yet.
            // FindVisualChild then returns null, and nothing is focused.
            DependencyObject item = this.PalletSelectionItemsDynaGrid.ItemContainerGenerator.ContainerFromIndex(0);
            System.Windows.Controls.TextBox textBox = FindVisualChild<System.Windows.Controls.TextBox>(item);
            if (textBox != null)
            {
                textBox.Focus();
                // The whole text is selected only when there is something beyond whitespace, so
                // typing replaces the existing value.
                if (!string.IsNullOrWhiteSpace(textBox.Text))
                    textBox.Select(0, textBox.Text.Length);
            }
        }
    }
}
