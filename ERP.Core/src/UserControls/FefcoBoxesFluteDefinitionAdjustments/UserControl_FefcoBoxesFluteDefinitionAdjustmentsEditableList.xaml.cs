/*
 * List control for flute definition adjustments with no view model of its own. The bindings in its
 * markup use the DataContext inherited from the parent element.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Styles.Components.Grids;

namespace ERP.Core.UserControls.FefcoBoxesFluteDefinitionAdjustments
{
    /// <summary>
    /// Lógica de interacción para FefcoBoxesFluteDefinitionAdjustmentsEditableList.xaml
    /// </summary>
    public partial class FefcoBoxesFluteDefinitionAdjustmentsEditableList : UserControl, DynaUserControl
    {
        public FefcoBoxesFluteDefinitionAdjustmentsEditableList()
        {
            InitializeComponent();
        }
    }
}
