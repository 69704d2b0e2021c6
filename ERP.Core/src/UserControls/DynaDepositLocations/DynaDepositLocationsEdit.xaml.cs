/*
 * Code-behind for a control that edits a deposit location, attaching a view model built from the
 * owning list and the location being edited.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaDepositLocations
{
    /// <summary>
    /// Logica di interazione per DynaDepositLocationsEdit.xaml
    /// </summary>
    public partial class DynaDepositLocationsEdit : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Leaves DataContext unset for the host to supply.
        /// </summary>
        public DynaDepositLocationsEdit()
        {
            InitializeComponent();
        }

        public DynaDepositLocationsEdit(BaseInnerEditableListViewModel<DepositLocationModel,
            ERP.Database.DepositLocation> editableList,
            DepositLocationModel depositLocationModel)
        {
            // Assigned before InitializeComponent, so bindings see this view model as the XAML
            // loads.
            this.DataContext = new DynaDepositLocationsEditViewModel(editableList, depositLocationModel);

            InitializeComponent();
        }
        #endregion
    }
}
