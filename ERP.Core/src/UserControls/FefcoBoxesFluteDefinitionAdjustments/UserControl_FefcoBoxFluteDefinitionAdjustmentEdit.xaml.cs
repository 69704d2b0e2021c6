/*
 * Code-behind for the edit form of a Fefco box flute definition adjustment. As with check list
 * rows, it receives the inner list view model and the entity model itself rather than an id. The
 * parameterless constructor leaves DataContext to inheritance from the parent.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;


namespace ERP.Core.UserControls.FefcoBoxesFluteDefinitionAdjustments
{
    /// <summary>
    /// Lógica de interacción para FefcoBoxFluteDefinitionAdjustmentEdit.xaml
    /// </summary>
    public partial class FefcoBoxFluteDefinitionAdjustmentEdit : UserControl, DynaUserControl
    {
        public FefcoBoxFluteDefinitionAdjustmentEdit()
        {
            InitializeComponent();

        }

        public FefcoBoxFluteDefinitionAdjustmentEdit(BaseInnerEditableListViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment> innerEditableListViewModel, FefcoBoxFluteDefinitionAdjustmentModel entityModel)
        {
            DataContext = new FefcoBoxFluteDefinitionAdjustmentEditViewModel(innerEditableListViewModel, entityModel);

            InitializeComponent();
        }
    }
}
