/*
 * Code-behind for the IterFields editable list; it only loads its XAML-defined components and sets
 * no data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.IterFields
{
    /// <summary>
    ///     Interaction logic for IterFieldsEditableList.xaml
    /// </summary>
    public partial class IterFieldsEditableList : UserControl, DynaUserControl
    {
        public IterFieldsEditableList()
        {
            InitializeComponent();
        }
    }
}
