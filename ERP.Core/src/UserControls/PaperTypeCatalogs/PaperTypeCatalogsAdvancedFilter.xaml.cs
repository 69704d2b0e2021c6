/*
 * Code-behind for the advanced filter panel of the paper type catalogs list, with a parameterless
 * constructor and another that wraps a filter view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PaperTypeCatalogs;

namespace ERP.Core.UserControls.PaperTypeCatalogs
{
    /// <summary>
    /// Interaction logic for PaperTypeCatalogsAdvancedFilter.xaml
    /// </summary>
    public partial class PaperTypeCatalogsAdvancedFilter : UserControl, DynaUserControl
    {
        public PaperTypeCatalogsAdvancedFilter()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The base filter view model is narrowed with an as cast; if it is not a
        /// PaperTypeCatalogsFilterViewModel, the cast yields null and null is what the advanced
        /// filter view model receives.
        /// </summary>
        public PaperTypeCatalogsAdvancedFilter(BaseFilterViewModel<Core.Models.PaperTypeCatalogModel, Database.PaperTypeCatalog> searchViewModel)
        {
            this.DataContext = new PaperTypeCatalogsAdvancedFilterViewModel(searchViewModel as PaperTypeCatalogsFilterViewModel);
            InitializeComponent();
        }
    }
}
