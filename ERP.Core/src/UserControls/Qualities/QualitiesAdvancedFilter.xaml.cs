/*
 * Code-behind for the advanced quality filter. The parameterless constructor only builds the XAML.
 * The other constructor wraps the parent search view model in a QualitiesAdvancedFilterViewModel.
 */
namespace ERP.Core.UserControls.Qualities
{
    using System.Windows.Controls;

    using ERP.Core.ViewModels;
    using ERP.Database;

    using Models;

    /// <summary>
    /// Lógica de interacción para QualitiesAdvancedFilter.xaml
    /// </summary>
    public partial class QualitiesAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so the control takes it from whatever element it is placed in.
        /// </summary>
        public QualitiesAdvancedFilter()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor de formulario
        /// </summary>
        /// <param name="searchViewModel">ViewModel padre</param>
        public QualitiesAdvancedFilter(BaseFilterViewModel<QualityModel, Quality> searchViewModel, bool isFromPickings = false)
        {
            // Assigned before InitializeComponent so XAML bindings resolve against the view model
            // as soon as they are created.
            this.DataContext = new QualitiesAdvancedFilterViewModel(searchViewModel);
            this.InitializeComponent();
        }
    }
}
