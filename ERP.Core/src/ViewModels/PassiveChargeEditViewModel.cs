/*
 * Backs the form for editing or deleting a passive charge that already sits in a parent list's
 * collection. Edits act on that shared entity directly, so saving only raises a ModelsList change
 * notification for the parent. Delete removes the entity from the parent collection. If the
 * parent's DbContext tracks the entity, Delete also removes it from the PassiveCharges set.
 */
using System.Threading.Tasks;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PassiveChargeEditViewModel : BaseEditViewModel<PassiveChargeModel, PassiveCharge>
    {
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;

        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                }
                return _productsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// The model is handed in already built, so InitializeViewModel can run straight away.
        /// </summary>
        public PassiveChargeEditViewModel(BaseInnerEditableListViewModel<PassiveChargeModel, PassiveCharge> innerEditableListViewModel, PassiveChargeModel model) : base(innerEditableListViewModel, model)
        {
            InitializeViewModel();

        }

        public override async Task<bool> SaveAsync()
        {
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;


        }

        public override void Delete()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
            // The entity is removed from the set only when the context tracks it. Entity Framework
            // throws when Remove is called on a detached entity, such as a charge the context has
            // never seen.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry<PassiveCharge>(this.Model.Entity).State != System.Data.Entity.EntityState.Detached)
                this.SourceInnerEditableListViewModel.DbContext.PassiveCharges.Remove(this.Model.Entity);
            // The parent is notified after both removals, so the list it binds reflects the
            // deletion.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
