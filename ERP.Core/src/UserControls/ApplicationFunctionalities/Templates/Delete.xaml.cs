/*
 * Code-behind for the Delete template; the constructor only loads its markup.
 */
namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class Delete
    {
        public Delete()
        {
            InitializeComponent();
        }
    }
}
