/*
 * Loads the stereo definition components inner editable list markup and sets no DataContext, so
 * its bindings use an inherited or assigned one.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionComponents
{
    /// <summary>
    /// Interaction logic for StereoDefinitionComponentsInnerEditableList.xaml
    /// </summary>
    public partial class StereoDefinitionComponentsInnerEditableList : UserControl
    {
        public StereoDefinitionComponentsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
