/*
 * Code-behind for an advanced filter control that builds its own view model on top of an existing
 * search filter view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.RecalculateConaiWeights;
using ERP.Database;

namespace ERP.Core.UserControls.RecalculateConaiWeights
{
    /// <summary>
    /// Lógica de interacción para RecalculateConaiWeightsAdvancedFilter.xaml
    /// </summary>
    public partial class RecalculateConaiWeightsAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// This constructor leaves DataContext unset.
        /// </summary>
        public RecalculateConaiWeightsAdvancedFilter()
        {
            InitializeComponent();
        }

        public RecalculateConaiWeightsAdvancedFilter(BaseFilterViewModel<Models.BomModel, Bom> searchViewModel)
        {
            // The as cast yields null when the given filter is not a
            // RecalculateConaiWeightsFilterViewModel, and that null is what the new view model
            // receives.
            DataContext = new RecalculateConaiWeightsAdvancedFilterViewModel(searchViewModel as RecalculateConaiWeightsFilterViewModel);
            InitializeComponent();
        }
    }
}
