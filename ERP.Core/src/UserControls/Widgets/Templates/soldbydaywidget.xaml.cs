/*
 * Dashboard widget whose second constructor binds a SoldByDayWidgetViewModel built from the widget
 * list view model and this widget's grid model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Widgets.Templates
{
    public partial class SoldByDayWidget : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads the XAML only, without setting a DataContext.
        /// </summary>
        public SoldByDayWidget()
        {
            InitializeComponent();
        }
        public SoldByDayWidget(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
        {
            DataContext = new ViewModels.Widgets.Templates.SoldByDayWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
