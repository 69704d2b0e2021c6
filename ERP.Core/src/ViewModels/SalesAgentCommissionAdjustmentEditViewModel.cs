/*
 * Edit dialog for one sales agent commission adjustment inside an inner editable list, where
 * adjustments form a parent and child tree. It writes nothing to the database: SaveAsync and
 * Delete change the tracked entities and their state in the inner list's DbContext, notify the
 * list, and finish by calling the callback the caller passed in. A child adjustment's series
 * follows its parent's series, and saving pushes the current series down through all descendants.
 * The product and customer search lists each filter on fields of the entity being edited, so a
 * customer choice narrows the products and a product choice narrows the customers.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TomsToolbox.Essentials;

namespace ERP.Core.ViewModels
{
    public class SalesAgentCommissionAdjustmentEditViewModel : BaseEditViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment>
    {
        /// <summary>
        /// Set by both constructors and invoked at the end of SaveAsync and Delete.
        /// </summary>
        private Action Action;

        #region Constructors

        /// <summary>
        /// Unlike the inner-list constructor, this one neither calls InitializeViewModel nor aligns
        /// the series with the parent.
        /// </summary>
        public SalesAgentCommissionAdjustmentEditViewModel(IEditableListViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment> editableListViewModel, SalesAgentCommissionAdjustmentModel model, Action action) : base(editableListViewModel, model)
        {
            Action = action;
        }

        public SalesAgentCommissionAdjustmentEditViewModel(BaseInnerEditableListViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment> innerEditableListViewModel, SalesAgentCommissionAdjustmentModel model, Action action) : base(innerEditableListViewModel, model)
        {
            Action = action;
            InitializeViewModel();
            // When the parent has a series, the child's series is overwritten to match it; for
            // example, parent SeriesId 3 and child SeriesId 5 leaves the child with 3. A parent
            // with no series leaves the child's value as it is.
            if (Model.Entity.FatherSalesAgentCommissionAdjustmentId != null)
            {
                if (Model.Entity.FatherSalesAgentCommissionAdjustment.SeriesId != null)
                {
                    if (Model.Entity.SeriesId != Model.Entity.FatherSalesAgentCommissionAdjustment.SeriesId)
                    {
                        Model.Entity.SeriesId = Model.Entity.FatherSalesAgentCommissionAdjustment.SeriesId;
                    }
                }
            }
        }
        #endregion Constructors

        #region Properties
        private Dictionary<int, string> _productCategoriesComboItems;
        public Dictionary<int, string> ProductCategoriesComboItems
        {
            get
            {
                if (_productCategoriesComboItems == null)
                {
                    // The model is disposed once the dictionary is built; display text is "Code -
                    // Description".
                    using var productCategoryModel = new ProductCategoryModel();
                    _productCategoriesComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Key, x => x.Value);
                }

                return _productCategoriesComboItems;
            }
        }

        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel is null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId ?? 0, Window, true);
                    // The lambdas read Model.Entity instead of copying its values. With no
                    // customer or category set, the matching filter accepts every product, and a
                    // product whose CustomerIds is null passes the customer filter. Otherwise the
                    // customer id is checked as text inside CustomerIds.
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => (Model.Entity.CustomerId == null || x.CustomerIds == null) || x.CustomerIds.Contains(Model.Entity.CustomerId.ToString()));
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => (Model.Entity.ProductCategoryId == null) || x.ProductCategoryId == Model.Entity.ProductCategoryId);
                }

                return _productsDynaSearchListViewModel;
            }

            set
            {
                _productsDynaSearchListViewModel = value;
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel is null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId ?? 0, Window);
                    // Keeps customers whose first or second sales agent is this adjustment's
                    // agent. When a product is chosen, only customers with a non-deleted reference
                    // to that product remain.
                    _customersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SalesAgentId == Model.Entity.SalesAgentId || x.SalesAgent2Id == Model.Entity.SalesAgentId);
                    _customersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (Model.Entity.ProductId == null) || x.ProductReferences.Any(x => !x.IsDeleted && x.ProductId == Model.Entity.ProductId));
                }
                return _customersSearchListViewModel;
            }

            set
            {
                _customersSearchListViewModel = value;
            }
        }

        private string _dialogHostIdentifier;
        public string DialogHostIdentifier
        {
            get
            {
                return _dialogHostIdentifier;
            }
            set
            {
                _dialogHostIdentifier = value;
                NotifyPropertyChanged(nameof(DialogHostIdentifier));
            }
        }

        public bool IsSeriesComboItemsVisible
        {
            get
            {
                // The series combo is shown only when series exist and the adjustment has no
                // parent, or has a parent without a series; otherwise the series is inherited, as
                // the constructor enforces.
                if (SeriesHelpers.HasSeries)
                    return Model.Entity.FatherSalesAgentCommissionAdjustmentId == null || (Model.Entity.FatherSalesAgentCommissionAdjustmentId != null && Model.Entity.FatherSalesAgentCommissionAdjustment.SeriesId == null);
                else
                    return false;
            }
        }

        private Dictionary<KeyWrapper<int>, string> _seriesComboItems;
        public Dictionary<KeyWrapper<int>, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (var seriesModel = new SeriesModel())
                        _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => new KeyWrapper<int>(x.Key), x => x.Value);
                    // Adds an entry whose key wraps null, labelled with the all-filter resource,
                    // next to the real series entries.
                    _seriesComboItems.Add(new KeyWrapper<int>(null), Resources.Entities_Estimates_AllFilter_Label);
                }

                return _seriesComboItems;
            }
        }
        #endregion Properties

        #region Methods
        public override async Task<bool> SaveAsync()
        {
            // The order is: notify the list, push the series down to the children, then run the
            // callback. The method always reports success, because the actual persisting is left
            // to whoever owns the inner list's context.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            UpdateSeriesInChilds();
            Action.Invoke();
            return true;
        }

        private void UpdateSeriesInChilds()
        {
            if (Model.Entity.ChildrenSalesAgentCommissionAdjustments.ToList().Count > 0)
            {
                // The ToList copy is iterated, so the child collection itself is not enumerated
                // while the children are being changed.
                Model.Entity.ChildrenSalesAgentCommissionAdjustments.ToList().ForEach(x => UPdateChild(x));
            }
        }

        private void UPdateChild(SalesAgentCommissionAdjustment child)
        {
            // A child is marked Modified in the inner list's context only when its series actually
            // changes. The method then recurses regardless, so grandchildren are aligned even when
            // their parent already matched. For example, a tree with root 7, child 7 and
            // grandchild 2 ends with the grandchild at 7.
            if (child.SeriesId != Model.Entity.SeriesId)
            {
                child.SeriesId = Model.Entity.SeriesId;
                SourceInnerEditableListViewModel.DbContext.Entry<SalesAgentCommissionAdjustment>(child).State = System.Data.Entity.EntityState.Modified;
            }
            if (child.ChildrenSalesAgentCommissionAdjustments != null && child.ChildrenSalesAgentCommissionAdjustments.Count() > 0)
            {
                child.ChildrenSalesAgentCommissionAdjustments.ForEach(x => UPdateChild(x));
            }
        }

        public override Task CancelAsync()
        {
            // Returns without touching the entity, so changes already made to the tracked entity
            // are not undone here.
            return Task.CompletedTask;
        }

        public override void Delete()
        {
            // The entity is removed from the displayed collection and unlinked from its parent's
            // children before the context is touched.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            if (Model.Entity.FatherSalesAgentCommissionAdjustmentId != null)
            {
                Model.Entity.FatherSalesAgentCommissionAdjustment.ChildrenSalesAgentCommissionAdjustments.Remove(Model.Entity);
            }

            // Only entities the context tracks are removed from the set; Entity Framework throws
            // if Remove is called on a detached entity, such as one that was never attached.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.SalesAgentCommissionAdjustments.Remove(Model.Entity);
            }

            // Both the model's child list and the inner list's ModelsList are re-announced so
            // bound views drop the removed row before the callback runs.
            Model.NotifyPropertyChanged(nameof(Model.ChildrenSalesAgentCommissionAdjustmentModels));
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            Action.Invoke();
        }
        #endregion Methods
    }
}
