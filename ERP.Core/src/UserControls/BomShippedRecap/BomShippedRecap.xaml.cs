/*
 * Code-behind that binds the shipped recap view to a view model built from an id and a BOM flag.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Core.ViewModels.BomShippedRecap;

namespace ERP.Core.UserControls.BomShippedRecap
{
    /// <summary>
    /// Interaction logic for BomShippedRecap.xaml
    /// </summary>
    public partial class BomShippedRecap : UserControl
    {
        public BomShippedRecap(int id, bool isBom)
        {
            // Set before InitializeComponent, so bindings resolve when they are created.
            DataContext = new BomShippedRecapViewModel(id, isBom);
            InitializeComponent();
        }
    }
}
