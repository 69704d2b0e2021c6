/*
 * Shows requirements of the Produciton list type, with the same grouping callback as the carton
 * list. UpdateGrouping clears the grouping on GroupedRequirements and adds grouping by
 * CartonGroupingString when value is true. It then calls BuildList only if the list had items.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Core.Windows;
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Core.UserControls.RequirementsView
{
    /// <summary>
    /// Interaction logic for ProductionRequirementsViewList.xaml
    /// </summary>
    public partial class ProductionRequirementsViewList
    {
        public ProductionRequirementsViewList()
        {
            DataContext = new RequirementsViewListViewModel(RequirementListTypeEnum.Produciton, UpdateGrouping);

            InitializeComponent();
        }

        private void UpdateGrouping(bool value)
        {
            var dataContext = DataContext as RequirementsViewListViewModel;
            var groupedEndCursor = (CollectionViewSource)Resources["GroupedRequirements"];
            groupedEndCursor.GroupDescriptions.Clear();

            // The snapshot keeps the old count after ItemsCollection is cleared. For example, zero
            // items means BuildList is skipped.
            var itemsCollection = dataContext.ItemsCollection.ToList();
            dataContext.ItemsCollection.Clear();

            if (value)
            {
                // Grouping compares CartonGroupingString with OrdinalIgnoreCase, so values that
                // differ only in case share one group.
                groupedEndCursor.GroupDescriptions.Add(
                    new PropertyGroupDescription("CartonGroupingString", null, StringComparison.OrdinalIgnoreCase)
                );
            }

            if (itemsCollection.Any())
            {
                dataContext.BuildList();
                itemsCollection.Clear();
            }
        }
    }
}
