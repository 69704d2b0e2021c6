/*
 * Code-behind for the add form of a flute definition adjustment in a Fefco box's inner editable
 * list. The view model gets the generic inner list view model, typed by the adjustment model and
 * its database entity, and also the model being added.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;


namespace ERP.Core.UserControls.FefcoBoxesFluteDefinitionAdjustments
{
    /// <summary>
    /// Lógica de interacción para FefcoBoxFluteDefinitionAdjustmentAdd.xaml
    /// </summary>
    public partial class FefcoBoxFluteDefinitionAdjustmentAdd : UserControl, DynaUserControl
    {
        public FefcoBoxFluteDefinitionAdjustmentAdd()
        {
            InitializeComponent();

        }

        public FefcoBoxFluteDefinitionAdjustmentAdd(BaseInnerEditableListViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment> innerEditableListViewModel, FefcoBoxFluteDefinitionAdjustmentModel entityModel)
        {
            DataContext = new FefcoBoxFluteDefinitionAdjustmentAddViewModel(innerEditableListViewModel, entityModel);

            InitializeComponent();
        }
    }
}
