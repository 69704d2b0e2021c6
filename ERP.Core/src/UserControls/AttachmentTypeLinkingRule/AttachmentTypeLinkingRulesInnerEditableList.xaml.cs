/*
 * WPF user control code-behind that only loads its XAML layout and sets no data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.AttachmentTypeLinkingRule
{
    public partial class AttachmentTypeLinkingRulesInnerEditableList : UserControl
    {
        public AttachmentTypeLinkingRulesInnerEditableList() 
        {
            this.InitializeComponent();
        }
    }
}
