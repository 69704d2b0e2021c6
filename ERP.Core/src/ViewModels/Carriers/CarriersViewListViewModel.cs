/*
 * Drives the carriers list. It loads the items on construction, exposes a filter view model whose
 * callback is BuildList, and opens the add, edit and view windows for carriers. The second
 * constructor takes an optional callback that is told about every change of the selected item.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Carriers;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.Carriers
{
    public class CarriersViewListViewModel : BaseViewListViewModel<CarrierItem>
    {
        #region Class Variables

        private CarriersViewFilterViewModel _carriersViewFilterViewModel;
        private Action<CarrierItem> _updateSelectedCarrier;
        private CarrierItem _selectedItem;

        #endregion Class Variables


        #region Class Properties

        public override BaseViewFilterViewModel<CarrierItem> FilterViewModel
        {
            get
            {
                if (_carriersViewFilterViewModel == null)
                {
                    // Created on first read, with BuildList handed over as the filter's callback.
                    _carriersViewFilterViewModel = new CarriersViewFilterViewModel(BuildList);
                }
                return _carriersViewFilterViewModel;
            }
        }
        public CarrierItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;

                // The callback runs before the notification, including when the value is null. It
                // is null when the parameterless constructor was used, so nothing is invoked.
                _updateSelectedCarrier?.Invoke(_selectedItem);

                NotifyPropertyChanged(nameof(SelectedItem));
            }
        }

        #endregion Class Properties


        #region Class Constructors

        public CarriersViewListViewModel()
        {
            // The export view model receives ItemsCollection before BuildList runs.
            BaseViewExportViewModel = new CarriersViewExportViewModel(ItemsCollection);

            // Caricamento della lista
            BuildList();
        }

        /// <summary>
        /// This chains to the parameterless constructor, so the list is already built by the time
        /// the callback is stored.
        /// </summary>
        public CarriersViewListViewModel(Action<CarrierItem> updateSelectedCarrier) : this()
        {
            _updateSelectedCarrier = updateSelectedCarrier;
        }

        #endregion Class Constructors


        #region Class Methods

        public override void Add(object param)
        {
            // Opens an add window on a model that wraps a new, empty Carrier. The null and false
            // arguments are passed as they are.
            var addWindow = new AddWindow(new CarrierAdd(null, new CarrierModel(new Database.Carrier())), false);
            WindowsManager.OpenWindow(addWindow, "Carriers.CarrierAdd.Title.Label");
        }

        public override void Edit(CarrierItem carrierItem)
        {
            // Edit and View open the same CarrierEdit control for the item's id. They differ only
            // in the window type and the title key.
            var editWindow = new EditWindow(new CarrierEdit(null, ((BaseViewItem)carrierItem).Id), false);
            WindowsManager.OpenWindow(editWindow, "Carriers.CarrierEdit.Title.Label");
        }

        public override void View(CarrierItem carrierItem)
        {
            var editWindow = new ViewWindow(new CarrierEdit(null, ((BaseViewItem)carrierItem).Id), false);
            WindowsManager.OpenWindow(editWindow, "Carriers.CarrierView.Title.Label");
        }

        #endregion Class Methods
    }
}
