/*
 * Advanced-filter view model for paper type catalogs. It hands its filter view model to the base
 * class and also keeps a typed reference to it. Whenever the current culture changes, it raises a
 * blanket property-change notification.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels
{
    public class PaperTypeCatalogsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<PaperTypeCatalogModel, PaperTypeCatalog>
    {
        //
        // FIELDS
        //

        PaperTypeCatalogsFilterViewModel _searchViewModel;
        DynaWindow                       _window;

        //
        // PROPERTIES
        //

        public PaperTypeCatalogsFilterViewModel SearchViewModel
        {
            get => _searchViewModel;

            set
            {
                _searchViewModel = value;
                NotifyPropertyChanged("SearchViewModel");
            }
        }

        public DynaWindow window
        {
            get => _window;

            set
            {
                _window = value;
                NotifyPropertyChanged("window");
            }
        }

        //
        // CONSTRUCTORS
        //

        public PaperTypeCatalogsAdvancedFilterViewModel(PaperTypeCatalogsFilterViewModel searchViewModel) : base(searchViewModel)
        {
            SearchViewModel = searchViewModel;
        }

        //
        // METHODS
        //

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // An empty property name is the data-binding convention for "all properties changed",
            // so every bound label re-reads its text in the new culture.
            NotifyPropertyChanged("");
        }
    }
}
