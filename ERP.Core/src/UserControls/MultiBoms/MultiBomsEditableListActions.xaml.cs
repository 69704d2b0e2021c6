/*
 * WPF code-behind for the MultiBomsEditableListActions control; the constructor only loads its
 * XAML and takes its data context from the parent.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomsEditableListActions.xaml
    /// </summary>
    public partial class MultiBomsEditableListActions : UserControl
    {
        public MultiBomsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
