/*
 * Code-behind for the TreeViewEditableList template; the constructor only loads its markup.
 */
namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class TreeViewEditableList
    {
        public TreeViewEditableList()
        {
            InitializeComponent();
        }
    }
}
