/*
 * Shows the editable flute machine catalog list and sets no DataContext of its own, so it binds to
 * what its parent provides.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteMachineCatalogs
{
    public partial class FluteMachineCatalogsEditableList : UserControl, DynaUserControl
    {
        public FluteMachineCatalogsEditableList()
        {
            this.InitializeComponent();
        }
    }
}
