/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Infralution.Localization.Wpf;

namespace ERP.Core.UserControls.AttachmentTypes
{
    public partial class AttachmentTypesEditableListActions : UserControl
    {
        public AttachmentTypesEditableListActions()
        {
            this.InitializeComponent();
        }
    }
}
