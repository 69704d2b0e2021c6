/*
 * Hosts the production manager screen, binding it to a new view model before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.ProductionManager;

namespace ERP.Core.UserControls.ProductionManager
{
    /// <summary>
    /// Logica di interazione per ProductionManager.xaml
    /// </summary>
    public partial class ProductionManager : UserControl
    {
        public ProductionManager()
        {
            DataContext = new ProductionManagerViewModel();           
            InitializeComponent();            
        }
    }
}
