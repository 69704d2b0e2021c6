using System;
using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Fennetix.Common.Controls.WPF
{
    /// <summary>
    /// Provides icon functions.
    /// </summary>
    public class FontIcon : Image, ISpinable, IRotatable, IFlippable
    {
        /// <summary>
        /// Loads the font bundled in this assembly's Assets/Fonts folder. The text after # picks
        /// the family by name inside that folder. All instances share it as the default FontFamily.
        /// </summary>
        private static readonly System.Windows.Media.FontFamily SegoeMDL2AssetsFontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/Fennetix.Common.Controls.WPF;component/Assets/Fonts/"), "./#Segoe MDL2 Assets");
        
        /// <summary>
        /// glyph property
        /// </summary>
        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register("Glyph", typeof(String), typeof(FontIcon),
                new PropertyMetadata(String.Empty, new PropertyChangedCallback(OnSymbolPropertyChanged)));
        
        /// <summary>
        /// font family property
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty =
            DependencyProperty.Register("FontFamily", typeof(System.Windows.Media.FontFamily), typeof(FontIcon),
                new PropertyMetadata(SegoeMDL2AssetsFontFamily, new PropertyChangedCallback(OnSymbolPropertyChanged)));

        /// <summary>
        /// foreground property
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
                    DependencyProperty.Register("Foreground", typeof(System.Windows.Media.Brush), typeof(FontIcon),
                        new PropertyMetadata(System.Windows.Media.Brushes.Black, new PropertyChangedCallback(OnSymbolPropertyChanged)));

        /// <summary>
        /// Spin property
        /// </summary>
        public static readonly DependencyProperty SpinProperty =
            DependencyProperty.Register("Spin", typeof(Boolean), typeof(FontIcon),
                new PropertyMetadata(false, new PropertyChangedCallback(OnSpinPropertyChanged), new CoerceValueCallback(SpinCoerceValue)));

        /// <summary>
        /// Spin duration property
        /// </summary>
        public static readonly DependencyProperty SpinDurationProperty =
            DependencyProperty.Register("SpinDuration", typeof(Double), typeof(FontIcon),
                new PropertyMetadata(1.0, new PropertyChangedCallback(SpinDurationChanged), new CoerceValueCallback(SpinDurationCoerceValue)));

        /// <summary>
        /// rotation property
        /// </summary>
        public static readonly DependencyProperty RotationProperty =
            DependencyProperty.Register("Rotation", typeof(Double), typeof(FontIcon),
                new PropertyMetadata(0.0, new PropertyChangedCallback(RotationChanged), new CoerceValueCallback(RotationCoerceValue)));

        /// <summary>
        /// Flip orientation property
        /// </summary>
        public static readonly DependencyProperty FlipOrientationProperty =
            DependencyProperty.Register("FlipOrientation", typeof(FlipOrientation), typeof(FontIcon),
                new PropertyMetadata(FlipOrientation.Normal, new PropertyChangedCallback(FlipOrientationChanged)));
        
        /// <summary>
        /// static constructor
        /// </summary>
        static FontIcon()
        {
            // Keeps the default of 1.0 and adds a callback. Fading the icon to 0 opacity then
            // forces spinning off, and raising it again lets spinning resume.
            UIElement.OpacityProperty.OverrideMetadata(
                  typeof(FontIcon),
                  new UIPropertyMetadata(1.0, new PropertyChangedCallback(OpacityChanged)));

        }

        /// <summary>
        /// Opacity changed event handler. Updates spin property value.
        /// </summary>
        /// <param name="d">Image</param>
        /// <param name="e">Event arguments</param>
        private static void OpacityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // SpinCoerceValue reads Opacity, so Spin must be coerced again whenever Opacity
            // changes.
            d.CoerceValue(FontIcon.SpinProperty);
        }

        /// <summary>
        /// foreground
        /// </summary>
        public System.Windows.Media.Brush Foreground
        {
            get
            {
                return (System.Windows.Media.Brush)GetValue(FontIcon.ForegroundProperty);
            }
            set
            {
                SetValue(FontIcon.ForegroundProperty, value);
            }
        }

        /// <summary>
        /// unicode
        /// </summary>
        public String Glyph
        {
            get
            {
                // Convert.ToString would turn null into an empty string. This check makes a null
                // Glyph read back as null.
                if (GetValue(FontIcon.GlyphProperty) != null)
                {
                    return Convert.ToString(GetValue(FontIcon.GlyphProperty));
                }
                return null;
            }
            set
            {
                SetValue(FontIcon.GlyphProperty, value);
            }
        }

        /// <summary>
        /// Font Family
        /// </summary>
        public System.Windows.Media.FontFamily FontFamily
        {
            get
            {
                return (System.Windows.Media.FontFamily)this.GetValue(FontFamilyProperty);
            }
            set
            {
                SetValue(FontIcon.FontFamilyProperty, value);
            }
        }

        /// <summary>
        /// Spin
        /// </summary>
        public Boolean Spin
        {
            get
            {
                return Convert.ToBoolean(GetValue(FontIcon.SpinProperty));
            }
            set
            {
                SetValue(FontIcon.SpinProperty, value);
            }
        }

        /// <summary>
        /// Spin property changed event handler. Determines whether spinning should
        /// begin or end by checking the new value of the Spinning property.
        /// </summary>
        /// <param name="d">FontIcon</param>
        /// <param name="e">Event arguments</param>
        private static void OnSpinPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FontIcon fontIcon = d as FontIcon;
            if(fontIcon == null)
            {
                return;
            }

            // NewValue is the coerced value. This also runs when visibility, opacity or a zero
            // duration turns Spin off, or lets a requested spin start again.
            if (Convert.ToBoolean(e.NewValue))
            {
                fontIcon.BeginSpin();
            }
            else
            {
                // Stop first, then apply the stored angle. RotationChanged ignores angles set
                // while spinning, so those only take effect here.
                fontIcon.StopSpin();
                fontIcon.SetRotation();
            }
        }

        /// <summary>
        /// Spin coerce callback. Only spin if visible.
        /// </summary>
        /// <param name="d">FontIcon</param>
        /// <param name="basevalue">Current value</param>
        /// <returns>Spin value</returns>
        private static Object SpinCoerceValue(DependencyObject d, object basevalue)
        {
            FontIcon fontIcon = (FontIcon)d;

            // Only the effective value is forced to false, and the requested value is kept. Later
            // coercion can then restore it: Spin set true while collapsed reads false, then true
            // once the icon is shown.
            if (!fontIcon.IsVisible || fontIcon.Opacity == 0 || fontIcon.SpinDuration == 0)
            {
                return false;
            }
            return basevalue;
        }

        /// <summary>
        /// spin
        /// </summary>
        public Double SpinDuration
        {
            get
            {
                return Convert.ToDouble(GetValue(FontIcon.SpinDurationProperty));
            }
            set
            {
                SetValue(FontIcon.SpinDurationProperty, value);
            }
        }

        /// <summary>
        /// Spin duration changed event handler. Restart spin animation only
        /// if we are spinning.
        /// </summary>
        /// <param name="d">FontIcon</param>
        /// <param name="e">Event arguments</param>
        private static void SpinDurationChanged(DependencyObject d,
                                                DependencyPropertyChangedEventArgs e)
        {
            FontIcon fontIcon = d as FontIcon;

            // SpinCoerceValue reads SpinDuration, so Spin must be coerced again here.
            d.CoerceValue(FontIcon.SpinProperty);

            // Only a running spin is restarted, so the new duration is used. An unchanged value
            // does nothing.
            if (fontIcon == null || !fontIcon.Spin || !(e.NewValue is double) || e.NewValue.Equals(e.OldValue))
            {
                return;
            }

            fontIcon.StopSpin();
            fontIcon.BeginSpin();
        }

        /// <summary>
        /// Spin duration coerce value callback. Ensures spinning value is never negative.
        /// </summary>
        /// <param name="d">FontIcon</param>
        /// <param name="value">Spin duration</param>
        /// <returns>Corrected spin duration</returns>
        private static Object SpinDurationCoerceValue(DependencyObject d, Object value)
        {
            // Negative durations become zero, e.g. -2 becomes 0. A zero duration makes
            // SpinCoerceValue return false the next time Spin is coerced.
            return ((double)value < 0 ? 0.0 : (value));
        }

        /// <summary>
        /// rotation
        /// </summary>
        public Double Rotation
        {
            get
            {
                return Convert.ToDouble(GetValue(FontIcon.RotationProperty));
            }
            set
            {
                SetValue(FontIcon.RotationProperty, value);
            }
        }

        /// <summary>
        /// Rotation changed event handler. Set rotation only if we are not spinning.
        /// </summary>
        /// <param name="d">FontIcon</param>
        /// <param name="e">Event arguments</param>
        private static void RotationChanged(DependencyObject d,
                                                DependencyPropertyChangedEventArgs e)
        {
            FontIcon fontIcon = d as FontIcon;

            // While spinning, the fixed angle is not applied. OnSpinPropertyChanged applies it
            // when spinning stops.
            if (fontIcon == null || fontIcon.Spin || !(e.NewValue is double) || e.NewValue.Equals(e.OldValue))
            {
                return;
            }

            fontIcon.SetRotation();
        }

        /// <summary>
        /// Rotation coerce value callback. Ensures that the angle is bound by 0 and 360
        /// </summary>
        /// <param name="d">FontIcon</param>
        /// <param name="value">Rotation angle</param>
        /// <returns>Corrected rotation angle</returns>
        private static Object RotationCoerceValue(DependencyObject d, Object value)
        {
            // The angle is clamped, not wrapped. For example, -30 becomes 0 and 400 becomes 360,
            // not 40.
            double rotation = (double)value;
            if (rotation < 0)
            {
                return 0.0;
            }
            if (rotation > 360)
            {
                return 360.0;
            }
            return (value);
        }

        /// <summary>
        /// flip orientation
        /// </summary>
        public FlipOrientation FlipOrientation
        {
            get
            {
                return (FlipOrientation)GetValue(FontIcon.FlipOrientationProperty);
            }
            set
            {
                SetValue(FontIcon.FlipOrientationProperty, value);
            }
        }

        /// <summary>
        /// Flip orientation changed event handler.
        /// </summary>
        /// <param name="d">FontIcon</param>
        /// <param name="e">Event arguments</param>
        private static void FlipOrientationChanged(DependencyObject d,
                                                DependencyPropertyChangedEventArgs e)
        {
            FontIcon fontIcon = d as FontIcon;

            if (fontIcon == null || !(e.NewValue is FlipOrientation) || e.NewValue.Equals(e.OldValue))
            {
                return;
            }

            fontIcon.SetFlipOrientation();
        }

        /// <summary>
        /// Create Font Icon
        /// </summary>
        public FontIcon()
        {
            // IsVisible is read-only and cannot be given a coerce callback here. So Spin is
            // coerced again on every visibility change.
            this.IsVisibleChanged += (s, a) => { CoerceValue(SpinProperty); };
        }


        /// <summary>
        /// current font typeface
        /// </summary>
        private System.Windows.Media.Typeface CurrentTypeface = null;

        /// <summary>
        /// selected font property changed, change image source by selected value(s)
        /// </summary>
        private static void OnSymbolPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FontIcon _fontIcon = d as FontIcon;
            if(_fontIcon == null)
            {
                return;
            }

            // The typeface is rebuilt only when the family differs. Glyph and foreground changes
            // reuse it. Style, weight and stretch are always Normal.
            if (_fontIcon.CurrentTypeface == null || _fontIcon.CurrentTypeface.FontFamily != _fontIcon.FontFamily)
            {
                _fontIcon.CurrentTypeface = new Typeface(_fontIcon.FontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            }

            // Runs only when Glyph, FontFamily or Foreground actually changes. Default values
            // raise no callback, so Source stays unset until one of them is set.
            _fontIcon.SetValue(Image.SourceProperty, CreateImageSource(_fontIcon.Glyph ?? String.Empty, _fontIcon.CurrentTypeface, _fontIcon.Foreground, 100d));
            
        }

        /// <summary>
        /// create image source (text to image)
        /// </summary>
        public static ImageSource CreateImageSource(String charIcon, Typeface typeFace, Brush foregroundBrush, double emSize = 100)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                // Text is laid out from the top-left corner with invariant culture, left to right,
                // at the given em size. The Image's Stretch then decides the shown size.
                drawingContext.DrawText(new FormattedText(charIcon, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeFace, emSize, foregroundBrush)
                { TextAlignment = TextAlignment.Left }
                    , new Point(0, 0));
            }
            // The result stays a vector drawing, so scaling it does not pixelate the glyph.
            return new DrawingImage(drawingVisual.Drawing);
        }

    }
}
