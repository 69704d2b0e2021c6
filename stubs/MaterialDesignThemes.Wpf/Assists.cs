// Stand-in for the MaterialDesignThemes assist properties, which NuGet does not serve here: attached properties that hold what the XAML sets.
using System.Windows;

namespace MaterialDesignThemes.Wpf
{
    public static class HintAssist
    {
        public static readonly DependencyProperty HintProperty = DependencyProperty.RegisterAttached(
            "Hint", typeof(object), typeof(HintAssist), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty IsFloatingProperty = DependencyProperty.RegisterAttached(
            "IsFloating", typeof(bool), typeof(HintAssist), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty HelperTextProperty = DependencyProperty.RegisterAttached(
            "HelperText", typeof(string), typeof(HintAssist), new PropertyMetadata(null));

        public static readonly DependencyProperty HelperTextFontSizeProperty = DependencyProperty.RegisterAttached(
            "HelperTextFontSize", typeof(double), typeof(HintAssist), new PropertyMetadata(10.0));

        public static object GetHint(DependencyObject element) => element.GetValue(HintProperty);
        public static void SetHint(DependencyObject element, object value) => element.SetValue(HintProperty, value);
        public static bool GetIsFloating(DependencyObject element) => (bool)element.GetValue(IsFloatingProperty);
        public static void SetIsFloating(DependencyObject element, bool value) => element.SetValue(IsFloatingProperty, value);
        public static string GetHelperText(DependencyObject element) => (string)element.GetValue(HelperTextProperty);
        public static void SetHelperText(DependencyObject element, string value) => element.SetValue(HelperTextProperty, value);
        public static double GetHelperTextFontSize(DependencyObject element) => (double)element.GetValue(HelperTextFontSizeProperty);
        public static void SetHelperTextFontSize(DependencyObject element, double value) => element.SetValue(HelperTextFontSizeProperty, value);
    }

    public static class ComboBoxAssist
    {
        public static readonly DependencyProperty ClassicModeProperty = DependencyProperty.RegisterAttached(
            "ClassicMode", typeof(bool), typeof(ComboBoxAssist), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowSelectedItemProperty = DependencyProperty.RegisterAttached(
            "ShowSelectedItem", typeof(bool), typeof(ComboBoxAssist), new PropertyMetadata(true));

        public static bool GetClassicMode(DependencyObject element) => (bool)element.GetValue(ClassicModeProperty);
        public static void SetClassicMode(DependencyObject element, bool value) => element.SetValue(ClassicModeProperty, value);
        public static bool GetShowSelectedItem(DependencyObject element) => (bool)element.GetValue(ShowSelectedItemProperty);
        public static void SetShowSelectedItem(DependencyObject element, bool value) => element.SetValue(ShowSelectedItemProperty, value);
    }

    public static class TextFieldAssist
    {
        public static readonly DependencyProperty HasClearButtonProperty = DependencyProperty.RegisterAttached(
            "HasClearButton", typeof(bool), typeof(TextFieldAssist), new PropertyMetadata(false));

        public static bool GetHasClearButton(DependencyObject element) => (bool)element.GetValue(HasClearButtonProperty);
        public static void SetHasClearButton(DependencyObject element, bool value) => element.SetValue(HasClearButtonProperty, value);
    }

    public enum ShadowDepth
    {
        /// <summary>
        /// Only the first two depths exist here, while MaterialDesignThemes' ShadowDepth runs from
        /// Depth0 to Depth5.
        /// </summary>
        Depth0, Depth1,
    }

    public static class ShadowAssist
    {
        public static readonly DependencyProperty ShadowDepthProperty = DependencyProperty.RegisterAttached(
            "ShadowDepth", typeof(ShadowDepth), typeof(ShadowAssist), new PropertyMetadata(ShadowDepth.Depth0));

        public static ShadowDepth GetShadowDepth(DependencyObject element) => (ShadowDepth)element.GetValue(ShadowDepthProperty);
        public static void SetShadowDepth(DependencyObject element, ShadowDepth value) => element.SetValue(ShadowDepthProperty, value);
    }

    public enum ColorZoneMode
    {
        /// <summary>
        /// Only two modes exist here, while MaterialDesignThemes' ColorZoneMode also has Inverted,
        /// PrimaryMid, PrimaryDark, Accent, Light, Dark and Custom.
        /// </summary>
        Standard, PrimaryLight,
    }

    public static class ColorZoneAssist
    {
        public static readonly DependencyProperty ModeProperty = DependencyProperty.RegisterAttached(
            "Mode", typeof(ColorZoneMode), typeof(ColorZoneAssist), new PropertyMetadata(ColorZoneMode.Standard));

        public static ColorZoneMode GetMode(DependencyObject element) => (ColorZoneMode)element.GetValue(ModeProperty);
        public static void SetMode(DependencyObject element, ColorZoneMode value) => element.SetValue(ModeProperty, value);
    }
}
