/*
 * Loads a WPF user control's layout from its XAML. The code-behind sets no data context,
 * implements no extra interface and handles no events.
 */
using System.Windows;
using System.Windows.Controls;


namespace ERP.Core.UserControls.DynaReports.PaperRollDowngrade
{
    /// <summary>
    /// Interaction logic for PaperRollDowngradeSelectableActions.xaml
    /// </summary>
    public partial class PaperRollDowngradetSelectableActions : UserControl
    {
        public PaperRollDowngradetSelectableActions()
        {
            InitializeComponent();
        }
    }
}
