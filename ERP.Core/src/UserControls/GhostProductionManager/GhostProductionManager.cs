/*
 * Creates a fresh GhostProductionManagerViewModel for each instance and makes it the data context
 * before InitializeComponent loads the XAML, so bindings resolve against it.
 */
using ERP.Core.ViewModels.GhostProductionManager;
using System.Windows.Controls;

namespace ERP.Core.UserControls.GhostProductionManager
{
    /// <summary>
    /// Logica di interazione per GhostProductionManager.xaml
    /// </summary>
    public partial class GhostProductionManager : UserControl
    {
        public GhostProductionManager()
        {
            DataContext = new GhostProductionManagerViewModel();
            InitializeComponent();
        }
    }
}
