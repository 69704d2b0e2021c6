/*
 * Code-behind for a control that adds a deposit location, attaching a view model built from the
 * owning inner list and the new model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaDepositLocations
{
    /// <summary>
    /// Logica di interazione per DynaDepositLocationsAdd.xaml
    /// </summary>
    public partial class DynaDepositLocationsAdd : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Leaves DataContext unset for the host to supply.
        /// </summary>
        public DynaDepositLocationsAdd()
        {
            InitializeComponent();
        }

        public DynaDepositLocationsAdd(BaseInnerEditableListViewModel<DepositLocationModel, ERP.Database.DepositLocation> innerEditableList, DepositLocationModel model)
        {
            // Assigned before InitializeComponent, so bindings see this view model during load.
            this.DataContext = new DynaDepositLocationsAddViewModel(innerEditableList, model);
            InitializeComponent();
        }
        #endregion
    }
}
