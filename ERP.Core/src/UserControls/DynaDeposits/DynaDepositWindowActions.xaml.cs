/*
 * Code-behind with no logic; the constructor only loads the control's XAML layout.
 */
namespace ERP.Core.UserControls.DynaDeposits
{
    using System.Windows.Controls;

    public partial class DynaDepositWindowActions : UserControl
    {
        public DynaDepositWindowActions()
        {
            this.InitializeComponent();
        }
    }
}
