/*
 * Turns pictures into base64 text and back, and resizes them. Encoders write PNG for in-memory
 * pictures, while file pictures keep their own bytes; decoding always yields a frozen BitmapImage
 * through Load. GenerateProfilePic draws an initials badge and passes it through both conversions,
 * so it comes back as the same kind of picture as a stored one. ScaleImage works out the fitted
 * size and hands the drawing to ResizeImage.
 */
using System;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ERP.Domain.Utilities.Images
{
    /// <summary>
    /// Pictures kept in the database as base64 text (profile pictures, logos, box drawings), and
    /// their resizing.
    /// </summary>
    public static class Images
    {
        /// <summary>
        /// Side of the badge in pixels; the centre and radius are 120 / 2 = 60, and the font size
        /// is 120 / 2.5 = 48.
        /// </summary>
        private const int ProfilePicSize = 120;

        public static string ConvertToBase64(BitmapSource bitmapSource)
        {
            if (bitmapSource == null)
                return null;
            // PNG is lossless and keeps alpha, so the transparent corners around the round badge
            // survive encoding.
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// The picture file's content as base64 text; null for no path.
        /// </summary>
        public static string ConvertToBase64(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return null;
            // The file's bytes are copied as they are, with no re-encoding; a missing file throws
            // instead of returning null.
            return Convert.ToBase64String(File.ReadAllBytes(filePath));
        }

        public static string ConvertToBase64(System.Drawing.Image image)
        {
            if (image == null)
                return null;
            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// The picture of the base64 text; null for no text.
        /// </summary>
        public static BitmapImage ConvertFromBase64(string base64)
        {
            if (string.IsNullOrWhiteSpace(base64))
                return null;
            // Only null or blank text gives null; any other text that is not valid base64 makes
            // FromBase64String throw.
            return Load(Convert.FromBase64String(base64));
        }

        /// <summary>
        /// A round badge with the initials of the name and surname, for users without a picture.
        /// </summary>
        public static BitmapImage GenerateProfilePic(string name, string surname)
        {
            // Each Initial is the first character of the trimmed text, so "  anna" and "rossi"
            // give "AR"; a blank part adds nothing.
            string initials = (Initial(name) + Initial(surname)).ToUpper(CultureInfo.CurrentCulture);
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                var background = new SolidColorBrush(Color.FromRgb(0x3F, 0x51, 0xB5));
                context.DrawEllipse(background, null, new Point(ProfilePicSize / 2.0, ProfilePicSize / 2.0), ProfilePicSize / 2.0, ProfilePicSize / 2.0);
                var text = new FormattedText(initials, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"), ProfilePicSize / 2.5, Brushes.White, 1.0);
                // Centres the text, e.g. a text 50 wide starts at (120 - 50) / 2 = 35.
                context.DrawText(text, new Point((ProfilePicSize - text.Width) / 2, (ProfilePicSize - text.Height) / 2));
            }
            var bitmap = new RenderTargetBitmap(ProfilePicSize, ProfilePicSize, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            return ConvertFromBase64(ConvertToBase64(bitmap));
        }

        /// <summary>
        /// The image drawn at exactly the given size.
        /// </summary>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image image, System.Drawing.Size size)
        {
            // The proportions are not kept, and the caller owns the returned bitmap.
            var resized = new System.Drawing.Bitmap(size.Width, size.Height);
            using (var graphics = System.Drawing.Graphics.FromImage(resized))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, size.Width, size.Height);
            }
            return resized;
        }

        /// <summary>
        /// The image of the file, shrunk to fit the given box with its proportions kept (never
        /// enlarged).
        /// </summary>
        public static System.Drawing.Image ScaleImage(string imagePath, int maxWidth, int maxHeight)
        {
            using (var image = System.Drawing.Image.FromFile(imagePath))
            {
                // 800x600 into 200x200 gives ratios 0.25 and 0.333, so 0.25 and 200x150; the cap
                // at 1.0 stops enlarging, and Max(1, …) keeps very thin sides at least one pixel.
                double ratio = Math.Min(1.0, Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height));
                var size = new System.Drawing.Size(Math.Max(1, (int)(image.Width * ratio)), Math.Max(1, (int)(image.Height * ratio)));
                // The new bitmap is drawn before the using disposes the loaded image, so the
                // result stands on its own.
                return ResizeImage(image, size);
            }
        }

        private static BitmapImage Load(byte[] bytes)
        {
            var image = new BitmapImage();
            using (var stream = new MemoryStream(bytes))
            {
                image.BeginInit();
                // OnLoad reads every byte during EndInit, so the stream can be closed right after;
                // Freeze then makes the image read-only and usable from other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }

        private static string Initial(string text) =>
            string.IsNullOrWhiteSpace(text) ? string.Empty : text.Trim().Substring(0, 1);
    }
}
