/*
 * Product group selector control that implements DynaUserControl, and its constructor only loads
 * its XAML.
 */
namespace ERP.Core.UserControls.ProductGroups
{
    using System.Windows.Controls;

    public partial class Selector : UserControl, DynaUserControl
    {
        public Selector()
        {
            this.InitializeComponent();
        }
    }
}
