/*
 * Binds a PalletsBoardWidgetViewModel, created from the two constructor arguments, as the
 * control's data context before InitializeComponent builds the tree.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates;
using ERP.Database;

namespace ERP.Core.UserControls.Widgets.Templates
{
    public partial class PalletsBoardWidget : DynaUserControl
    {
        #region Constructors

        public PalletsBoardWidget()
        {
            InitializeComponent();
        }

        public PalletsBoardWidget(
            IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel,
            UserWidgetWidgetGridModel model)
        {
            // Assigned first so that bindings resolve against this view model from the start.
            DataContext = new PalletsBoardWidgetViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        #endregion
    }
}
