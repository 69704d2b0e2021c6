/*
 * Code-behind for the suppliers statistical groups editable list, whose only constructor creates
 * its own list view model, passing true, before loading the XAML.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.SuppliersStatisticalGroups
{
    public partial class SuppliersStatisticalGroupsEditableList : DynaUserControl
    {
        #region Constructors

        public SuppliersStatisticalGroupsEditableList()
        {
            DataContext = new SuppliersStatisticalGroupsEditableListViewModel(true);
            InitializeComponent();
        }

        #endregion
    }
}
