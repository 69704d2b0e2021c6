/*
 * Code-behind for a WPF control that edits a loading zone; its only job is to attach a view model
 * built from the owning list and the model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaDepositLoadingZones;
using ERP.Database;

namespace ERP.Core.UserControls.DynaDepositLoadingZones
{
    /// <summary>
    /// Logica di interazione per DynaDepositLoadingZoneEdit.xaml
    /// </summary>
    public partial class DynaDepositLoadingZoneEdit : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Leaves DataContext unset, so the control takes whatever the host supplies.
        /// </summary>
        public DynaDepositLoadingZoneEdit()
        {
            InitializeComponent();
        }

        public DynaDepositLoadingZoneEdit(BaseInnerEditableListViewModel<DepositLoadingZoneModel, DepositLoadingZone> editableList,
            DepositLoadingZoneModel model)
        {
            // Set before InitializeComponent, so bindings created while the XAML loads already
            // resolve against this view model.
            this.DataContext = new DynaDepositLoadingZoneEditViewModel(editableList, model);
            InitializeComponent();
        }
        #endregion
    }
}
