/*
 * Loads the XAML for this control and sets no DataContext, so WPF inheritance from the parent
 * supplies one.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionInks
{
    /// <summary>
    /// Interaction logic for StereoDefinitionOffsetInksPaints.xaml
    /// </summary>
    public partial class StereoDefinitionOffsetInksPaints : UserControl
    {
        public StereoDefinitionOffsetInksPaints()
        {
            InitializeComponent();
        }
    }
}
