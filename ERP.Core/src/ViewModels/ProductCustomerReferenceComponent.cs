/*
 * Wraps one customer reference for editing. Model either loads an existing reference from
 * DbContext in the constructor or is created lazily around a new blank record. CustomerId and
 * Reference read and write that record directly and raise change notifications. IsDeleted marks
 * the entry for removal without touching the record.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels
{
    public class ProductCustomerReferenceComponent : BaseViewModel
    {
        //
        // FIELDS
        //
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private bool                         _isDeleted;

        //
        // PROPERTIES
        //

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            // Created on first read, using the Window held at that moment.
            get => _customersSearchListViewModel ??= new CustomersSearchListViewModel(Window);
        }

        public int? CustomerId
        {
            get => Model.Entity.CustomerId;

            set
            {
                // A null value is stored as 0. Any assignment, even the first, turns
                // CanChangeCustomer off, and no code in this class sets it back to true.
                Model.Entity.CustomerId = value.GetValueOrDefault();
                CanChangeCustomer       = false;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public string Reference
        {
            get => Model.Entity.Reference;

            set
            {
                Model.Entity.Reference = value;
                NotifyPropertyChanged("Reference");
            }
        }

        private bool _canChangeCustomer = true;
        public bool CanChangeCustomer
        {
            get => _canChangeCustomer;
            set { _canChangeCustomer = value; NotifyPropertyChanged("CanChangeCustomer"); }
        }

        public bool IsDeleted
        {
            get => _isDeleted;

            set
            {
                _isDeleted = value;
                NotifyPropertyChanged("IsDeleted");
            }
        }

        private ProductCustomerReferenceModel _model;
        public ProductCustomerReferenceModel Model
        {
            get
            {
                return _model ??= new ProductCustomerReferenceModel(new Database.ProductCustomerReference());
            }

            set { _model = value; NotifyPropertyChanged("Model"); }
        }

        public ProductCustomerReferenceComponent(int? productCustomerReferenceId) : base(true)
        {
            // When IsNullOrZero is false for the id, the first non-deleted reference with that id
            // is loaded. If none matches, FirstOrDefault passes null to the model constructor.
            if ( !productCustomerReferenceId.IsNullOrZero())
            {
                Model = new ProductCustomerReferenceModel(DbContext.ProductCustomerReferences.Where(x => x.Id == productCustomerReferenceId && !x.IsDeleted).FirstOrDefault());
            }
        }
    }
}
