/*
 * A user control whose only logic is to create a PurchasedColumnWidgetViewModel from the two
 * constructor arguments and install it as the DataContext.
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
    ///     Logica di interazione per PurchasedColumnWidget.xaml
    /// </summary>
    public partial class PurchasedColumnWidget : DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Without arguments no view model is created, so the data context is inherited or assigned
        /// later.
        /// </summary>
        public PurchasedColumnWidget()
        {
            InitializeComponent();
        }

        public PurchasedColumnWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            DataContext = new PurchasedColumnWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion
    }
}
