/*
 * Copies a screen region into a new bitmap: either the WPF main window's area or the union of all
 * monitors.
 */
using System.Drawing;
using System.Linq;
using ERP.Domain.Components;
using Forms = System.Windows.Forms;

namespace ERP.Core.Components
{
    /// <summary>
    /// Takes a picture of the screens (crash reports) or of the active window (recap screens).
    /// </summary>
    public static class ScreenCapturer
    {
        public static Bitmap Capture(CaptureMode mode = CaptureMode.AllScreens)
        {
            Rectangle bounds;
            // With no running WPF application or main window, SelectedWindow falls back to all
            // screens.
            if (mode == CaptureMode.SelectedWindow && System.Windows.Application.Current?.MainWindow is System.Windows.Window window)
            {
                bounds = new Rectangle((int)window.Left, (int)window.Top, (int)window.ActualWidth, (int)window.ActualHeight);
            }
            else
            {
                // The union spans every monitor: two side-by-side 1920 by 1080 screens give one
                // 3840 by 1080 rectangle.
                bounds = Forms.Screen.AllScreens.Select(x => x.Bounds).Aggregate(Rectangle.Union);
            }

            var bitmap = new Bitmap(bounds.Width, bounds.Height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }
            return bitmap;
        }
    }
}
