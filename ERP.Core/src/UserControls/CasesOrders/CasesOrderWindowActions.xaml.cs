using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders
{
    /// <summary>
    /// The cases order window's actions bar; its caller sets the order view model as DataContext.
    /// </summary>
    public partial class CasesOrderWindowActions : UserControl
    {
        public CasesOrderWindowActions()
        {
            InitializeComponent();
        }
    }
}
