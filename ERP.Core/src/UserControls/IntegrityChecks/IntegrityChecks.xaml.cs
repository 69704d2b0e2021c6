/*
 * Hosts the integrity checks screen, binding it to a new utility view model before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.IntegrityChecks
{
    /// <summary>
    /// Logica di interazione per IntegrityChecks.xaml
    /// </summary>
    public partial class IntegrityChecks : UserControl, DynaUserControl
    {
        public IntegrityChecks()
        {
            // Set first, so bindings created while the XAML loads resolve against it.
            DataContext = new IntegrityChecksUtilityViewModel();
            InitializeComponent();
        }
    }
}
