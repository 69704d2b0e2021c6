/*
 * Requirements list for the Purchase list type. It passes null instead of a grouping callback and
 * creates its view model before loading the layout, so the bindings see it immediately.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Core.Windows;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RequirementsView
{
    /// <summary>
    /// Interaction logic for RequirementsViewList.xaml
    /// </summary>
    public partial class RequirementsViewList
    {
        public RequirementsViewList()
        {
            DataContext = new RequirementsViewListViewModel(RequirementListTypeEnum.Purchase, null);

            InitializeComponent();
        }
    }
}
