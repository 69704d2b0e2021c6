/*
 * Dashboard widget whose second constructor binds a
 * SalesOrdersColumnPerProductCategoryWidgetViewModel built from the widget list view model and
 * this widget's grid model, set before the XAML loads.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Widgets.Templates
{
    public partial class SalesOrdersColumnPerProductCategoryWidget : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads the XAML only and leaves DataContext to be inherited.
        /// </summary>
        public SalesOrdersColumnPerProductCategoryWidget()
        {
            InitializeComponent();
        }
        public SalesOrdersColumnPerProductCategoryWidget(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
        {
            DataContext = new ViewModels.Widgets.Templates.SalesOrdersColumnPerProductCategoryWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
