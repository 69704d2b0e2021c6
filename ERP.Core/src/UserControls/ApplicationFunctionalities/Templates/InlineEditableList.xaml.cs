/*
 * Puts keyboard focus in the filter text box once, on the control's first Loaded event, and then
 * stops listening.
 */
using MaterialDesignThemes.Wpf;
using System.Windows;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class InlineEditableList
    {
        public InlineEditableList()
        {
            this.InitializeComponent();
            this.Loaded += this.OnLoadedEventHandler;
        }

        private void OnLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            this.MixedFilterTextBox.Focus();
            // The handler removes itself, so later Loaded events do not move focus again.
            this.Loaded -= this.OnLoadedEventHandler;
        }
    }
}
