using System.Windows.Controls;
using ERP.Core.BaseWindows.Styles.Components;
using ERP.Core.Models;
using ERP.Core.Resources.Extensions;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.Extensions;
using ERP.Core.ViewModels.FluteCatalogCosts;
using ERP.Database;
using ERP.Database.Interfaces;
using ERP.Domain;
using ERP.Domain.DomainObjects;
using Humanizer;

namespace ERP.Core.UserControls.FluteMachineCatalogCosts
{
    /// <summary>
    /// Interaction logic for FluteMachineCatalogCostsBulkAdd.xaml
    /// </summary>
    public partial class FluteMachineCatalogCostsBulkAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Only the XAML is loaded here; DataContext comes from the parent.
        /// </summary>
        public FluteMachineCatalogCostsBulkAdd()
        {
            InitializeComponent();
        }
    }
}
