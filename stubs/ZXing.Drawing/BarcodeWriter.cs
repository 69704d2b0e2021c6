// Stand-in for ZXing.Net's System.Drawing BarcodeWriter (see the project file): ZXing.Net encodes
// the text, this renderer paints the resulting bit matrix black on white into a Bitmap.
using System.Drawing;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Bitmap>
    {
        public BarcodeWriter()
        {
            Renderer = new BitmapRenderer();
        }
    }

    public class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            var bitmap = new Bitmap(matrix.Width, matrix.Height);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    bitmap.SetPixel(x, y, matrix[x, y] ? Color.Black : Color.White);
            return bitmap;
        }
    }
}
