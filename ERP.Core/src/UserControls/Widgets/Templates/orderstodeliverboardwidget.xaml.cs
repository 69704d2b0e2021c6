/*
 * Dashboard widget whose second constructor binds an OrdersToDeliverBoardWidgetViewModel built
 * from the widget list view model and this widget's grid model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Widgets.Templates
{
    public partial class OrdersToDeliverBoardWidget : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads the XAML only and leaves DataContext to be inherited.
        /// </summary>
        public OrdersToDeliverBoardWidget()
        {
            InitializeComponent();
        }
        public OrdersToDeliverBoardWidget(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
        {
            DataContext = new ViewModels.Widgets.Templates.OrdersToDeliverBoardWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
