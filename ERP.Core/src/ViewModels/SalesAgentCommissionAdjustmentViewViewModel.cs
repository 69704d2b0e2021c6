/*
 * Detail view model for one sales agent commission adjustment. It wraps the model handed over by
 * the owning list and offers a product category list and a customer search list built on first
 * use. In the constructor it subscribes to the entity's own PropertyChanged event. From then on, a
 * change to ProductCategoryId or CustomerId reloads the matching ProductCategory or Customer
 * through the shared App.DatabaseContext, so each navigation property follows its foreign key.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.SalesAgentCommissionAdjustments;
using ERP.Database;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class SalesAgentCommissionAdjustmentViewViewModel : BaseViewViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment>
    {
        public ProductCategoriesViewListViewModel ProductCategoriesViewListViewModel { get; set; }

        private string _dialogHostIdentifier;
        public string DialogHostIdentifier
        {
            get { return _dialogHostIdentifier; }
            set
            {
                _dialogHostIdentifier = value;
                NotifyPropertyChanged("DialogHostIdentifier");
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if(_customersSearchListViewModel == null)
                {
                    // Built on first read, so Model and Window must already be set by then; a null
                    // CustomerId is passed as 0.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId ?? 0, Window);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        public SalesAgentCommissionAdjustmentViewViewModel(IViewListViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment> viewListViewModel, SalesAgentCommissionAdjustmentModel model) : base(viewListViewModel, model)
        {
            SourceViewListViewModel = viewListViewModel;
            this.ProductCategoriesViewListViewModel = new ProductCategoriesViewListViewModel(false);
            // The handler is attached to the entity itself, so a key change from any binding to
            // that entity triggers the lookups below.
            Model.Entity.PropertyChanged += OnEntityPropertyChanged;
        }

        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.Entity.ProductCategoryId))
            {
                // FirstOrDefault gives null when the id is null or matches no row, which clears
                // the navigation property instead of leaving a stale category.
                Model.Entity.ProductCategory = App.DatabaseContext.ProductCategories.Where(x => x.Id == Model.Entity.ProductCategoryId).FirstOrDefault();
            }
            if (e.PropertyName == nameof(Model.Entity.CustomerId))
            {
                // Same lookup for the customer; a null or unknown CustomerId sets Customer to
                // null.
                Model.Entity.Customer = App.DatabaseContext.Customers.Where(x => x.Id == Model.Entity.CustomerId).FirstOrDefault();
            }
        }
    }
}
