/*
 * Code-behind for a WPF list control that creates its own list view model, passing true, and then
 * loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

using BaseViewModel = ERP.Core.ViewModels.PaperTypesEditableListViewModel;
using BaseModel = ERP.Core.Models.PaperTypeModel;

namespace ERP.Core.UserControls.PaperTypes
{
    public partial class PaperTypesEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        public PaperTypesEditableList()
        {
            // Each instance builds its own view model, so lists shown at the same time share no
            // state through it.
            DataContext = new BaseViewModel(true);
            InitializeComponent();
        }

        #endregion
    }
}
