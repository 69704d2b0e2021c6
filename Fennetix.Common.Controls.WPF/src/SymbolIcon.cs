/*
 * Renders a single glyph as a vector image: three enum-typed symbol properties each map to a
 * character code and one of three bundled fonts, and OnSymbolPropertyChanged draws the chosen one
 * into a DrawingImage that becomes the Image's Source. Symbol3 wins over Symbol2, which wins over
 * Symbol, and Foreground, which can be inherited from ancestors, supplies the brush. Spin,
 * Rotation and FlipOrientation hand off to BeginSpin, StopSpin, SetRotation and
 * SetFlipOrientation. Spin is coerced to false while the icon is hidden, fully transparent or has
 * a zero SpinDuration, and is coerced again on visibility and opacity changes so spinning pauses
 * and resumes with them.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Fennetix.Common.Controls.WPF
{
    /// <summary>
    /// Provides symbol icon functions.
    /// </summary>
    public class SymbolIcon : Image, ISpinable, IRotatable, IFlippable
    {
        /// <summary>
        /// Static initializers run in textual order before the static constructor, so each
        /// FontFamily must stay declared above the Typeface built from it; reversed, the Typeface
        /// would be built from a field not yet assigned.
        /// </summary>
        private static readonly System.Windows.Media.FontFamily SegoeMDL2AssetsFontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/Fennetix.Common.Controls.WPF;component/Assets/Fonts/"), "./#Segoe MDL2 Assets");
        /// <summary>
        /// OnSymbolPropertyChanged uses only these three shared Typeface fields, so switching
        /// symbols never allocates a new Typeface.
        /// </summary>
        private static readonly System.Windows.Media.Typeface SegoeMDL2AssetsTypeface = new System.Windows.Media.Typeface(SegoeMDL2AssetsFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        private static readonly System.Windows.Media.FontFamily SegoeUISymbolFontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/Fennetix.Common.Controls.WPF;component/Assets/Fonts/"), "./#Segoe UI Symbol");
        private static readonly System.Windows.Media.Typeface SegoeUISymbolTypeface = new System.Windows.Media.Typeface(SegoeUISymbolFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        private static readonly System.Windows.Media.FontFamily FontAwesomeFontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/Fennetix.Common.Controls.WPF;component/Assets/Fonts/"), "./#FontAwesome");
        private static readonly System.Windows.Media.Typeface FontAwesomeTypeface = new System.Windows.Media.Typeface(FontAwesomeFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        /// <summary>
        /// symbol property
        /// </summary>
        public static readonly DependencyProperty SymbolProperty =
            DependencyProperty.Register("Symbol", typeof(Symbol), typeof(SymbolIcon),
                new PropertyMetadata(Symbol.None, new PropertyChangedCallback(OnSymbolPropertyChanged)));
        /// <summary>
        /// At its default None, Symbol2 leaves the choice to Symbol; any other value is drawn with
        /// the Segoe UI Symbol typeface unless Symbol3 is also set.
        /// </summary>
        public static readonly DependencyProperty Symbol2Property =
            DependencyProperty.Register("Symbol2", typeof(SegoeUISymbol), typeof(SymbolIcon),
                new PropertyMetadata(SegoeUISymbol.None, new PropertyChangedCallback(OnSymbolPropertyChanged)));
        /// <summary>
        /// Highest priority: when not None, its numeric value is drawn with the FontAwesome
        /// typeface and Symbol and Symbol2 are ignored.
        /// </summary>
        public static readonly DependencyProperty Symbol3Property =
            DependencyProperty.Register("Symbol3", typeof(FontAwesomeSymbol), typeof(SymbolIcon),
                new PropertyMetadata(FontAwesomeSymbol.None, new PropertyChangedCallback(OnSymbolPropertyChanged)));

        /// <summary>
        /// foreground property
        /// </summary>
        public new static readonly DependencyProperty ForegroundProperty =
                    TextElement.ForegroundProperty.AddOwner(typeof(SymbolIcon),
                        new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.Inherits, new PropertyChangedCallback(OnSymbolPropertyChanged)));

        /// <summary>
        /// Spin property
        /// </summary>
        public static readonly DependencyProperty SpinProperty =
            DependencyProperty.Register("Spin", typeof(Boolean), typeof(SymbolIcon),
                new PropertyMetadata(false, new PropertyChangedCallback(OnSpinPropertyChanged), new CoerceValueCallback(SpinCoerceValue)));

        /// <summary>
        /// Spin duration property
        /// </summary>
        public static readonly DependencyProperty SpinDurationProperty =
            DependencyProperty.Register("SpinDuration", typeof(Double), typeof(SymbolIcon),
                new PropertyMetadata(1.0, new PropertyChangedCallback(SpinDurationChanged), new CoerceValueCallback(SpinDurationCoerceValue)));

        /// <summary>
        /// rotation property
        /// </summary>
        public static readonly DependencyProperty RotationProperty =
            DependencyProperty.Register("Rotation", typeof(Double), typeof(SymbolIcon),
                new PropertyMetadata(0.0, new PropertyChangedCallback(RotationChanged), new CoerceValueCallback(RotationCoerceValue)));

        /// <summary>
        /// Flip orientation property
        /// </summary>
        public static readonly DependencyProperty FlipOrientationProperty =
            DependencyProperty.Register("FlipOrientation", typeof(FlipOrientation), typeof(SymbolIcon),
                new PropertyMetadata(FlipOrientation.Normal, new PropertyChangedCallback(FlipOrientationChanged)));

        /// <summary>
        /// static constructor
        /// </summary>
        static SymbolIcon()
        {
            // The overridden metadata applies to SymbolIcon only and adds OpacityChanged, so a
            // change of Opacity to or from 0 re-runs SpinCoerceValue.
            UIElement.OpacityProperty.OverrideMetadata(
                  typeof(SymbolIcon),
                  new UIPropertyMetadata(1.0, new PropertyChangedCallback(OpacityChanged)));

        }

        /// <summary>
        /// Opacity changed event handler. Updates spin property value.
        /// </summary>
        /// <param name="d">Image</param>
        /// <param name="e">Event arguments</param>
        private static void OpacityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Re-coercion lets SpinCoerceValue see the new Opacity: at 0 it reports false and
            // spinning stops; back above 0 the requested Spin value is restored.
            d.CoerceValue(SpinProperty);
        }

        /// <summary>
        /// foreground
        /// </summary>
        public new Brush Foreground
        {
            get
            {
                // Returns the effective value, which may be inherited through
                // TextElement.Foreground from an ancestor such as an enclosing Control; it is
                // Black only when nothing is set or inherited.
                return (Brush)GetValue(ForegroundProperty);
            }
            set
            {
                // Any change, local or inherited, runs OnSymbolPropertyChanged and rebuilds the
                // image with the new brush.
                SetValue(ForegroundProperty, value);
            }
        }

        /// <summary>
        /// selected symbol
        /// </summary>
        public Symbol Symbol
        {
            get
            {
                return ((Symbol)GetValue(SymbolProperty));
            }
            set
            {
                // Setting Symbol rebuilds the image, but its glyph only shows while Symbol2 and
                // Symbol3 are both None.
                SetValue(SymbolProperty, value);
            }
        }
        /// <summary>
        /// selected symbol
        /// </summary>
        public SegoeUISymbol Symbol2
        {
            get
            {
                return ((SegoeUISymbol)GetValue(Symbol2Property));
            }
            set
            {
                SetValue(Symbol2Property, value);
            }
        }
        /// <summary>
        /// selected symbol
        /// </summary>
        public FontAwesomeSymbol Symbol3
        {
            get
            {
                return ((FontAwesomeSymbol)GetValue(Symbol3Property));
            }
            set
            {
                // A value other than None here hides whatever Symbol and Symbol2 hold.
                SetValue(Symbol3Property, value);
            }
        }

        /// <summary>
        /// Spin
        /// </summary>
        public Boolean Spin
        {
            get
            {
                // Returns the coerced value, so this can read false while the requested value is
                // true because the icon is hidden, transparent or has a zero duration.
                return Convert.ToBoolean(GetValue(SpinProperty));
            }
            set
            {
                SetValue(SpinProperty, value);
            }
        }

        /// <summary>
        /// Spin property changed event handler. Determines whether spinning should
        /// begin or end by checking the new value of the Spinning property.
        /// </summary>
        /// <param name="d">SymbolIcon</param>
        /// <param name="e">Event arguments</param>
        private static void OnSpinPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SymbolIcon symbolIcon = d as SymbolIcon;
            if (symbolIcon == null)
            {
                return;
            }

            // e.NewValue is the coerced value, so hiding the icon arrives here as false just as
            // clearing Spin does.
            if (Convert.ToBoolean(e.NewValue))
            {
                symbolIcon.BeginSpin();
            }
            else
            {
                symbolIcon.StopSpin();
                // RotationChanged skips angle changes made while spinning, so SetRotation runs
                // after StopSpin to apply the current Rotation.
                symbolIcon.SetRotation();
            }
        }

        /// <summary>
        /// Spin coerce callback. Only spin if visible.
        /// </summary>
        /// <param name="d">SymbolIcon</param>
        /// <param name="basevalue">Current value</param>
        /// <returns>Spin value</returns>
        private static Object SpinCoerceValue(DependencyObject d, object basevalue)
        {
            // A direct cast rather than 'as': this callback is registered only on SymbolIcon's
            // SpinProperty.
            SymbolIcon fontIcon = (SymbolIcon)d;

            // IsVisible also turns false when an ancestor is hidden, so collapsing a parent pauses
            // spinning too; only an Opacity of exactly 0 counts, 0.01 does not.
            if (!fontIcon.IsVisible || fontIcon.Opacity == 0 || fontIcon.SpinDuration == 0)
            {
                return false;
            }
            // basevalue is the requested Spin, so once the conditions clear, re-coercion restores
            // what the caller set.
            return basevalue;
        }

        /// <summary>
        /// spin
        /// </summary>
        public Double SpinDuration
        {
            get
            {
                return Convert.ToDouble(GetValue(SpinDurationProperty));
            }
            set
            {
                SetValue(SpinDurationProperty, value);
            }
        }

        /// <summary>
        /// Spin duration changed event handler. Restart spin animation only
        /// if we are spinning.
        /// </summary>
        /// <param name="d">SymbolIcon</param>
        /// <param name="e">Event arguments</param>
        private static void SpinDurationChanged(DependencyObject d,
                                                DependencyPropertyChangedEventArgs e)
        {
            SymbolIcon symbolIcon = d as SymbolIcon;
            // A restart is only needed while spinning and only when the duration really changed; a
            // change on a still icon needs nothing here.
            if (symbolIcon == null || !symbolIcon.Spin || !(e.NewValue is double) || e.NewValue.Equals(e.OldValue))
            {
                return;
            }

            // The spin is restarted as StopSpin then BeginSpin, so Spin stays true throughout.
            symbolIcon.StopSpin();
            symbolIcon.BeginSpin();
        }

        /// <summary>
        /// Spin duration coerce value callback. Ensures spinning value is never negative.
        /// </summary>
        /// <param name="d">SymbolIcon</param>
        /// <param name="value">Spin duration</param>
        /// <returns>Corrected spin duration</returns>
        private static Object SpinDurationCoerceValue(DependencyObject d, Object value)
        {
            // Clamps rather than rejects: -2 becomes 0.0, and a zero duration makes
            // SpinCoerceValue report false the next time Spin is coerced; positive values pass
            // through unchanged.
            return ((double)value < 0 ? 0.0 : (value));
        }

        /// <summary>
        /// rotation
        /// </summary>
        public Double Rotation
        {
            get
            {
                return Convert.ToDouble(GetValue(RotationProperty));
            }
            set
            {
                SetValue(RotationProperty, value);
            }
        }

        /// <summary>
        /// Rotation changed event handler. Set rotation only if we are not spinning.
        /// </summary>
        /// <param name="d">SymbolIcon</param>
        /// <param name="e">Event arguments</param>
        private static void RotationChanged(DependencyObject d,
                                                DependencyPropertyChangedEventArgs e)
        {
            SymbolIcon symbolIcon = d as SymbolIcon;

            // Also returns when the coerced angle matches the old one, for example setting 400
            // when Rotation is already 360.
            if (symbolIcon == null || symbolIcon.Spin || !(e.NewValue is double) || e.NewValue.Equals(e.OldValue))
            {
                return;
            }

            symbolIcon.SetRotation();
        }

        /// <summary>
        /// Rotation coerce value callback. Ensures that the angle is bound by 0 and 360
        /// </summary>
        /// <param name="d">SymbolIcon</param>
        /// <param name="value">Rotation angle</param>
        /// <returns>Corrected rotation angle</returns>
        private static Object RotationCoerceValue(DependencyObject d, Object value)
        {
            // Clamps rather than wraps: -30 becomes 0.0 and 450 becomes 360.0, not 90; 90 passes
            // through unchanged.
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
                return (FlipOrientation)GetValue(FlipOrientationProperty);
            }
            set
            {
                SetValue(FlipOrientationProperty, value);
            }
        }

        /// <summary>
        /// Flip orientation changed event handler.
        /// </summary>
        /// <param name="d">SymbolIcon</param>
        /// <param name="e">Event arguments</param>
        private static void FlipOrientationChanged(DependencyObject d,
                                                DependencyPropertyChangedEventArgs e)
        {
            SymbolIcon symbolIcon = d as SymbolIcon;

            // Setting the orientation the icon already has does not call SetFlipOrientation again.
            if (symbolIcon == null || !(e.NewValue is FlipOrientation) || e.NewValue.Equals(e.OldValue))
            {
                return;
            }

            symbolIcon.SetFlipOrientation();
        }

        /// <summary>
        /// Create Symbol Icon
        /// </summary>
        public SymbolIcon()
        {
            // Visibility changes do not re-run Spin's coercion by themselves, so this handler
            // re-coerces Spin whenever IsVisible flips, pausing or resuming the spin.
            this.IsVisibleChanged += (s, a) => { CoerceValue(SpinProperty); };
        }

        /// <summary>
        /// selected symbol property changed, change image source by selected value(s)
        /// </summary>
        private static void OnSymbolPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Shared callback for Symbol, Symbol2, Symbol3 and Foreground; it reads all current
            // values rather than e.NewValue, so the result does not depend on which property
            // changed or on the order they were set.
            SymbolIcon symbolIcon = d as SymbolIcon;
            
            if (symbolIcon == null)
            {
                return;
            }

            // This callback runs only when one of those properties changes, so an icon left
            // entirely at its defaults keeps whatever Source it had.
            int _icon = 0;
            Typeface _typeFace = null;

            // Priority order is Symbol3, then Symbol2, then Symbol; with Symbol3 and Symbol2 both
            // set, only the FontAwesome glyph is drawn.
            if(symbolIcon.Symbol3 != FontAwesomeSymbol.None)
            {
                _icon = (int)symbolIcon.Symbol3;
                _typeFace = FontAwesomeTypeface;
            }
            else if (symbolIcon.Symbol2 != SegoeUISymbol.None)
            {
                _icon = (int)symbolIcon.Symbol2;
                _typeFace = SegoeUISymbolTypeface;
            }
            else{
                // Fallback even when Symbol is None, so that enum value's number is still passed
                // to CreateImageSource.
                _icon = (int)symbolIcon.Symbol;
                _typeFace = SegoeMDL2AssetsTypeface;
            }

            // Source is set as a local value, replacing any Source set earlier in markup or code.
            symbolIcon.SetValue(Image.SourceProperty, CreateImageSource(_icon, _typeFace, symbolIcon.Foreground));
        }

        /// <summary>
        /// create image source (text to image)
        /// </summary>
        /// <param name="icon">Unicode code point of the icon</param>
        /// <param name="typeFace">Typeface to draw with</param>
        /// <param name="foregroundBrush">Brush to draw with</param>
        /// <param name="emSize">Font size</param>
        /// <returns>Drawn image</returns>
        public static ImageSource CreateImageSource(int icon, Typeface typeFace, Brush foregroundBrush, double emSize = 100)
        {
            // ConvertFromUtf32 yields one char up to 0xFFFF and a surrogate pair above; it throws
            // ArgumentOutOfRangeException for negatives, values above 0x10FFFF or surrogate-range
            // values, so such an enum value fails here.
            var charIcon = Char.ConvertFromUtf32(icon);
            DrawingVisual drawingVisual = new DrawingVisual();
            // Closing the context at the end of the using block commits the drawn content, so
            // Drawing is read only after it.
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                // Text is drawn at emSize from the origin; DrawingImage is vector, so the Image
                // can stretch it to its layout size without pixelation.
                drawingContext.DrawText(new FormattedText(charIcon, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeFace, emSize, foregroundBrush)
                { TextAlignment = TextAlignment.Left }
                    , new Point(0, 0));
            }
            return new DrawingImage(drawingVisual.Drawing);
        }
    }
}
