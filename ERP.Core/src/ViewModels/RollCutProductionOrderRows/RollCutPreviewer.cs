/*
 * Draws a picture of a roll with its cut positions and returns it as a frozen, PNG-backed image.
 * GetBitmap builds a WPF Canvas with the roll outline, its top ellipse, three inner rings and one
 * arc per cut. It then renders that canvas to a bitmap, encodes it as PNG in memory and loads the
 * result into a BitmapImage. The cut widths are scaled so that together they span the fixed roll
 * length, and each arc sits at the running total of the scaled widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace ERP.Core.ViewModels.RollCutProductionOrderRows
{
    /// <summary>
    /// Holds only static members and keeps no state between calls.
    /// </summary>
    public class RollCutPreviewer
    {

        /// <summary>
        /// Builds a new image on each call; the returned BitmapImage is frozen, so other threads
        /// can read it.
        /// </summary>
        public static BitmapImage GetBitmap(List<int> cuts)
        {
            return _convertCanvasToBitmapImage(_buildCanvas(cuts));
        }
        
        /// <summary>
        /// Draws the roll upright, with its top at y = 60 and its bottom 500 units lower, then
        /// rotates the whole canvas a quarter turn.
        /// </summary>
        private static Canvas _buildCanvas(List<int> cuts)
        {

            int amountOfCuts= cuts.Count();
            int rolldiameter = 100;
            int rollLenght = 500;

            Canvas myCanvas = new Canvas();
            myCanvas.Height = 300;
            myCanvas.Width = 600;

            var refDistance = cuts.Sum();
            // An empty list, or cuts that add up to zero, gets a ratio of zero, so the roll is
            // drawn without spread cuts. Otherwise the ratio maps the summed cuts onto the 500-unit roll
            // length. For example, cuts 100, 150 and 250 add up to 500, so the ratio is 1.
            var myRatio = refDistance == 0 ? 0m : (decimal)rollLenght/(decimal)refDistance;
            var scaledCuts = new List<int>();
            foreach (var stripe in cuts)
            {
                // Rounding up can push the total past 500. Cuts 1, 1 and 1 give a ratio of about
                // 166.67, so each scales to 167 and the three add up to 501; the clamp in the arc
                // loop catches the excess.
                scaledCuts.Add((int)Math.Ceiling(stripe * myRatio));
            }

            // With a diameter of 100 this gives 30, the vertical radius used for every ellipse and
            // arc on the roll.
            int ry = Convert.ToInt32(Math.Floor(rolldiameter * .3));

            // With these values tl is (30, 60), tr is (230, 60), bl is (30, 560) and br is (230,
            // 560); center, at (130, 60), is the middle of the top ellipse.
            Point tl = new Point(30, ry * 2);
            Point tr = new Point(30 + (rolldiameter * 2), tl.Y);
            Point bl = new Point(30, tl.Y + rollLenght);
            Point br = new Point(tl.X + rolldiameter * 2, tl.Y + rollLenght);
            Point center = new Point(30 + rolldiameter, tl.Y);

            //ROLL
            Path myPath = new Path();
            // The outline runs down the left edge, along a half-ellipse to the bottom right, and
            // back up the right edge. The top stays open, and the ellipse drawn next covers it.
            LineSegment myLineSegment = new LineSegment(bl, true);
            ArcSegment myArcSegment = new ArcSegment(br, new Size(rolldiameter, ry), 0, false, SweepDirection.Counterclockwise, true);
            PathFigure myPathFigure = new PathFigure();
            myPathFigure.StartPoint = tl;
            myPathFigure.Segments.Add(myLineSegment);
            myPathFigure.Segments.Add(myArcSegment);
            myLineSegment = new LineSegment(tr, true);
            myPathFigure.Segments.Add(myLineSegment);

            PathGeometry myPathGeometry = new PathGeometry();
            myPathGeometry.Figures.Add(myPathFigure);

            myPath.Stroke = new SolidColorBrush(Colors.Black);
            myPath.StrokeThickness = 2;
            myPath.Fill = new SolidColorBrush(Colors.White);
            myPath.Data = myPathGeometry;
            myCanvas.Children.Add(myPath);

            //BACKEND
            myPath = new Path();
            myPath.Stroke = new SolidColorBrush(Colors.Black);
            myPath.StrokeThickness = 2;
            myPath.Fill = new SolidColorBrush(Colors.White);
            myPathGeometry = new PathGeometry();
            myPathGeometry.AddGeometry(new EllipseGeometry(center, rolldiameter, ry));
            myPath.Data = myPathGeometry;
            myCanvas.Children.Add(myPath);

            //RINGS
            myPath = new Path();
            myPath.Stroke = new SolidColorBrush(Colors.DarkGray);
            myPath.StrokeThickness = 1;
            myPathGeometry = new PathGeometry();

            int amountRings = 4;
            // The loop runs for i = 1, 2 and 3, so the rings take 25, 50 and 75 percent of the top
            // ellipse's radii; the full-size ellipse is the one drawn above.
            for (int i = 1; i <= amountRings - 1; i++)
            {
                var ratio = i / Convert.ToDouble(amountRings);
                myPathGeometry.AddGeometry(new EllipseGeometry(center, rolldiameter * ratio, ry * ratio));
            }

            myPath.Data = myPathGeometry;
            myCanvas.Children.Add(myPath);

            //CUTTING ARCS
            int stepLenght =0;
            myPath = new Path();
            myPath.Stroke = new SolidColorBrush(Colors.DarkGray);
            myPath.StrokeThickness = 1;
            myPathGeometry = new PathGeometry();
            for (int i = 0; i < scaledCuts.Count; i++)
            {

                // Because each arc sits at the running total, the arcs mark cut boundaries rather
                // than widths. With cuts 100, 150 and 250, they sit 100, 250 and 500 units below
                // the top.
                stepLenght += scaledCuts[i];
                // Stops a rounded-up total from drawing an arc below the roll's bottom edge.
                if(stepLenght > rollLenght)
                {
                    stepLenght = rollLenght;
                }
                var tlArc = new Point(tl.X, tl.Y + stepLenght);
                var brArc = new Point(tr.X, tr.Y + stepLenght);

                // Uses the same radii and sweep as the roll's bottom edge, shifted up, so each cut
                // line follows the roll's curve.
                myArcSegment = new ArcSegment(brArc, new Size(rolldiameter, ry), 0, false, SweepDirection.Counterclockwise, true);

                myPathFigure = new PathFigure();
                myPathFigure.StartPoint = tlArc;
                myPathFigure.Segments.Add(myArcSegment);

                myPathGeometry.Figures.Add(myPathFigure);
            }
            myPath.Data = myPathGeometry;
            myCanvas.Children.Add(myPath);

            // A rotation of -90 degrees around (150, 150) turns the upright roll onto its side. A
            // RenderTransform leaves the canvas's layout size unchanged.
            myCanvas.RenderTransform = new RotateTransform(-90, 150, 150);

            return myCanvas;
        }

        private static WriteableBitmap _convertCanvasToWriteableBitmap(Canvas surface)
        {
            if (surface == null) return null;

            // save current canvas transform
            var transform = surface.LayoutTransform;

            // reset current transform (in case it is scaled or rotated)
            surface.LayoutTransform = null;

            // Get the size of canvas
            var size = new Size(surface.ActualWidth, surface.ActualHeight);

            // Measure and arrange the surface
            surface.Measure(size);
            surface.Arrange(new Rect(size));

            // Get the size of canvas AFTER transformation
            size = new Size(surface.ActualWidth, surface.ActualHeight);

            // Measure and arrange the surface AFTER transformation
            surface.Measure(size);
            surface.Arrange(new Rect(size));

            // Create a render small as possible 
            var renderBitmap = new RenderTargetBitmap(
              (int)size.Width, (int)size.Height, 96, 96, PixelFormats.Pbgra32);

            renderBitmap.Render(surface);

            // restore previously saved layout
            surface.LayoutTransform = transform;

            return new WriteableBitmap(renderBitmap);
        }

        private static BitmapImage _convertWriteableBitmapToBitmapImage(WriteableBitmap wbm)
        {
            BitmapImage bmImage = new BitmapImage();

            // The PNG bytes go into a memory stream and are read back, so the caller gets a
            // BitmapImage rather than a render target.
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(wbm));
                encoder.Save(stream);
                stream.Position = 0;
                bmImage.BeginInit();
                // OnLoad makes EndInit read the whole stream, which is needed because the stream
                // is disposed when the using block ends.
                bmImage.CacheOption = BitmapCacheOption.OnLoad;
                bmImage.StreamSource = stream;
                bmImage.EndInit();
                bmImage.Freeze();
            }

            return bmImage;
        }

        private static BitmapImage _convertCanvasToBitmapImage(Canvas c)
        {
            return _convertWriteableBitmapToBitmapImage(_convertCanvasToWriteableBitmap(c));
        }
    }
}
