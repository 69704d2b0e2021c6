/*
 * Maps each named glyph constant to a one-character string for use as icon text. Every entry pairs
 * a public code point with a static readonly string that GetString builds from it when the type
 * initializes, so callers can use either the numeric or the text form.
 */
namespace ERP.Sales.Mobile.Services
{
    public class SegoeUISymbols
    {
        public const int Delete2G = 0xE106;
        /// <summary>
        /// Static readonly fields are initialized in declaration order, and each one calls
        /// GetString with the constant just above it.
        /// </summary>
        public static readonly string Delete2Str = GetString(Delete2G);

        public const int DeleteGlyph = 0xE107;
        public static readonly string DeleteGlyphStr = GetString(DeleteGlyph);

        public const int RemoveGlyph = 0xE108;
        public static readonly string RemoveGlyphStr = GetString(RemoveGlyph);

        public const int AddGlyph = 0xE109;
        public static readonly string AddGlyphStr = GetString(AddGlyph);

        public const int CancelGlyph = 0xE10A;
        public static readonly string CancelGlyphStr = GetString(CancelGlyph);

        public const int AcceptGlyph = 0xE10B;
        public static readonly string AcceptGlyphStr = GetString(AcceptGlyph);

        public const int DotsGlyph = 0xE10C;
        public static readonly string DotsGlyphStr = GetString(DotsGlyph);

        public const int SyncGlyph = 0xE117;
        public static readonly string SyncGlyphStr = GetString(SyncGlyph);

        public const int DownloadGlyph = 0xE118;
        public static readonly string DownloadGlyphStr = GetString(DownloadGlyph);

        public const int TimerGlyph = 0xE121;
        public static readonly string TimerGlyphStr = GetString(TimerGlyph);

        public const int ExclamationGlyph = 0xE171;
        public static readonly string ExclamationGlyphStr = GetString(ExclamationGlyph);

        public const int BackspaceGlyph = 0xE083;
        public static readonly string BackspaceGlyphStr = GetString(BackspaceGlyph);

        public const int Backspace2Glyph = 0x232B;
        public static readonly string Backspace2GlyphStr = GetString(Backspace2Glyph);

        /// <summary>
        /// Turns a code point into a single UTF-16 character string. Convert.ToChar throws
        /// OverflowException for values outside 0 to 0xFFFF, and every constant here is within that
        /// range.
        /// </summary>
        private static string GetString(int glyph)
        {
            return System.Convert.ToChar(glyph).ToString();
        }
    }
}
