/*
 * Code-behind for the inner deposit location list. Its two handlers have the FilterEventArgs
 * signature used by CollectionViewSource.Filter. Together they split the items into locations
 * without a machine and locations with one, so every item passes exactly one of them.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Core.UserControls.DynaDepositLocations
{
    /// <summary>
    /// Logica di interazione per DynaDepositLocationsInnerEditableList.xaml
    /// </summary>
    public partial class DynaDepositLocationsInnerEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        public DynaDepositLocationsInnerEditableList()
        {
            InitializeComponent();
        }

        #endregion

        #region Filters

        /// <summary>
        /// An item is accepted exactly when MachineId.IsNullOrZero() is true. For example,
        /// MachineId 0 is accepted here and rejected by DepositLocationWithMachines.
        /// </summary>
        private void DepositLocationWithNoMachines(object sender, FilterEventArgs e)
        {
            DepositLocationModel model = e.Item as DepositLocationModel;

            if (model.Entity.MachineId.IsNullOrZero())
                e.Accepted = true;

            else
                e.Accepted = false;
        }

        /// <summary>
        /// This is the negation of the test in DepositLocationWithNoMachines. Keep the two
        /// conditions complementary when changing either one, or items will appear in both views or
        /// in neither.
        /// </summary>
        private void DepositLocationWithMachines(object sender, FilterEventArgs e)
        {
            DepositLocationModel model = e.Item as DepositLocationModel;

            if (!model.Entity.MachineId.IsNullOrZero())
                e.Accepted = true;

            else
                e.Accepted = false;
        }

        #endregion
    }
}
