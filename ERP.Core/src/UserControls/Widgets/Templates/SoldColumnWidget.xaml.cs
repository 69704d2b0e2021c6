/*
 * Creates a SoldColumnWidgetViewModel from the two constructor arguments and makes it the data
 * context; the control has no other logic.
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
    ///     Logica di interazione per SoldColumnWidget.xaml
    /// </summary>
    public partial class SoldColumnWidget : DynaUserControl
    {
        #region Constructors

        public SoldColumnWidget()
        {
            // The parameterless path keeps the inherited data context.
            InitializeComponent();
        }

        public SoldColumnWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            // Set before InitializeComponent so that bindings see it when they are first
            // evaluated.
            DataContext = new SoldColumnWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion
    }
}
