using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Regions
{
    /// <summary>
    /// Lógica de interacción para RegionsSearchList.xaml
    /// </summary>
    public partial class RegionsSearchList : UserControl, DynaUserControl
    {
        public RegionsSearchList()
        {
            // No DataContext is set here, so the bindings use the one inherited from the parent.
            InitializeComponent();
        }
    }
}
