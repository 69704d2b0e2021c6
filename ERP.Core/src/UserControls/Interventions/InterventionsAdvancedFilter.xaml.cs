using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

using System.Windows.Controls;

namespace ERP.Core.UserControls.Interventions
{
    /// <summary>
    /// InterventionsAdvancedFilter
    /// </summary>
    public partial class InterventionsAdvancedFilter : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionsAdvancedFilter"/> class.
        /// </summary>
        public InterventionsAdvancedFilter()
        {
            // Parameterless form attaches no view model; the filter stays unbound unless the
            // caller or parent supplies a DataContext.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionsAdvancedFilter"/> class.
        /// </summary>
        /// <param name="searchViewModel">The models search view model.</param>
        public InterventionsAdvancedFilter(BaseFilterViewModel<InterventionModel, Intervention> searchViewModel)
        {
            // The filter view model wraps the passed search view model, so the filter acts on that
            // shared search rather than on a fresh one.
            DataContext = new InterventionsAdvancedFilterViewModel(searchViewModel);

            // Runs after DataContext is set so the filter fields bind straight to the wrapping
            // view model when the layout loads.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
