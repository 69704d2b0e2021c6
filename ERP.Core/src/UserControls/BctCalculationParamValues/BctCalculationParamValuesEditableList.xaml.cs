/*
 * Code-behind for a WPF user control that implements DynaUserControl; its constructor only loads
 * the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.BctCalculationParamValues
{
    public partial class BctCalculationParamValuesEditableList : UserControl, DynaUserControl
    {
        public BctCalculationParamValuesEditableList()
        {
            this.InitializeComponent();
        }
    }
}
