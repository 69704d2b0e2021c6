/*
 * Add view for flute machine catalog costs. Its DataContext is a
 * FluteMachineCatalogCostAddViewModel built from the inner editable list view model and a cost
 * model. The parameterless constructor sets no DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteMachineCatalogCosts
{
    /// <summary>
    /// Logica di interazione per FluteMachineCatalogCostAdd.xaml
    /// </summary>
    public partial class FluteMachineCatalogCostAdd : UserControl, DynaUserControl
    {
        public FluteMachineCatalogCostAdd()
        {
            InitializeComponent();
        }

        public FluteMachineCatalogCostAdd(FluteMachineCatalogCostsInnerEditableListViewModel innerEditableListViewModel, FluteMachineCatalogCostModel model)
        {
            // The inner list view model is passed on to the add view model together with the
            // model.
            DataContext = new FluteMachineCatalogCostAddViewModel(innerEditableListViewModel, model);

            InitializeComponent();
        }
    }
}
