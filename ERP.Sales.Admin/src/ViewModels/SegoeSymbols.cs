/*
 * Turns integer code points into one-character strings for icon glyphs, and keeps one precomputed
 * string per named constant in static fields. The constants are compile-time values, so the static
 * fields declared above them read the right numbers whatever the declaration order.
 */
using System;

namespace ERP.Sales.Admin.ViewModels
{
    public class SegoeSymbols
    {
        public static readonly string ClearGlyphStr = GetString(ClearGlyph);
        public static readonly string TrashGlyphStr = GetString(TrashGlyph);
        public static readonly string RemoveGlyphStr = GetString(RemoveGlyph);
        public static readonly string AddGlyphStr = GetString(AddGlyph);
        public static readonly string CancelGlyphStr = GetString(CancelGlyph);
        public static readonly string AcceptGlyphStr = GetString(AcceptGlyph);
        public static readonly string DotsGlyphStr = GetString(DotsGlyph);
        public static readonly string SyncGlyphStr = GetString(SyncGlyph);
        public static readonly string DownloadGlyphStr = GetString(DownloadGlyph);
        public static readonly string TimerGlyphStr = GetString(TimerGlyph);
        public static readonly string ExclamationGlyphStr = GetString(ExclamationGlyph);
        public static readonly string BackspaceGlyphStr = GetString(BackspaceGlyph);
        public static readonly string Backspace2GlyphStr = GetString(Backspace2Glyph);

        public const int ClearGlyph = 0xE106;
        public const int TrashGlyph = 0xE107;
        public const int RemoveGlyph = 0xE108;
        public const int AddGlyph = 0xE109;
        public const int CancelGlyph = 0xE10A;
        public const int AcceptGlyph = 0xE10B;
        public const int DotsGlyph = 0xE10C;
        public const int SyncGlyph = 0xE117;
        public const int DownloadGlyph = 0xE118;
        public const int TimerGlyph = 0xE121;
        public const int ExclamationGlyph = 0xE171;
        public const int BackspaceGlyph = 0xE083;
        public const int Backspace2Glyph = 0x232B;



        /// <summary>
        /// Convert.ToChar throws OverflowException for values outside 0 to 65535, so only code
        /// points in the Basic Multilingual Plane work here.
        /// </summary>
        public static string GetString(int glyph)
        {
            return Convert.ToChar(glyph).ToString();
        }
    }
}
