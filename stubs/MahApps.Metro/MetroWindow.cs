// Stand-in for MahApps.Metro.Controls.MetroWindow, which NuGet does not serve here: a plain WPF window with the title-bar switches the parts set.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty ShowMaxRestoreButtonProperty = DependencyProperty.Register(
            nameof(ShowMaxRestoreButton), typeof(bool), typeof(MetroWindow),
            new PropertyMetadata(true, (d, e) => ((MetroWindow)d).UpdateResizeMode()));

        public static readonly DependencyProperty ShowMinButtonProperty = DependencyProperty.Register(
            nameof(ShowMinButton), typeof(bool), typeof(MetroWindow),
            new PropertyMetadata(true, (d, e) => ((MetroWindow)d).UpdateResizeMode()));

        public bool ShowMaxRestoreButton
        {
            get => (bool)GetValue(ShowMaxRestoreButtonProperty);
            set => SetValue(ShowMaxRestoreButtonProperty, value);
        }

        public bool ShowMinButton
        {
            get => (bool)GetValue(ShowMinButtonProperty);
            set => SetValue(ShowMinButtonProperty, value);
        }

        /// <summary>A plain window shows the buttons its resize mode allows.</summary>
        private void UpdateResizeMode()
        {
            if (ResizeMode == ResizeMode.NoResize)
                return;
            if (!ShowMaxRestoreButton)
                ResizeMode = ShowMinButton ? ResizeMode.CanMinimize : ResizeMode.NoResize;
            else if (ResizeMode == ResizeMode.CanMinimize)
                ResizeMode = ResizeMode.CanResize;
        }
    }
}
