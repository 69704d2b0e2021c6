/*
 * Edits one rebate product group row that belongs to a parent's inner editable list, working on
 * the entity in memory instead of writing to the database. SaveAsync only raises "ModelsList" on
 * the parent so it re-checks its rows. Delete takes the entity out of the parent's collection and,
 * when the parent's DbContext tracks it, also marks it for removal there. A product-group search
 * list is created on first read and disposed together with this view model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class RebateProductGroupEditViewModel : BaseEditViewModel<RebateProductGroupModel, RebateProductGroup>
    {
        #region ViewModels

        /// <summary>
        /// Cached search list; stays null until the property is first read and is set back to null
        /// on dispose.
        /// </summary>
        private ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel;
        public ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel is null)
                {
                    // Seeded with ProductGroupId as it is at first read; the instance is then
                    // reused, so later changes to the id do not rebuild it.
                    _productGroupsSearchListViewModel = new ProductGroupsDynaSearchListViewModel(Model.Entity.ProductGroupId, Window);
                }

                return _productGroupsSearchListViewModel;
            }
        }

        #endregion

        #region Constructors

        public RebateProductGroupEditViewModel(IEditableListViewModel<RebateProductGroupModel, RebateProductGroup> editableListViewModel,
            RebateProductGroupModel model)

            /// <summary>
            /// Parent constructor.
            /// </summary>
            : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Used when the row is edited from a parent inner list; after the base constructor it runs
        /// InitializeViewModel.
        /// </summary>
        public RebateProductGroupEditViewModel(BaseInnerEditableListViewModel<RebateProductGroupModel, RebateProductGroup> innerEditableListViewModel, RebateProductGroupModel model)

            /// <summary>
            /// Parent constructor.
            /// </summary>
            : base(innerEditableListViewModel, model)
        {
            // VariousInitialization
            InitializeViewModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Nothing is persisted here: the edits already sit on the entity held by the parent, and
        /// the notification makes the parent re-check it. The result is always true.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // Notify model changes to perform necessary validations.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override void Delete()
        {
           // The row leaves the parent collection first. A row added but never tracked is Detached
           // and stops here; a tracked one is also passed to RebateProductGroups.Remove, so it is
           // deleted when that context saves.
           SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // Check if current entity exists in ErpDatabaseContext.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                // Add entity to ErpDatabaseContext for deletion.
                SourceInnerEditableListViewModel.DbContext.RebateProductGroups.Remove(Model.Entity);
            }

            // Raised after both removals so the parent refreshes against the final state.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion

        #region Dispose

        private bool disposedValue;

        /// <summary>
        /// The base is disposed first. The local flag stops the search list from being disposed
        /// twice, and that list is released only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            /// <summary>
            /// Dispose parent.
            /// </summary>
            base.Dispose(disposing);

            if (!disposedValue)
            {
                // MANAGED RESOURCES.
                if (disposing)
                {
                    if (_productGroupsSearchListViewModel != null)
                    {
                        _productGroupsSearchListViewModel.Dispose();
                        _productGroupsSearchListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
