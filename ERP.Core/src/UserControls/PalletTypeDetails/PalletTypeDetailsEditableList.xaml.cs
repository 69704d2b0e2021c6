/*
 * Code-behind for a WPF control that loads its XAML and closes any combo box drop-down as soon as
 * it opens. It does this through Combo_DropDownOpened.
 */
using System.Windows;
using System.Windows.Controls;

using BaseModel = ERP.Core.Models.PalletTypeDetailModel;

namespace ERP.Core.UserControls.PalletTypeDetails
{
    public partial class PalletTypeDetailsEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        public PalletTypeDetailsEditableList()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Events

        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            var dropDown = sender as ComboBox;
            // Closing the list the moment it opens keeps the shown value visible but stops the
            // user from picking another, so the combo acts as read-only.
            dropDown.IsDropDownOpen = false;
        }
        #endregion
    }
}
