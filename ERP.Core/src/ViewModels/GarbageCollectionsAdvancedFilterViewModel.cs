/*
 * Advanced filter for garbage collections. It exposes search-list view models for carriers,
 * customers and customer destinations, each created on first read and given this filter's Window.
 * It also exposes a status dictionary through a read-only property, and it adds no handling of its
 * own for culture changes.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels
{
public class GarbageCollectionsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<GarbageCollectionModel, GarbageCollection>
{
    #region Variables
    private CarriersSearchListViewModel _carriersSearchListViewModel;
    private CustomersSearchListViewModel _customersSearchListViewModel = null;
    private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
    private Dictionary<int, string> _garbageCollectionstatusComboItems = null;

    #endregion

    #region Propiedades
    public CarriersSearchListViewModel CarriersSearchListViewModel
    {
        get
        {
            // Window is passed in when the object is created, so it must be set before the first
            // read.
            if (_carriersSearchListViewModel == null)
            {
                _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
            }
            return _carriersSearchListViewModel;
        }
    }
    public CustomersSearchListViewModel CustomersSearchListViewModel
    {
        get
        {
            if (_customersSearchListViewModel == null)
            {
                _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
            }
            return _customersSearchListViewModel;
        }

        // Only the customers search list has a setter. Assigning null makes the next read create a
        // fresh one.
        set
        {
            _customersSearchListViewModel = value;
        }
    }
    public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
    {
        get
        {
            if (_customersDestinationsSearchListViewModel == null)
            {
                _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
            }
            return _customersDestinationsSearchListViewModel;
        }
    }
    public Dictionary<int, string> GarbageCollectionstatusComboItems
    {
        get
        {
            // The property only returns the backing field; it has no setter.
            return _garbageCollectionstatusComboItems;
        }
    }
    #endregion

    #region Constructores
    /// <summary>
    /// All construction is left to the base filter, which receives the search view model.
    /// </summary>
    public GarbageCollectionsAdvancedFilterViewModel(BaseFilterViewModel<GarbageCollectionModel, GarbageCollection> searchViewModel)
        : base(searchViewModel)
    {
    }
    #endregion

    /// <summary>
    /// Culture changes trigger no extra work in this filter.
    /// </summary>
    protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
    {
    }
}
}
