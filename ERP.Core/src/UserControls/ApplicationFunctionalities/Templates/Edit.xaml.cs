/*
 * Code-behind for the Edit template; the constructor only loads its markup.
 */
using System.Windows;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class Edit
    {
        public Edit()
        {
            InitializeComponent();
        }
    }
}
