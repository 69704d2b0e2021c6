/*
 * User control whose constructor with arguments wraps them in a SalesOrdersColumnWidgetViewModel
 * and sets it as the DataContext ahead of InitializeComponent.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates;
using ERP.Database;
using LiveCharts;

namespace ERP.Core.UserControls.Widgets.Templates
{
    /// <summary>
    ///     Logica di interazione per SalesOrdersColumnWidget.xaml
    /// </summary>
    public partial class SalesOrdersColumnWidget : DynaUserControl
    {
        #region Constructors

        public SalesOrdersColumnWidget()
        {
            InitializeComponent();
        }

        public SalesOrdersColumnWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            // The order matters: the bindings built by InitializeComponent then see this view
            // model from their first evaluation.
            DataContext = new SalesOrdersColumnWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion


    }
}
