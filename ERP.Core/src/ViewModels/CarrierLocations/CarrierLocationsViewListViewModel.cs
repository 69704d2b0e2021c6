/*
 * Drives the carrier location list. It creates an export view model over the shared
 * ItemsCollection and then builds the list on construction. It hands BuildList to a lazily created
 * filter view model, so a filter change reloads the same collection. Add and edit open modal-style
 * windows by title resource key.
 */
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CarrierLocations;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;

namespace ERP.Core.ViewModels.CarrierLocations
{
    public class CarrierLocationsViewListViewModel : BaseViewListViewModel<CarrierLocationItem>
    {
        #region Properties

        private CarrierLocationsViewFilterViewModel _carriersViewFilterViewModel;
        public override BaseViewFilterViewModel<CarrierLocationItem> FilterViewModel
        {
            get
            {
                // Created on first access and reused afterwards, so the filter keeps its text and
                // its BuildList callback for the life of the list.
                if (_carriersViewFilterViewModel == null)
                {
                    _carriersViewFilterViewModel = new CarrierLocationsViewFilterViewModel(BuildList);
                }

                return _carriersViewFilterViewModel;
            }
        }
        #endregion Properties

        #region Methods

        public override void Add(object param)
        {
            // The add window wraps a model around a fresh, unsaved CarrierLocation. The string is
            // the resource key for the window title.
            WindowsManager.OpenWindow(new AddWindow(new CarrierLocationAdd(new CarrierLocationModel(new CarrierLocation())), false), "CarrierLocation.CarrierLocationAdd.Title.Label");
        }

        public override void Edit(CarrierLocationItem carrierLocationItem)
        {
            // Only the row's Id is passed on, so the edit view works from the stored record rather
            // than the list row.
            WindowsManager.OpenWindow(new EditWindow(new CarrierLocationEdit(carrierLocationItem.Id), false), "CarrierLocation.CarrierLocationEdit.Title.Label");
        }

        /// <summary>
        /// Viewing does nothing for carrier locations.
        /// </summary>
        public override void View(CarrierLocationItem carrierLocationItem) { }

        #endregion Methods

        #region Constructors

        public CarrierLocationsViewListViewModel()
        {
            // Set before BuildList runs. Because it shares ItemsCollection, the export always sees
            // whatever the latest build loaded.
            BaseViewExportViewModel = new CarrierLocationsViewExportViewModel(ItemsCollection);

            BuildList();
        }
        #endregion Constructors
    }
}
