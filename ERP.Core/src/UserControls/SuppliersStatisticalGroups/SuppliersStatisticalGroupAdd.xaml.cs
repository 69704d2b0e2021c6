/*
 * Code-behind for a control that adds a suppliers statistical group: the second constructor gives
 * the group list view model and the new model to an add view model, set as data context before the
 * XAML loads.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.SuppliersStatisticalGroups
{
    public partial class SuppliersStatisticalGroupAdd : DynaUserControl
    {
        #region Constructors

        public SuppliersStatisticalGroupAdd()
        {
            InitializeComponent();
        }

        public SuppliersStatisticalGroupAdd(
            SuppliersStatisticalGroupsEditableListViewModel editableListViewModel,
            SuppliersStatisticalGroupModel model)
        {
            DataContext = new SuppliersStatisticalGroupAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
