/*
 * WPF control whose code-behind only loads its XAML markup and leaves DataContext unset in code.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.BulkBomConaiWeightUpdate
{
    public partial class BulkBomConaiWeightUpdateSelectableActions : UserControl
    {
        public BulkBomConaiWeightUpdateSelectableActions()
        {
            InitializeComponent();
        }
    }
}
