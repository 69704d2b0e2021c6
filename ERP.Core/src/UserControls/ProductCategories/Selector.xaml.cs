/*
 * Code-behind that only loads the control's XAML content on construction.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductCategories
{
    public partial class Selector : DynaUserControl
    {
        public Selector()
        {
            InitializeComponent();
        }
    }
}
