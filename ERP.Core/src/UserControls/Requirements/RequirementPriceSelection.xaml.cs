/*
 * Code-behind for a requirement price selection control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    public partial class RequirementPriceSelection : UserControl
    {
        public RequirementPriceSelection()
        {
            InitializeComponent();
        }
    }
}
