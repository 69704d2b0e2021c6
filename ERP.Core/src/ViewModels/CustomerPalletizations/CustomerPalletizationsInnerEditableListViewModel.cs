/*
 * Edits a customer's palletization rows inline. Each entity is wrapped in a
 * CustomerPalletizationCollectionItemViewModel that offers product and pallet-type search lists,
 * created on first read and preset from the entity's ids. Add creates an entity, appends it to the
 * father collection, and adds a wrapper only when the wrapper collection has already been built.
 * Delete takes the entity out of the father collection, deletes or detaches it in the shared
 * context, and removes its wrapper. Both notify ModelsList so the bound list refreshes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Products;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Core.ViewModels.ProductsView;
using Database = ERP.Database;

namespace ERP.Core.ViewModels.CustomerPalletizations
{
    public class CustomerPalletizationsInnerEditableListViewModel : BaseInnerEditableListViewModel<CustomerPalletizationModel, Database.CustomerPalletization>
    {
        private ObservableCollection<CustomerPalletizationCollectionItemViewModel> _customerPalletizationsCollectionItemViewModels;
        public ObservableCollection<CustomerPalletizationCollectionItemViewModel> CustomerPalletizationsCollectionItemViewModels
        {
            get
            {
                if (_customerPalletizationsCollectionItemViewModels == null)
                {
                    // Projects ModelsList as it stands at first read. From then on, Add and Delete
                    // keep this collection in step by hand.
                    _customerPalletizationsCollectionItemViewModels = new ObservableCollection<CustomerPalletizationCollectionItemViewModel>(ModelsList.Select(x => new CustomerPalletizationCollectionItemViewModel(x, Window, DbContext, this)));
                }

                return _customerPalletizationsCollectionItemViewModels;
            }
        }

        public override void Add(object param)
        {
            Database.CustomerPalletization customerPalletization = new Database.CustomerPalletization();
            CustomerPalletizationModel customerPalletizationModel = new CustomerPalletizationModel(customerPalletization);
            // Only the entity joins the father collection. The model created above is kept only if
            // a wrapper is made for it below.
            FatherCollection.Add(customerPalletization);

            // When the wrapper list has not been read yet, it is left unbuilt, and the later lazy
            // build takes its rows from ModelsList instead.
            if (_customerPalletizationsCollectionItemViewModels != null)
            {
                CustomerPalletizationsCollectionItemViewModels.Add(new CustomerPalletizationCollectionItemViewModel(customerPalletizationModel, Window, DbContext, this));
            }

            NotifyPropertyChanged(nameof(ModelsList));

        }
        /// <summary>
        /// A row in the Added state has no stored counterpart, so it is dropped from
        /// FatherCollection and detached from the context. First throws if no wrapper holds this exact model instance, since the
        /// match is by reference.
        /// </summary>
        public override void Delete(CustomerPalletizationModel model)
        {
            FatherCollection.Remove(model.Entity);
            var entry = DbContext.Entry(model.Entity);
            if (entry.State == System.Data.Entity.EntityState.Added)
                entry.State = System.Data.Entity.EntityState.Detached;
            else if (entry.State != System.Data.Entity.EntityState.Detached)
                DbContext.CustomerPalletizations.Remove(model.Entity);

            CustomerPalletizationsCollectionItemViewModels.Remove(CustomerPalletizationsCollectionItemViewModels.First(x => x.Model == model));
            NotifyPropertyChanged(nameof(ModelsList));
        }
        public override void Edit(CustomerPalletizationModel model)
        {
        }
        /// <summary>
        /// Wraps an entity in a new model with no further setup.
        /// </summary>
        public override CustomerPalletizationModel ModelBuilder(Database.CustomerPalletization entity)
        {
            return new CustomerPalletizationModel(entity);
        }
        public CustomerPalletizationsInnerEditableListViewModel(ObservableCollection<Database.CustomerPalletization> fatherCollection, Database.ErpDatabaseContainer sourceDbContext) : base(fatherCollection, sourceDbContext)
        {

        }
    }
    /// <summary>
    /// Row wrapper for one palletization, adding product and pallet-type search lists to the base
    /// item behaviour.
    /// </summary>
    public class CustomerPalletizationCollectionItemViewModel : BaseCollectionItemViewModel<CustomerPalletizationModel, Database.CustomerPalletization>
    {
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        private PalletTypesDynaSearchListViewModel _palletTypesDynaSearchListViewModel;

        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    // Built once and preset with the entity's ProductId at first read; a later
                    // change to ProductId does not rebuild it.
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                }

                return _productsDynaSearchListViewModel;
            }
        }
        public PalletTypesDynaSearchListViewModel PalletTypesDynaSearchListViewModel
        {
            get
            {
                if (_palletTypesDynaSearchListViewModel == null)
                {
                    // Same once-only creation, preset with the entity's PalletTypeId.
                    _palletTypesDynaSearchListViewModel = new PalletTypesDynaSearchListViewModel(Model.Entity.PalletTypeId, Window);
                }

                return _palletTypesDynaSearchListViewModel;
            }
        }

        public CustomerPalletizationCollectionItemViewModel(CustomerPalletizationModel model,
            UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window, Database.ErpDatabaseContainer dbContext, CustomerPalletizationsInnerEditableListViewModel customerPalletizationsInnerEditableListViewModel)
            : base(model, window, dbContext, customerPalletizationsInnerEditableListViewModel)
        {

        }
    }
}
