using ERP.Core.ViewModels.Windows;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for DynaSpotlightWindow.xaml
    /// </summary>
    public partial class DynaSpotlightWindow : DynaWindow
    {
        bool isClosing = false;
        public DynaSpotlightWindow() : base(null, true)
        {
            this.DataContext = new DynaSpotlightViewModel();
            InitializeComponent();
        }

        public override void EndInit()
        {
            base.EndInit();
            // Puts the cursor in the search box once the window has initialized.
            SpotLight.Focus();
        }

        /// <summary>
        /// Clicking away closes the window; isClosing prevents a second Close when a close already
        /// under way itself deactivates the window.
        /// </summary>
        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
            if (!isClosing)
                Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
                isClosing = true;
        }

        public override void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                isClosing = true;
                this.Close();
            }
        }
    }
}
