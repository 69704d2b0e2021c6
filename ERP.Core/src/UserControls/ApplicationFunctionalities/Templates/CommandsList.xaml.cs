/*
 * Code-behind for the CommandsList template; the constructor only loads its markup.
 */
namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class CommandsList
    {
        public CommandsList()
        {
            InitializeComponent();
        }
    }
}
