/*
 * Routing status list that hands its view model a search callback, so the view model can select
 * and reveal a grid row matching a condition. The callback filters the grid's current items,
 * selects the first match and scrolls to it; with no match, the selection stays unchanged.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.PlannedProductionOrderRowRoutingStatus;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.UserControls.PlannedProductionOrderRowRoutingStatus
{
    /// <summary>
    /// Interaction logic for PlannedProductionOrderRowRoutingStatusViewList.xaml
    /// </summary>
    public partial class PlannedProductionOrderRowRoutingStatusViewList
    {
        public PlannedProductionOrderRowRoutingStatusViewList()
        {
            DataContext = new PlannedProductionOrderRowRoutingStatusViewListViewModel(_lookFor);
            InitializeComponent();
        }

        /// <summary>
        /// Method looking insede to return and show specidic register.
        /// </summary>
        /// <param name="expression"> Functional code to search.</param>
        /// <returns> Wait for the process to finish.</returns>
        private async Task _lookFor(Func<PlannedProductionOrderRowRoutingStatusItem, bool> expression)
        {
            // Searches the items the grid currently holds, in their order; an item of another type
            // makes Cast throw.
            List<PlannedProductionOrderRowRoutingStatusItem> anonymousList = PlannedProductionOrderRowRoutingStatusDynaGrid.ItemsSource.Cast<PlannedProductionOrderRowRoutingStatusItem>().Where(expression).ToList();
            // Only the first match is used, even when several items satisfy the expression.
            PlannedProductionOrderRowRoutingStatusItem anonymousObject = anonymousList.FirstOrDefault();
            if (anonymousObject != null)
            {
                PlannedProductionOrderRowRoutingStatusDynaGrid.SelectedItem = anonymousObject;
                // Layout is forced before each scroll so rows are measured first; the second
                // layout-and-scroll pass works from the positions the first scroll produced.
                PlannedProductionOrderRowRoutingStatusDynaGrid.UpdateLayout();
                PlannedProductionOrderRowRoutingStatusDynaGrid.ScrollIntoView(anonymousObject);
                PlannedProductionOrderRowRoutingStatusDynaGrid.UpdateLayout();
                PlannedProductionOrderRowRoutingStatusDynaGrid.ScrollIntoView(anonymousObject);
            }
        }
    }
}
