/*
 * Code-behind for the editable BomRouting list, marked as a DynaUserControl; its constructor only
 * loads the XAML and sets no DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.BomRoutings
{
    /// <summary>
    /// Logica di interazione per BomRoutingsEditableList.xaml
    /// </summary>
    public partial class BomRoutingsEditableList : UserControl, DynaUserControl
    {
        public BomRoutingsEditableList()
        {
            InitializeComponent();
        }
    }
}
