/*
 * Code-behind for the DOLE importer control. It gives each instance a fresh view model of its own
 * and then loads the markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaConnect.DOLE
{
    /// <summary>
    /// Interaction logic for DOLEImporter.xaml
    /// </summary>
    public partial class DOLEImporter : UserControl
    {
        public DOLEImporter()
        {
            // Each control builds its own view model, so two importers never share state through
            // it.
            DataContext = new DOLEImporterViewModel();
            InitializeComponent();
        }
    }
}
