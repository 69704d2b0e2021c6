/*
 * WPF code-behind with two constructors. The parameterless one only loads the XAML, while the
 * other first sets the DataContext to a SheetsCatalogCrystalExporterViewModel built from the given
 * list of integer ids.
 */
namespace ERP.Core.UserControls.SheetsCatalogsView
{
    using ERP.Core.ViewSheetsCatalogItems;
    using Infralution.Localization.Wpf;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Lógica de interacción para SheetsCatalogCrystalExporter.xaml
    /// </summary>
    public partial class SheetsCatalogCrystalExporter : UserControl, DynaUserControl
    {
        public SheetsCatalogCrystalExporter()
        {
            InitializeComponent();
        }

        public SheetsCatalogCrystalExporter(System.Collections.Generic.List<int> ids)
        {
            // The view model is assigned before InitializeComponent, so bindings created while the
            // XAML loads already find it.
            this.DataContext = new SheetsCatalogCrystalExporterViewModel(ids);
            InitializeComponent();
        }
    }
}
