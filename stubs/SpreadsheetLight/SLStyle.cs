// Stand-in for SpreadsheetLight's SLStyle, which NuGet does not serve here: the font, fill and borders a cell style sets, applied through ClosedXML.
using System;
using System.Collections.Generic;
using ClosedXML.Excel;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SpreadsheetLight
{
    public class SLFont
    {
        /// <summary>
        /// Only size and boldness are kept here, while SpreadsheetLight's SLFont also carries font
        /// name, colour, italics, underline and more.
        /// </summary>
        public double? FontSize { get; set; }

        public bool? Bold { get; set; }
    }

    public class SLFill
    {
        internal PatternValues? Pattern { get; private set; }
        internal System.Drawing.Color Foreground { get; private set; }
        internal System.Drawing.Color Background { get; private set; }

        public void SetPattern(PatternValues patternType, System.Drawing.Color foregroundColor, System.Drawing.Color backgroundColor)
        {
            Pattern = patternType;
            Foreground = foregroundColor;
            Background = backgroundColor;
        }
    }

    public class SLStyle
    {
        private enum Side { Top, Bottom, Left, Right }

        private readonly Dictionary<Side, (BorderStyleValues Style, System.Drawing.Color Color)> _borders = new();

        public SLFont Font { get; } = new SLFont();

        public SLFill Fill { get; } = new SLFill();

        public void SetTopBorder(BorderStyleValues borderStyle, System.Drawing.Color borderColor) => _borders[Side.Top] = (borderStyle, borderColor);

        public void SetBottomBorder(BorderStyleValues borderStyle, System.Drawing.Color borderColor) => _borders[Side.Bottom] = (borderStyle, borderColor);

        public void SetLeftBorder(BorderStyleValues borderStyle, System.Drawing.Color borderColor) => _borders[Side.Left] = (borderStyle, borderColor);

        public void SetRightBorder(BorderStyleValues borderStyle, System.Drawing.Color borderColor) => _borders[Side.Right] = (borderStyle, borderColor);

        /// <summary>Writes what this style sets onto a cell's style; what it leaves unset stays.</summary>
        internal void ApplyTo(IXLStyle style)
        {
            if (Font.FontSize.HasValue)
                style.Font.FontSize = Font.FontSize.Value;
            if (Font.Bold.HasValue)
                style.Font.Bold = Font.Bold.Value;
            if (Fill.Pattern.HasValue)
            {
                style.Fill.PatternType = ToClosedXml<XLFillPatternValues>(Fill.Pattern.Value);
                style.Fill.PatternColor = XLColor.FromColor(Fill.Foreground);
                style.Fill.BackgroundColor = XLColor.FromColor(Fill.Background);
            }
            foreach (var (side, border) in _borders)
            {
                var borderStyle = ToClosedXml<XLBorderStyleValues>(border.Style);
                var color = XLColor.FromColor(border.Color);
                switch (side)
                {
                    case Side.Top:
                        style.Border.TopBorder = borderStyle;
                        style.Border.TopBorderColor = color;
                        break;
                    case Side.Bottom:
                        style.Border.BottomBorder = borderStyle;
                        style.Border.BottomBorderColor = color;
                        break;
                    case Side.Left:
                        style.Border.LeftBorder = borderStyle;
                        style.Border.LeftBorderColor = color;
                        break;
                    case Side.Right:
                        style.Border.RightBorder = borderStyle;
                        style.Border.RightBorderColor = color;
                        break;
                }
            }
        }

        /// <summary>Open XML names ("thin", "lightGray") match ClosedXML's enum members but for case.</summary>
        private static T ToClosedXml<T>(IEnumValue openXmlValue) where T : struct, Enum =>
            Enum.TryParse<T>(openXmlValue.Value, true, out var value) ? value : default;
    }
}
