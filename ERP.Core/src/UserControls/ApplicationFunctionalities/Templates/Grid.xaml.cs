/*
 * Code-behind for the Grid template; the constructor only loads its markup.
 */
using System.Windows;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class Grid
    {
        public Grid()
        {
            this.InitializeComponent();
        }

        private void Init(object sender, RoutedEventArgs e)
        {
        }
    }
}
