/*
 * Extends the generic view screen for carrier records with a supplier search list, which is built
 * lazily from the carrier's supplier id and the owning window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class CarrierViewViewModel : BaseViewViewModel<CarrierModel, Carrier>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // The list is built only on the first read. A null SupplierId becomes 0 through
                // GetValueOrDefault. Later changes to the carrier's supplier do not rebuild the
                // list unless the setter replaces it.
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault(), Window);
                }
                return _suppliersSearchListViewModel;
            }
            set { _suppliersSearchListViewModel = value; }
        }

        public CarrierViewViewModel(IViewListViewModel<CarrierModel, Carrier> viewListViewModel, CarrierModel model) : base(viewListViewModel, model) { }
    }
}
