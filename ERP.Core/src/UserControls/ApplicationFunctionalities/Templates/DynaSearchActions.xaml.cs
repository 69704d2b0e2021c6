/*
 * Code-behind of a plain UserControl rather than a frame; its constructor only loads the XAML
 * layout.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    /// <summary>
    /// Interaction logic for DynaSearchActions.xaml
    /// </summary>
    public partial class DynaSearchActions : UserControl
    {
        public DynaSearchActions()
        {
            InitializeComponent();
        }
    }
}
