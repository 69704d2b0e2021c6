/*
 * Edit view for flute machine catalog costs. Its DataContext is a
 * FluteMachineCatalogCostEditViewModel built from the inner editable list view model and a cost
 * model. The parameterless constructor sets no DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteMachineCatalogCosts
{
    /// <summary>
    /// Logica di interazione per FluteMachineCatalogCostEdit.xaml
    /// </summary>
    public partial class FluteMachineCatalogCostEdit : UserControl, DynaUserControl
    {
        public FluteMachineCatalogCostEdit()
        {
            InitializeComponent();
        }

        public FluteMachineCatalogCostEdit(FluteMachineCatalogCostsInnerEditableListViewModel innerEditableListViewModel, FluteMachineCatalogCostModel model)
        {
            // This edit view receives the whole model, not an id as the bank and finishing edit
            // views do.
            DataContext = new FluteMachineCatalogCostEditViewModel(innerEditableListViewModel, model);

            InitializeComponent();
        }
    }
}
