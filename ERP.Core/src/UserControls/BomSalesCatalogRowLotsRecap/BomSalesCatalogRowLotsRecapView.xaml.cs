/*
 * Only loads its XAML and sets no data context, so it inherits its host's; it does not implement
 * DynaUserControl.
 */
using System.Windows.Controls;
using ERP.Core.Exceptions;

namespace ERP.Core.UserControls.BomSalesCatalogRowLotsRecap
{
    /// <summary>
    /// Interaction logic for BomSalesCatalogRowLotsRecapView.xaml
    /// </summary>
    public partial class BomSalesCatalogRowLotsRecapView : UserControl
    {
        public BomSalesCatalogRowLotsRecapView()
        {
            InitializeComponent();
        }
    }
}
