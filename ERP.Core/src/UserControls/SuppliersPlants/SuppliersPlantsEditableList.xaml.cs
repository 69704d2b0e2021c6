/*
 * Editable list of supplier plants with no view model of its own. It inherits its data context and
 * stops one combo box from opening its drop-down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

// ReSharper disable once CheckNamespace

namespace ERP.Core.UserControls.SuppliersPlants
{
    /// <summary>
    /// Interaction logic for SuppliersPlantsEditableList.xaml
    /// </summary>
    public partial class SuppliersPlantsEditableList : DynaUserControl
    {
        #region Constructors

        public SuppliersPlantsEditableList()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Closes the drop-down as soon as it opens, so the combo box shows its value but offers no
        /// choices. The sender is expected to be a ComboBox.
        /// </summary>
        private void CitiesCombo_DropDownOpened(object sender, System.EventArgs e)
        {
            var combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }

        #endregion Events
    }
}
