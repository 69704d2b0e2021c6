/*
 * Backs the form for adding a passive charge to a collection owned by a parent list view model.
 * Saving attaches the new entity to that parent collection and raises a ModelsList change
 * notification; nothing is written to the database here. The product search list is created from
 * the charge's current ProductId, with adding disabled.
 */
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.Models;
using ERP.Database;
using Infralution.Localization.Wpf;

namespace ERP.Core.ViewModels
{
    public class PassiveChargeAddViewModel : BaseAddViewModel<PassiveChargeModel, PassiveCharge>
    {
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;

        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    // Model.Entity.ProductId is read on first access, so the value the entity
                    // holds at that moment is the one passed in.
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                }
                return _productsDynaSearchListViewModel;
            }
        }

        public PassiveChargeAddViewModel(BaseInnerEditableListViewModel<PassiveChargeModel, PassiveCharge> innerEditableListViewModel, PassiveChargeModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Cancelling does nothing. Since only SaveAsync adds the entity to the parent collection,
        /// a cancelled charge never reaches it.
        /// </summary>
        public override async Task CancelAsync()
        {

        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check means that saving again leaves a single entry in the parent
            // collection.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;



        }
    }
}
