/*
 * Code-behind for the action bar of the paper type catalogs list; its constructor only loads the
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PaperTypeCatalogs
{
    /// <summary>
    /// Interaction logic for PaperTypeCatalogsEditableListActions.xaml
    /// </summary>
    public partial class PaperTypeCatalogsEditableListActions : UserControl
    {
        public PaperTypeCatalogsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
