/*
 * Bulk-add panel for flute machine catalog costs whose code-behind only loads its XAML; it sets no
 * DataContext, so bindings depend on what the XAML or parent element supplies.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Database;
using ERP.Domain;
using Humanizer;

namespace ERP.Core.UserControls.FluteMachineCatalogCosts
{
    /// <summary>
    /// Interaction logic for FluteMachineCatalogCostsBulkAdd.xaml
    /// </summary>
    public partial class FluteMachineCatalogCostsBulkAdd : UserControl, DynaUserControl
    {
        public FluteMachineCatalogCostsBulkAdd()
        {
            InitializeComponent();
        }
    }
}
