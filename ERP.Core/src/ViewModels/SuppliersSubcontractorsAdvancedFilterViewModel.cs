/*
 * Advanced filter for supplier subcontractors that offers a supplier search list, created on first
 * read and replaceable through the setter. On a culture change it raises PropertyChanged with an
 * empty name, which WPF bindings treat as a change to every property, so all bound texts are read
 * again.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SuppliersSubcontractorsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<SupplierModel, Supplier>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Created with this filter's Window, which the search list receives as its
                    // owner window.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
            set => _suppliersSearchListViewModel = value;
        }

        public SuppliersSubcontractorsAdvancedFilterViewModel(BaseFilterViewModel<SupplierModel, Supplier> searchViewModel) : base(searchViewModel)
        {
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            NotifyPropertyChanged("");
        }
    }
}
