/*
 * Code-behind for a WPF control that adds a FEFCO box and lets the user pan and zoom its image. A
 * left press on the image captures the mouse and stores the press point and current offset in the
 * two fields; moves while captured shift the image by the distance travelled; release frees the
 * capture. The wheel anywhere on the control scales about the cursor.
 */
namespace ERP.Core.UserControls.FefcoBoxes
{
    using ERP.Core.ViewModels;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class FefcoBoxAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Translation of the image's RenderTransform when the current drag began.
        /// </summary>
        private Point origin;
        /// <summary>
        /// Cursor position when the drag began, measured in the border's coordinates.
        /// </summary>
        private Point start;

        public FefcoBoxAdd()
        {
            InitializeComponent();

            this.MouseWheel += this.UserControl_MouseWheel;

            // Mouse Events
            this.image.MouseLeftButtonDown += this.image_MouseLeftButtonDown;
            this.image.MouseLeftButtonUp += this.image_MouseLeftButtonUp;
            this.image.MouseMove += this.image_MouseMove;
        }

        public FefcoBoxAdd(FefcoBoxesEditableListViewModel editableListViewModel, Models.FefcoBoxModel model)
        {
            base.DataContext = new FefcoBoxAddViewModel(editableListViewModel, model);
            InitializeComponent();

            this.MouseWheel += this.UserControl_MouseWheel;

            // Mouse Events
            this.image.MouseLeftButtonDown += this.image_MouseLeftButtonDown;
            this.image.MouseLeftButtonUp += this.image_MouseLeftButtonUp;
            this.image.MouseMove += this.image_MouseMove;
        }

        private void image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.image.ReleaseMouseCapture();
        }

        private void image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A repeated press during a drag returns here, keeping the stored start and origin of
            // that drag.
            if (this.image.IsMouseCaptured)
            {
                return;
            }

            this.image.CaptureMouse();

            this.start = e.GetPosition(this.border);

            this.origin.X = this.image.RenderTransform.Value.OffsetX;
            this.origin.Y = this.image.RenderTransform.Value.OffsetY;
        }

        private void image_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePoint = e.MouseDevice.GetPosition(this.border);

            // Moves outside a 520 by 315 area of the border are ignored, so the image stays where
            // the last accepted move left it.
            if (mousePoint.X < 0 || mousePoint.X > 520 || mousePoint.Y < 0 || mousePoint.Y > 315)
            {
                return;
            }

            if (!this.image.IsMouseCaptured)
            {
                return;
            }

            Matrix transform = this.image.RenderTransform.Value;
            // Offset is origin plus cursor travel: origin 10, start 100 and cursor at 130 give an
            // offset of 40.
            transform.OffsetX = this.origin.X + (mousePoint.X - this.start.X);
            transform.OffsetY = this.origin.Y + (mousePoint.Y - this.start.Y);

            // Matrix is a value type, so the edited copy only takes effect once wrapped in a new
            // MatrixTransform.
            this.image.RenderTransform = new MatrixTransform(transform);
        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point pt = e.MouseDevice.GetPosition(this.image);
            var transform = this.image.RenderTransform.Value;

            // ScaleAtPrepend scales before the existing transform about the cursor point in image
            // coordinates, keeping that point under the cursor; each notch multiplies or divides
            // the scale by 1.1.
            if (e.Delta > 0)
            {
                // Zoom In
                transform.ScaleAtPrepend(1.1, 1.1, pt.X, pt.Y);
            }
            else
            {
                // Zoom Out
                transform.ScaleAtPrepend(1 / 1.1, 1 / 1.1, pt.X, pt.Y);
            }

            this.image.RenderTransform = new MatrixTransform(transform);
        }
    }
}
