/*
 * Code-behind for a WPF list control that loads its XAML and closes any combo box drop-down as
 * soon as it opens, using Combo_DropDownOpened.
 */
using System.Windows;
using System.Windows.Controls;

using BaseModel = ERP.Core.Models.PaperTypeProductRangeModel;

namespace ERP.Core.UserControls.PaperTypeProductRanges
{
    public partial class PaperTypeProductRangesEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        public PaperTypeProductRangesEditableList()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Events

        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            var dropDown = sender as ComboBox;
            // Setting IsDropDownOpen to false right after the drop-down opens keeps the current
            // value but blocks a new choice.
            dropDown.IsDropDownOpen = false;
        }
        #endregion
    }
}
