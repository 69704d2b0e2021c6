/*
 * Dashboard widget whose second constructor binds a PurchaseOrdersBoardWidgetViewModel built from
 * the widget list view model and this widget's grid model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Widgets.Templates
{
    public partial class PurchaseOrdersBoardWidget : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads the XAML only and leaves DataContext to be inherited.
        /// </summary>
        public PurchaseOrdersBoardWidget()
        {
            InitializeComponent();
        }

        public PurchaseOrdersBoardWidget(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
        {
            DataContext = new ViewModels.Widgets.Templates.PurchaseOrdersBoardWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
