/*
 * Builds ready-to-place WPF icon elements from glyph enums, bitmap resources in this assembly, or
 * geometry resources in the application. A glyph enum's numeric value is used as the character
 * code and shown in the matching symbol font. Enum values are checked against the defined members
 * before conversion. AppIconToIcon maps each app-level icon name onto one of these builders, so
 * callers get a TextBlock, Path or Image depending on the icon. Each call creates a new element,
 * because a WPF element can have only one parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Fennetix.Common.Controls.WPF {
	public class IconHelper {
		public const string SegoeMDL2FontName = "Segoe MDL2 Assets";

		public const string SegoeUISymbolFontName = "Segoe UI Symbol";
		/// <summary>
		/// The defined values of each enum are read once at type initialization, so the checks in
		/// the glyph methods do not reflect over the enum on every call.
		/// </summary>
		static readonly int[] SymbolEnumValues = (int[])Enum.GetValues(typeof(Symbol));
		static readonly int[] SegoeUISymbolEnumValues = (int[])Enum.GetValues(typeof(SegoeUISymbol));
		static readonly int[] AppIconEnumValues = (int[])Enum.GetValues(typeof(AppIcon));

		#region GENERIC
		public static string SymbolToStringGlyph(Symbol icon) {
			// A cast integer that matches no member of Symbol is rejected here before it is turned
			// into a character.
			if (!SymbolEnumValues.Contains((int)icon)) {
				throw new ArgumentOutOfRangeException(
						nameof(icon),
						"No hay un símbolo definido para '" + icon.ToString() + "'");
			}

			return GetString((int)icon);
		}

		public static TextBlock SymbolToTextBlockIcon(Symbol icon, string fillColor = null, double? fontSize = null) {
			return CreateTextBlockIcon(SymbolToStringGlyph(icon), SegoeMDL2FontName, fillColor, fontSize);
		}

		public static string SegoeUISymbolToStringGlyph(SegoeUISymbol icon) {
			if (!SegoeUISymbolEnumValues.Contains((int)icon)) {
				throw new ArgumentOutOfRangeException(
						nameof(icon),
						"No hay un símbolo definido para '" + icon.ToString() + "'");
			}

			return GetString((int)icon);
		}

		public static TextBlock SegoeUISymbolToTextBlockIcon(SegoeUISymbol icon, string fillColor = null, double? fontSize = null) {
			return CreateTextBlockIcon(SegoeUISymbolToStringGlyph(icon), SegoeUISymbolFontName, fillColor, fontSize);
		}

		/// <summary>
		/// The argument is a path relative to this assembly's root, such as "Assets/Images/x.png";
		/// it is appended to a pack URI, so the image must be built into this assembly as a
		/// resource.
		/// </summary>
		public static Image GetBitmapIcon(string iconUri) {
			iconUri = $"pack://application:,,,/Fennetix.Common.Controls.WPF;component/{iconUri}";
			var imgStream = new BitmapImage(new Uri(iconUri, UriKind.RelativeOrAbsolute));
			Image img = new Image() { Source = imgStream };
			return img;
		}

		/// <summary>
		/// Looks the geometry up in the application-wide resources by key; with no fill color the
		/// system control text brush is used, so the icon follows the current theme.
		/// </summary>
		public static Path GetPathIcon(string resourceName, string fillColor = null, int size = 16) {
			Geometry geo = (Geometry)System.Windows.Application.Current.Resources[resourceName];
			SolidColorBrush brush;

			if (string.IsNullOrEmpty(fillColor)) {
				brush = SystemColors.ControlTextBrush;
			}
			else {
				brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(fillColor));
			}
			Path icon = new Path() { 
				Data = geo,
				Stretch = Stretch.Uniform,
				Fill = brush
			};
			return icon;
		}
		#endregion

		#region APP ICONS

		/// <summary>
		/// Returns object because the cases yield different element types: TextBlock for glyphs,
		/// Path for geometry resources and Image for bitmaps. Any AppIcon member not listed throws,
		/// so a new member needs its own case here.
		/// </summary>
		public static object AppIconToIcon(AppIcon icon) {
			switch (icon) {
				case AppIcon.Add:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Add);
				case AppIcon.Remove:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Remove);
				case AppIcon.Delete:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Delete);
				case AppIcon.Clear:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Clear);
				case AppIcon.Edit:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Edit);
				case AppIcon.Accept:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Accept);
				case AppIcon.Cancel:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Cancel);
				case AppIcon.Folder:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Folder);
				case AppIcon.Help:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Help);
				case AppIcon.Repair:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Repair);
				case AppIcon.Settings:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Settings);
				case AppIcon.Save:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Save);
				case AppIcon.Back:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Back);
				case AppIcon.Forward:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Forward);
				case AppIcon.Previous:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Previous);
				case AppIcon.Next:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Next);
				case AppIcon.Switch:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Switch);
				case AppIcon.Sort:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Sort);
				case AppIcon.Refresh:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Refresh);
				case AppIcon.Update:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Update);
				case AppIcon.Sync:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Sync);
				case AppIcon.Download:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Download);
				case AppIcon.Recent:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Recent);
				case AppIcon.Important:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Important);
				case AppIcon.BackSpace:
					return IconHelper.SymbolToTextBlockIcon(Symbol.BackSpace);
				case AppIcon.Monitor:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Monitor);
				case AppIcon.Search:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Search);
				case AppIcon.Page:
					return IconHelper.SymbolToTextBlockIcon(Symbol.Page);

				case AppIcon.MonitorBlue:
					// The color is passed through its string form, because SymbolToTextBlockIcon
					// takes a color string and parses it again with ColorConverter.
					return IconHelper.SymbolToTextBlockIcon(Symbol.Monitor, Colors.DodgerBlue.ToString());

				case AppIcon.DocumentLines:
					return IconHelper.GetPathIcon("DocumentLinesGeometry");
				
				case AppIcon.DocumentLinesGreen:
					return IconHelper.GetPathIcon("DocumentLinesGeometry", fillColor:"#FF00AA3E");
				
				case AppIcon.Configuration:
					return IconHelper.GetBitmapIcon("Assets/Images/NorleVioD_Example.png");

				default:
					throw new ArgumentException("No hay una imagen creada para el elemento '" + icon.ToString() + "' de la enumeración 'AppIcon'", nameof(icon));
			}
		}
		#endregion


		/// <summary>
		/// The integer is used directly as a UTF-16 code unit; Convert.ToChar throws
		/// OverflowException for values outside 0 to 65535.
		/// </summary>
		private static string GetString(int glyph) {
			return Convert.ToChar(glyph).ToString();
		}

		/// <summary>
		/// Meant for converter parameters: a non-empty string comes back unchanged, while null, an
		/// empty string or any non-string object yields null, which the icon builders treat as "use
		/// the default color".
		/// </summary>
		public static string GetParamColor(object parameter) {
			var _color = parameter as string;
			string fillColor = null;

			if (!string.IsNullOrEmpty(_color)) {
				fillColor = _color;
			}
			return fillColor;
		}

		/// <summary>
		/// Both the glyph text and the font name must be non-empty. The foreground is set only when
		/// a color is given, so otherwise it is inherited from the parent; the font size falls back
		/// to 16 when none is passed.
		/// </summary>
		public static TextBlock CreateTextBlockIcon(string icon, string fontName, string fillColor = null, double? fontSize = null) {
			if (string.IsNullOrEmpty(icon)) {
				throw new ArgumentNullException(nameof(icon));
			}
			if (string.IsNullOrEmpty(fontName)) {
				throw new ArgumentNullException(nameof(fontName));
			}

			TextBlock textBlockIcon = new TextBlock() {
				Text = icon,
				FontFamily = new FontFamily(fontName)
			};
			if (!string.IsNullOrEmpty(fillColor)) {
				textBlockIcon.Foreground = new SolidColorBrush(
					(Color)ColorConverter.ConvertFromString(fillColor));
			}
			if (fontSize.HasValue) {
                textBlockIcon.FontSize = (double) fontSize;
            }
			else {
				textBlockIcon.FontSize = 16;
			}
			return textBlockIcon;
		}
	}
}
