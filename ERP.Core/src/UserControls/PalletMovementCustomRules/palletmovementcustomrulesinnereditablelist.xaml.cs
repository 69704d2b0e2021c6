/*
 * Code-behind for the pallet movement custom rules inner list; no data context is set here, so its
 * bindings use the one inherited from the parent element.
 */
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ERP.Core.UserControls.PalletMovementCustomRules
{
    public partial class PalletMovementCustomRulesInnerEditableList : UserControl
    {
        #region Constructors

        public PalletMovementCustomRulesInnerEditableList()
        {
            InitializeComponent();
        }

        #endregion
    }
}
