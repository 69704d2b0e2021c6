// Stand-in for MaterialDesignThemes, which NuGet does not serve here: the XAML namespace its markup uses.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]
