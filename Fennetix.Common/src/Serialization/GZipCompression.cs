/*
 * Compress writes the UTF-8 bytes of the text through a GZip stream, and DecompressAsString reads
 * them back, so the two round-trip. A null text compresses the same as an empty one.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Fennetix.Common.Serialization
{
    /// <summary>
    /// Text kept compressed: UTF-8 bytes in GZip format.
    /// </summary>
    public static class GZipCompression
    {
        public static byte[] Compress(string text)
        {
            using (var output = new MemoryStream())
            {
                // Disposing the GZip stream writes its last block and footer, which is why ToArray
                // comes after this block and not inside it.
                using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
                {
                    var bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return output.ToArray();
            }
        }

        public static string DecompressAsString(byte[] data)
        {
            using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
