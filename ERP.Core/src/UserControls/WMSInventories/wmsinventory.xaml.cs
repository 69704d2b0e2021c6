/*
 * Shows the reads of one inventory in a grid. The constructor binds a WMSInventoryViewModel for
 * the given id. Three filter handlers sort read items into groups by Status: codes 1 to 11 each
 * fall into exactly one group, and any other code is rejected by all three. The cell-edit handler
 * passes edited values back to the view model.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace ERP.Core.UserControls.WMSInventories
{
    public partial class WMSInventory : UserControl
    {
        public WMSInventory(int inventoryId)
        {
            // The view model is set before InitializeComponent so elements built from the XAML
            // inherit it as their DataContext.
            DataContext = new ViewModels.WMSInventories.WMSInventoryViewModel(inventoryId);

            InitializeComponent();
        }

        private void ParsedOkFilter(object sender, FilterEventArgs e)
        {
            // Each item is treated as an InventoryReadItem and accepted only if its Status is
            // listed; for example, 11 passes here but 5 does not.
            List<int> ParsedOkStatuses = new List<int> { 1, 2, 3, 4, 11 };
            var item = e.Item as InventoryReadItem;

            if (ParsedOkStatuses.Contains(item.Status))
            {
                e.Accepted = true;
                return;
            }
            e.Accepted = false;
        }

        private void ParsedFailedFilter(object sender, FilterEventArgs e)
        {
            List<int> ParsedFailedStatuses = new List<int> { 6, 7, 9, 8, 10 };
            var item = e.Item as InventoryReadItem;

            if (ParsedFailedStatuses.Contains(item.Status))
            {
                e.Accepted = true;
                return;
            }
            e.Accepted = false;
        }

        private void ParsedUnloadedFilter(object sender, FilterEventArgs e)
        {
            List<int> ParsedFailedStatuses = new List<int> { 5};
            var item = e.Item as InventoryReadItem;

            if (ParsedFailedStatuses.Contains(item.Status))
            {
                e.Accepted = true;
                return;
            }
            e.Accepted = false;
        }

        /// <summary>
        /// Edits in the Quantity template column go to UpdateQuantity as raw text, and edits in any
        /// other column are checked as an SSCC.
        /// </summary>
        private void ReadsDynaGrid_CellEditEnding(object sender, System.Windows.Controls.DataGridCellEditEndingEventArgs e)
        {
            if (e.Column is Styles.Components.Grids.DynaGridTemplateColumn && (e.Column as Styles.Components.Grids.DynaGridTemplateColumn).Name == "Quantity")
            {
                var parentElement = (e.EditingElement as ContentPresenter);
                // A template column's editor is a ContentPresenter, so the TextBox named Quantity
                // is found inside its content template.
                var qtyElement = parentElement.ContentTemplate.FindName("Quantity", parentElement);

                var qty = (qtyElement as TextBox).Text;

                (DataContext as ViewModels.WMSInventories.WMSInventoryViewModel).UpdateQuantity(e.Row.DataContext as InventoryReadItem, qty);
            }
            else
            {
                // The callback lets the view model reset the editor's text to the row's stored
                // Sscc.
                var sscc = (e.EditingElement as TextBox).Text;

                (DataContext as ViewModels.WMSInventories.WMSInventoryViewModel).CheckForExistentSscc(e.Row.DataContext as InventoryReadItem, sscc, () => {
                    (e.EditingElement as TextBox).Text = (e.Row.DataContext as InventoryReadItem).Sscc;
                });
            }
        }
    }
}
