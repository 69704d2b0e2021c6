/*
 * Edits the list of per-customer references on a BOM model. On construction it makes sure a live
 * entry exists for the BOM's own customer. The two commands add a blank entry or remove the entry
 * passed as the command parameter.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ProductCustomerReferenceBulkAddViewModel : BaseViewModel
    {
        //
        // FIELDS
        //
        private DelegateCommand _addProductCustomerReferenceComponentCommand;
        private DelegateCommand _removeProductCustomerReferenceComponentCommand;
        private BomModel        _model;

        //
        // PROPERTIES
        //
        public DelegateCommand AddProductCustomerReferenceComponentCommand
        {
            get
            {
                return _addProductCustomerReferenceComponentCommand ??= new DelegateCommand(
                   x => AddProductCustomerReferenceComponent());
            }
        }
        public DelegateCommand RemoveProductCustomerReferenceComponentCommand
        {
            get
            {
                return _removeProductCustomerReferenceComponentCommand ??= new DelegateCommand(
                   x => RemoveProductCustomerReferenceComponent(x as ProductCustomerReferenceComponent));
            }
        }
        public BomModel Model
        {
            get => _model;
            set
            {
                _model = value;
                NotifyPropertyChanged("Model");
            }
        }

        public ProductCustomerReferenceBulkAddViewModel(BomModel model, ErpDatabaseContainer dbContext) : base(true)
        {
            DbContext = dbContext;

            Model = model;

            // Entries flagged as deleted don't count here, so if the BOM customer's only entry was
            // removed, a new one is added. The new entry gets the BOM's CustomerId and
            // CustomerReference, and setting CustomerId also locks its customer choice.
            if (!Model.ProductCustomerReferenceComponents.Any(x => !x.IsDeleted && x.Model.Entity.CustomerId == Model.CustomerId))
            {
                Model.ProductCustomerReferenceComponents.Add(new(null)
                {
                    CustomerId = Model.CustomerId, Reference = Model.CustomerReference
                });
            }

        }
        public void AddProductCustomerReferenceComponent()
        {
            var viewModel = new ProductCustomerReferenceComponent(null);

            Model.ProductCustomerReferenceComponents.Add(viewModel);
        }
        public void RemoveProductCustomerReferenceComponent(ProductCustomerReferenceComponent item)
        {
            // Entries already stored are only flagged IsDeleted and stay in the collection.
            // Entries that are still new are removed from it outright.
            if (!item.Model.Entity.IsNew)
            {
                item.IsDeleted = true;
            }
            else
            {
                Model.ProductCustomerReferenceComponents.Remove(item);
            }
        }
    }
}
