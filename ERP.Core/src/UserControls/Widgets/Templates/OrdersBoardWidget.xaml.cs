/*
 * Wraps an OrdersBoardWidgetViewModel in a user control. The second constructor builds that view
 * model from its two arguments and makes it the data context before the visual tree loads.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates;
using ERP.Database;

namespace ERP.Core.UserControls.Widgets.Templates
{
    /// <summary>
    ///     Logica di interazione per OrdersBoardWidget.xaml
    /// </summary>
    public partial class OrdersBoardWidget : DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Sets no DataContext, so the control inherits one from its parent.
        /// </summary>
        public OrdersBoardWidget()
        {
            InitializeComponent();
        }

        public OrdersBoardWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            DataContext = new OrdersBoardWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion
    }
}
