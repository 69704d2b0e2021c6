/*
 * Hosts the inner editable list of note usage linking rules; the constructor only loads the XAML
 * markup.
 */
namespace ERP.Core.UserControls.NoteUsageLinkingRule
{
    using System.Windows.Controls;

    public partial class NoteUsageLinkingRulesInnerEditableList : UserControl
    {
        public NoteUsageLinkingRulesInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
