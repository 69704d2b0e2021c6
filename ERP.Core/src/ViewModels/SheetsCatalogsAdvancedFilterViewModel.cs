/*
 * Advanced filter panel for sheets catalogs. It keeps the typed filter view model it wraps as
 * SearchViewModel and raises a notification when that changes. It also creates a customer search
 * list on first use, tied to the panel's Window. When the current culture changes, it refreshes
 * every binding instead of one combo.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.SheetsCatalogs;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities;
using Microsoft.Win32;

using ERP.Core.UserControls.Customers;
using System.Data.Entity.Infrastructure;
using ERP.Core.ViewModels.Customers;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<SheetsCatalogModel, SheetsCatalog>
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;

        private SheetsCatalogsFilterViewModel _searchViewModel;

        /// <summary>
        /// Created once, on first read, using this panel's Window.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel => _customersSearchListViewModel ??
                                                                            (_customersSearchListViewModel = new CustomersSearchListViewModel(Window));


        /// <summary>
        /// The same instance goes to the base class and is also kept here with its concrete type,
        /// so bindings can reach sheets-catalog filter members.
        /// </summary>
        public SheetsCatalogsAdvancedFilterViewModel(SheetsCatalogsFilterViewModel searchViewModel) : base(searchViewModel)
        {
            SearchViewModel = searchViewModel;
        }

        public SheetsCatalogsFilterViewModel SearchViewModel
        {
            get => _searchViewModel;
            set
            {
                _searchViewModel = value;
                NotifyPropertyChanged("SearchViewModel");
            }
        }

        /// <summary>
        /// Posibilita refrecar al adecuarlo un combo
        /// no preveo solución en WPF, por lo que lo refresco todo
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(
            object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // An empty property name asks WPF to re-read every bound property, including the
            // translated combo texts.
            NotifyPropertyChanged("");
        }
    }
}
