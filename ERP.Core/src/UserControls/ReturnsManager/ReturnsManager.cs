/*
 * Creates a ReturnsManagerViewModel with no arguments and sets it as the data context before
 * InitializeComponent, so each instance has its own view model.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.ReturnsManager;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ReturnsManager
{
    /// <summary>
    /// Logica di interazione per ReturnsManager.xaml
    /// </summary>
    public partial class ReturnsManager : UserControl
    {
        public ReturnsManager()
        {
            DataContext = new ReturnsManagerViewModel();
            InitializeComponent();
        }
    }
}
