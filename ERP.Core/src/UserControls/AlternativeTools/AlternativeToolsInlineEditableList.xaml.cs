/*
 * An inline editable list that only loads its XAML; it sets no data context, so it inherits the
 * one of its host element.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.AlternativeTools;

namespace ERP.Core.UserControls.AlternativeTools
{
    public partial class AlternativeToolsInlineEditableList : UserControl, DynaUserControl
    {
        public AlternativeToolsInlineEditableList()
        {
            this.InitializeComponent();
        }
    }
}
