/*
 * Code-behind for a control that edits a suppliers statistical group by id: the edit view model
 * built from the list view model and that id becomes the data context before the XAML loads.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.SuppliersStatisticalGroups
{
    public partial class SuppliersStatisticalGroupEdit : DynaUserControl
    {
        #region Constructors

        public SuppliersStatisticalGroupEdit()
        {
            InitializeComponent();
        }

        public SuppliersStatisticalGroupEdit(
            SuppliersStatisticalGroupsEditableListViewModel editableListViewModel,
            int suppliersStatisticalGroupId)
        {
            DataContext = new SuppliersStatisticalGroupEditViewModel(editableListViewModel,
                suppliersStatisticalGroupId);
            InitializeComponent();
        }

        #endregion
    }
}
