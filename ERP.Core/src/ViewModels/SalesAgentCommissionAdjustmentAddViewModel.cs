/*
 * Drives the dialog that adds a sales agent commission adjustment, either as a root entry or as a
 * child of a father adjustment. The combo sources for product categories and series, and the
 * customer and product search lists, are built lazily on first read and then cached. The
 * constructor makes a child inherit its father's series, and IsSeriesComboItemsVisible hides the
 * series choice in that case. SaveAsync attaches the entity either to the inner list's
 * FatherCollection or to the father's children, refreshes that list and runs the callback passed
 * in.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class SalesAgentCommissionAdjustmentAddViewModel : BaseAddViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment>
    {
        #region Fields

        private Dictionary<int, string> _productCategoriesComboItems;
        private string _dialogHostIdentifier;

        private Dictionary<KeyWrapper<int>, string> _seriesComboItems;
        /// <summary>
        /// This is the callback given to the constructor. It is invoked after every SaveAsync.
        /// </summary>
        private Action Action;

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        #endregion

        #region Properties
        public Dictionary<int, string> ProductCategoriesComboItems
        {
            get
            {
                // The dictionary is loaded once from non-deleted categories, keyed by Id with
                // "Code - Description" as text. Later reads reuse the same dictionary.
                if(_productCategoriesComboItems == null)
                {
                    using(ProductCategoryModel productCategoryModel = new ProductCategoryModel())
                    {
                        _productCategoriesComboItems = productCategoryModel.GetEntities(x => x.IsDeleted == false).Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _productCategoriesComboItems;
            }
        }

        public string DialogHostIdentifier
        {
            get => _dialogHostIdentifier;
            set
            {
                _dialogHostIdentifier = value;
                NotifyPropertyChanged("DialogHostIdentifier");
            }
        }

        /// <summary>
        /// True only when series are enabled and either the adjustment has no father or the father
        /// has no series of its own. When the father does have a series, the constructor has
        /// already copied it onto the child.
        /// </summary>
        public bool IsSeriesComboItemsVisible
        {
            get
            {
                if(SeriesHelpers.HasSeries)
                {
                    if(Model.Entity.FatherSalesAgentCommissionAdjustmentId != null)
                    {
                        return Model.Entity.FatherSalesAgentCommissionAdjustmentId != null ? Model.Entity.FatherSalesAgentCommissionAdjustment.SeriesId == null : false;
                    }

                    return true;
                }

                return false;
            }
        }

        public Dictionary<KeyWrapper<int>, string> SeriesComboItems
        {
            get
            {
                if(_seriesComboItems == null)
                {
                    using(SeriesModel seriesModel = new SeriesModel())
                    {
                        _seriesComboItems = seriesModel.GetEntities(x => x.IsDeleted == false).Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => new KeyWrapper<int>(x.Id), x => x.Value);
                    }

                    // After the loaded series, one extra entry with a null key is appended,
                    // labelled with the all-filter resource text. This lets the combo hold a
                    // choice that names no specific series.
                    _seriesComboItems.Add(new KeyWrapper<int>(null), Properties.Resources.Entities_Estimates_AllFilter_Label);
                }

                return _seriesComboItems;
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if(_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);

                    if(SeriesHelpers.HasSeries)
                    {
                        // The series and agent are copied into locals here. The filter therefore
                        // keeps the values present on first read, even if the model changes later.
                        int? selectedSeriesId = Model.Entity.SeriesId;
                        int currentSalesAgentId = Model.Entity.SalesAgentId;

                        // With no series selected, a customer qualifies if any of its
                        // customer-series rows names this agent as first or second agent. With a
                        // series selected, that row must also belong to the selected series.
                        _customersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => selectedSeriesId == null ? x.CustomerSeries.Any(s => s.SalesAgentId == currentSalesAgentId || s.SalesAgent2Id == currentSalesAgentId) : x.CustomerSeries.Any(s => s.SeriesId == selectedSeriesId && (s.SalesAgentId == currentSalesAgentId || s.SalesAgent2Id == currentSalesAgentId)));
                    }
                    else
                    {
                        // Without series, the agent fields on the customer itself are matched.
                        // Model.Entity is read each time the query is evaluated.
                        _customersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SalesAgentId == Model.Entity.SalesAgentId || x.SalesAgent2Id == Model.Entity.SalesAgentId);
                    }
                }

                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if(_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                }

                return _productsDynaSearchListViewModel;
            }
            set
            {
                _productsDynaSearchListViewModel = value;
            }
        }

        #endregion

        public SalesAgentCommissionAdjustmentAddViewModel(BaseInnerEditableListViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment> innerEditableListViewModel, SalesAgentCommissionAdjustmentModel entityModel, Action action) : base(innerEditableListViewModel, entityModel)
        {
            Action = action;
            // A child whose father carries a series is forced onto that series, overwriting any
            // series already set on the child.
            if (this.Model.Entity.FatherSalesAgentCommissionAdjustmentId != null && this.Model.Entity.FatherSalesAgentCommissionAdjustment.SeriesId != null)
            {
                if (this.Model.Entity.SeriesId != this.Model.Entity.FatherSalesAgentCommissionAdjustment.SeriesId)
                {
                    this.Model.Entity.SeriesId = this.Model.Entity.FatherSalesAgentCommissionAdjustment.SeriesId;
                }
            }
        }

        #region Methods

        public async override Task CancelAsync()
        {
        }

        public async override Task<bool> SaveAsync()
        {        

            // A missing father marks a root adjustment. It is added to the inner list's
            // FatherCollection unless it is already there, so repeated saves do not add it twice.
            if (this.Model.Entity.FatherSalesAgentCommissionAdjustment == null)
            {                 
                if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
                {
                    this.SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
                }
                this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
                // The callback runs after the list notification, and the method returns true on
                // both branches.
                this.Action();
                return true;
            }
            else
            {                
                // A child is attached through its father's ChildrenSalesAgentCommissionAdjustments
                // collection rather than the root collection.
                this.Model.Entity.FatherSalesAgentCommissionAdjustment.ChildrenSalesAgentCommissionAdjustments.Add(Model.Entity);
                this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
                this.Action();
                return true;
            }       
        }
        #endregion
    }
}
