/*
 * Shows a board whose content comes from a ProductTransactionsBoardWidgetViewModel. The second
 * constructor builds that view model from the given list view model and grid model and sets it as
 * the data context.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates;
using ERP.Database;

namespace ERP.Core.UserControls.Widgets.Templates
{
    /// <summary>
    ///     Logica di interazione per ProductTransactionsBoardWidget.xaml
    /// </summary>
    public partial class ProductTransactionsBoardWidget : DynaUserControl
    {
        #region Constructors

        public ProductTransactionsBoardWidget()
        {
            InitializeComponent();
        }

        public ProductTransactionsBoardWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            // Done before InitializeComponent so that the bindings made during it find this view
            // model immediately.
            DataContext = new ProductTransactionsBoardWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion
    }
}
