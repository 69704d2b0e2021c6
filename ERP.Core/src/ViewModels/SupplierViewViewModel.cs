/*
 * Detail view model for one supplier, built from the owning list view model and the supplier
 * model, both handed to the base view class; it adds only a geographic search list tied to the
 * supplier's city.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Interfaces.Models;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class SupplierViewViewModel : BaseViewViewModel<SupplierModel, Supplier>
    {
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel == null)
                {
                    // Model.Entity must be set by the first read; CityId is taken once here, so a
                    // later change of the supplier's city does not reach an existing list.
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId, Window);
                }
                return _geographicsSearchListViewModel;
            }
            set
            {
                _geographicsSearchListViewModel = value;
            }

        }

        public SupplierViewViewModel(IViewListViewModel<SupplierModel, Supplier> viewListViewModel, SupplierModel model) : base(viewListViewModel, model)
        {
        }
    }
}
