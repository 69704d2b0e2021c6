/*
 * Backs a dynamic search list of purchase quality items in which opening an item and adding are
 * both turned off. The filter view model is created on first access and given BuildList as its
 * callback. The search window it returns is bound to this same instance. RequestQualityId and
 * ProductionQualityId are plain properties that raise change notification when set, so bindings
 * can read or set them.
 */
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseQualities;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.PurchaseQualities
{
    public class PurchaseQualitiesDynaSearchListViewModel : BaseDynaSearchListViewModel<PurchaseQualityDynaSearchItem>
    {
        /// <summary>
        /// Created on the first read of FilterViewModel and reused afterwards, so every caller
        /// shares one filter state.
        /// </summary>
        private PurchaseQualitiesDynaSearchFilterViewModel _filterViewModel;

        public override BaseDynaSearchFilterViewModel<PurchaseQualityDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    _filterViewModel = new PurchaseQualitiesDynaSearchFilterViewModel(BuildList);
                }

                return _filterViewModel;
            }
        }

        /// <summary>
        /// Returns false for every search item, so this list never permits opening a row.
        /// </summary>
        public override bool CanOpenWindow(PurchaseQualityDynaSearchItem searchItem)
        {
            return false;
        }

        public override bool CanAdd(object param)
        {
            return false;
        }
        
        /// <summary>
        /// Left empty to match CanAdd, which always reports false.
        /// </summary>
        public override void Add(object param)
        {
        }


        public PurchaseQualitiesDynaSearchListViewModel(int id,
            DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public PurchaseQualitiesDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        /// <summary>
        /// The list control's DataContext is this instance, so its bindings read this view model's
        /// items and properties.
        /// </summary>
        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new PurchaseQualitiesDynaSearchList { DataContext = this });
        }

        /// <summary>
        /// This override has an empty body, so calling it on a purchase-quality list does nothing,
        /// whichever flag is passed.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }

        private int? _requestQualityId;

        public int? RequestQualityId
        {
            get => _requestQualityId;
            set
            {
                _requestQualityId = value;
                NotifyPropertyChanged(nameof(RequestQualityId));
            }
        }

        private int? _productionQualityId;

        public int? ProductionQualityId
        {
            get => _productionQualityId;
            set
            {
                _productionQualityId = value;
                NotifyPropertyChanged(nameof(ProductionQualityId));
            }
        }
    }
}
