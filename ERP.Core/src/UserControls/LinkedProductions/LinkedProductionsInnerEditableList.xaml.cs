/*
 * Code-behind for an editable list control that only loads its XAML markup and sets no data
 * context of its own, so its bindings use whatever data context it inherits.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.LinkedProductions
{
    /// <summary>
    /// Interaction logic for LinkedProductionsInnerEditableList.xaml
    /// </summary>
    public partial class LinkedProductionsInnerEditableList : UserControl
    {
        #region Constructors

        public LinkedProductionsInnerEditableList()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
