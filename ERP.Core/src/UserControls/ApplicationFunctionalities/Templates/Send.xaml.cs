/*
 * Code-behind for the Send template; the constructor only loads its markup.
 */
using System.Windows;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class Send
    {
        public Send()
        {
            this.InitializeComponent();
        }
    }
}
