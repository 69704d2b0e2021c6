/*
 * Code-behind for a WPF list control that creates its own list view model, passing true, and then
 * loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

using BaseViewModel = ERP.Core.ViewModels.PaperAdditionalCostsEditableListViewModel;
using BaseModel = ERP.Core.Models.PaperAdditionalCostModel;

namespace ERP.Core.UserControls.PaperAdditionalCosts
{
    public partial class PaperAdditionalCostsEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        public PaperAdditionalCostsEditableList()
        {
            // Because the control builds its own view model here, every instance gets a separate
            // one rather than sharing the parent's.
            DataContext = new BaseViewModel(true);
            InitializeComponent();
        }

        #endregion

    }
}
