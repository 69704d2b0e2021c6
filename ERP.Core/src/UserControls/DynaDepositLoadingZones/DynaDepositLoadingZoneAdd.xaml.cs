/*
 * Code-behind for a WPF control that adds a loading zone; its only job is to attach a view model
 * built from the owning inner list and the model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaDepositLoadingZones;
using ERP.Database;

namespace ERP.Core.UserControls.DynaDepositLoadingZones
{
    /// <summary>
    /// Logica di interazione per DynaDepositLoadingZoneAdd.xaml
    /// </summary>
    public partial class DynaDepositLoadingZoneAdd : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Leaves DataContext unset, so the control takes whatever the host supplies.
        /// </summary>
        public DynaDepositLoadingZoneAdd()
        {
            InitializeComponent();
        }

        public DynaDepositLoadingZoneAdd(BaseInnerEditableListViewModel<DepositLoadingZoneModel, DepositLoadingZone> innerEditableList,
            DepositLoadingZoneModel model)
        {
            // Set before InitializeComponent, so bindings created while the XAML loads already
            // resolve against this view model.
            this.DataContext = new DynaDepositLoadingZoneAddViewModel(innerEditableList, model);
            InitializeComponent();
        }
        #endregion
    }
}
