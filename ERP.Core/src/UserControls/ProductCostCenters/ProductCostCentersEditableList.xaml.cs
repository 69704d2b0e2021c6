/*
 * Code-behind that builds this editable list's XAML view and wires a combo box handler that keeps
 * drop-downs shut.
 */
#region Usings

using System;
using System.Windows.Controls;

#endregion

namespace ERP.Core.UserControls.ProductCostCenters
{
    public partial class ProductCostCentersEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        public ProductCostCentersEditableList()
        {
            InitializeComponent();
        }

        #endregion

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            // Resetting the flag inside the opened event closes the list at once, so it never
            // stays shown.
            combo.IsDropDownOpen = false;
        }
    }
}
