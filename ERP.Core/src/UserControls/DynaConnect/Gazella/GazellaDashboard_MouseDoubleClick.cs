/*
 * Code-behind for the Gazella dashboard control. It creates its own view model and assigns it
 * before the markup is loaded.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.DynaConnect.Gazella;

namespace ERP.Core.UserControls.DynaConnect.Gazella
{
    /// <summary>
    /// Interaction logic for GazellaDashboard.xaml
    /// </summary>
    public partial class GazellaDashboard : UserControl
    {
        public GazellaDashboard()
        {
            // Assigning the context first means the bindings find their source as soon as
            // InitializeComponent creates them.
            DataContext = new GazellaDashboardViewModel();

            InitializeComponent();
        }
    }
}
