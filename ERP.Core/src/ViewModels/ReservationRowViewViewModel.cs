/*
 * Shows a single reservation row, with lazily created lookup lists for its production order row,
 * product and measure unit. The production order row and product lists are seeded from the ids
 * stored on Model.Entity, so the model must be set before either is first read.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ReservationRowViewViewModel : BaseViewViewModel<ReservationRowModel, ReservationRow>
    {
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                // Seeded with the row's ProductionOrderRowId on first access; assigning a new list
                // does not raise a change notification.
                if (_productionOrderRowsSearchListViewModel == null)
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Model.Entity.ProductionOrderRowId, Window);
                return _productionOrderRowsSearchListViewModel;
            }
            set
            {
                _productionOrderRowsSearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Seeded with the row's ProductId when first read, and kept for later reads.
                if (_productsSearchListViewModel == null)
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                return _productsSearchListViewModel;
            }
        }

        private MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel;
        public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
        {
            get
            {
                // Created on first read with a false flag; replacing it raises a change
                // notification so bound controls pick up the new list.
                if (_measureUnitsEditableListViewModel == null) _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);
                return _measureUnitsEditableListViewModel;
            }
            set
            {
                _measureUnitsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(MeasureUnitsEditableListViewModel));
            }
        }

        public ReservationRowViewViewModel(IViewListViewModel<ReservationRowModel, ReservationRow> viewListViewModel, ReservationRowModel model) : base(viewListViewModel, model)
        {
        }
    }
}
