// Stand-in for WPFLocalizeExtension (not on NuGet here): the attached properties its XAML sets, naming the culture and the resource dictionary to read texts from.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Engine")]
[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Providers")]

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary : DependencyObject
    {
        public static readonly DependencyProperty DesignCultureProperty = DependencyProperty.RegisterAttached(
            "DesignCulture", typeof(string), typeof(LocalizeDictionary), new PropertyMetadata(null));

        public static string GetDesignCulture(DependencyObject element) => (string)element.GetValue(DesignCultureProperty);

        public static void SetDesignCulture(DependencyObject element, string value) => element.SetValue(DesignCultureProperty, value);
    }
}

namespace WPFLocalizeExtension.Providers
{
    public class ResxLocalizationProvider : DependencyObject
    {
        /// <summary>
        /// Both names are only stored here and no texts are read through them. WPFLocalizeExtension
        /// uses them to find the resource dictionary that localized texts come from.
        /// </summary>
        public static readonly DependencyProperty DefaultAssemblyProperty = DependencyProperty.RegisterAttached(
            "DefaultAssembly", typeof(string), typeof(ResxLocalizationProvider), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty DefaultDictionaryProperty = DependencyProperty.RegisterAttached(
            "DefaultDictionary", typeof(string), typeof(ResxLocalizationProvider), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetDefaultAssembly(DependencyObject element) => (string)element.GetValue(DefaultAssemblyProperty);

        public static void SetDefaultAssembly(DependencyObject element, string value) => element.SetValue(DefaultAssemblyProperty, value);

        public static string GetDefaultDictionary(DependencyObject element) => (string)element.GetValue(DefaultDictionaryProperty);

        public static void SetDefaultDictionary(DependencyObject element, string value) => element.SetValue(DefaultDictionaryProperty, value);
    }
}
