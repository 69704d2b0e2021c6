/*
 * Code-behind that only loads the XAML; it sets no DataContext, so it relies on markup or its
 * parent for one.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.PrototypeValidationRules
{
    /// <summary>
    /// Interaction logic for PrototypeValidationRulesEditableList.xaml
    /// </summary>
    public partial class PrototypeValidationRulesEditableList : UserControl
    {
        public PrototypeValidationRulesEditableList()
        {
            InitializeComponent();
        }
    }
}
