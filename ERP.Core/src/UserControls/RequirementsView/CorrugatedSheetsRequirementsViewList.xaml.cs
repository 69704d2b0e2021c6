/*
 * Shows requirements of the Carton list type and lets the view model switch grouping on or off.
 * The constructor hands UpdateGrouping to the view model as a callback. The callback resets the
 * GroupedRequirements view source and, when asked, groups by CartonGroupingString ignoring case.
 * It then rebuilds the list if it held any items.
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
    /// Interaction logic for CorrugatedSheetsRequirementsViewList.xaml
    /// </summary>
    public partial class CorrugatedSheetsRequirementsViewList
    {
        public CorrugatedSheetsRequirementsViewList()
        {
            // UpdateGrouping reads DataContext later, so it relies on this view model still being
            // the data context when the callback fires.
            DataContext = new RequirementsViewListViewModel(RequirementListTypeEnum.Carton, UpdateGrouping);

            InitializeComponent();
        }

        private void UpdateGrouping(bool value)
        {
            var dataContext = DataContext as RequirementsViewListViewModel;
            var groupedEndCursor = (CollectionViewSource)Resources["GroupedRequirements"];
            groupedEndCursor.GroupDescriptions.Clear();

            // The items are copied before clearing so the code can still tell whether the list was
            // empty. An empty list stays empty and is not rebuilt.
            var itemsCollection = dataContext.ItemsCollection.ToList();
            dataContext.ItemsCollection.Clear();

            if (value)
            {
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
