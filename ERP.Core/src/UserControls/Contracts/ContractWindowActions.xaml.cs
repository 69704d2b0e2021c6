/*
 * Code-behind for a user control with no logic of its own; the constructor only loads the
 * XAML-defined content.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Contracts
{
    /// <summary>
    /// Interaction logic for ContractWindowActions.xaml
    /// </summary>
    public partial class ContractWindowActions : UserControl
    {
        #region Constructor

        public ContractWindowActions()
        {
            InitializeComponent();
        }

        #endregion
    }
}
