/*
 * Loads the ConfirmProductStereoDefinitionInks XAML; given a product id, it first sets DataContext
 * to a ConfirmProductStereoDefinitionInksViewModel built from that id, so bindings resolve against
 * it.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Products
{
    /// <summary>
    /// Interaction logic for ConfirmProductStereoDefinitionInks.xaml
    /// </summary>
    public partial class ConfirmProductStereoDefinitionInks : UserControl, DynaUserControl
    {
        public ConfirmProductStereoDefinitionInks()
        {
            InitializeComponent();
        }

        public ConfirmProductStereoDefinitionInks(int productId)
        {
            DataContext = new ConfirmProductStereoDefinitionInksViewModel(productId);

            InitializeComponent();
        }
    }
}
