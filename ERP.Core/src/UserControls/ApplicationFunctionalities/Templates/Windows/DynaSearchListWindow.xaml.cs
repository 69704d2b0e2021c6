/*
 * Hosts a user control in a window that shares the control's data context. It focuses DynaSearch
 * after initialization and closes on Escape or a button click. The content area's MinHeight only
 * ever grows with its size.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.ViewModels.Base;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for DynaSearchListWindow.xaml
    /// </summary>
    public partial class DynaSearchListWindow : DynaWindow
    {
        /// <summary>
        /// Set true only on the Escape path; a button-click close leaves it false.
        /// </summary>
        public bool IsClosing;
        public DynaSearchListWindow(System.Windows.Controls.UserControl content) : base(null, true)
        {
            InitializeComponent();

            this.DataContext = content.DataContext;
            ContentControl.Content = content;
        }

        private void ContentControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // MinHeight takes the larger of the new and previous heights: going from 300 to 250
            // keeps MinHeight at 300, so the area cannot shrink back.
            if (e.NewSize.Height > e.PreviousSize.Height)
            {
                (sender as System.Windows.Controls.ContentControl).MinHeight = e.NewSize.Height;
            }
            else
            {
                (sender as System.Windows.Controls.ContentControl).MinHeight = e.PreviousSize.Height;
            }

            e.Handled = true;
        }

        public override void EndInit()
        {
            base.EndInit();
            // After base.EndInit, the XAML-named DynaSearch element exists and can take focus.
            DynaSearch.Focus();
        }

        public override void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                IsClosing = true;
                this.Close();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public DynaSearchListWindow() : base(null, false) { InitializeComponent(); }
    }
}
