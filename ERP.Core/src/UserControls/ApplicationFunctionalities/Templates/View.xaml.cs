/*
 * Code-behind for the View template; the constructor only loads its markup.
 */
using System.Windows;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class View
    {
        public View()
        {
            InitializeComponent();
        }
    }
}
