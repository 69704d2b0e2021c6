/*
 * Supplies the filters for the pallet types list: text matches on code and the three descriptions,
 * a quality match, a supplier/customer pair of options, and the advanced filter control.
 * FilterableFields and AdvancedFilter are each built on first read and cached afterwards. The
 * filter callback given to the constructor goes to the base class, and the list view model passes
 * its BuildList there.
 */
using ERP.Core.UserControls.PalletTypesView;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PalletTypeView
{
    public class PalletTypesViewFilterViewModel : BaseViewFilterViewModel<PalletTypeItem>
    {
        private List<FilterableViewField<PalletTypeItem>> _filterableFields { get; set; }
        public override List<FilterableViewField<PalletTypeItem>> FilterableFields
        {
            get
            {
                // The predicates capture this instance and read MixedFilterString and
                // PalletTypeQualityId when they are evaluated, not when they are built, so the
                // cached list still follows later changes to those values.
                if (_filterableFields is null)
                {
                    _filterableFields = new List<FilterableViewField<PalletTypeItem>>()
                    {
                        new FilterableViewField<PalletTypeItem>(palletType => palletType.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableViewField<PalletTypeItem>(palletType => palletType.Description1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                        new FilterableViewField<PalletTypeItem>(palletType => palletType.Description2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description2.Label")),
                        new FilterableViewField<PalletTypeItem>(palletType => palletType.Description3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description3.Label")),
                        new FilterableViewField<PalletTypeItem>(palletType => palletType.PalletTypeQualityId == PalletTypeQualityId, App.Resources.GetByKey("Entities.PalletType.Properties.PalletTypeQuality.Label"), false, true),
                    };

                    // Both options share the group name IsFromSupplier, one keeping rows where
                    // IsFromSupplier is true and the other rows where it is false. They are added
                    // inside the null check, so they are added only once along with the
                    // initializer entries.
                    _filterableFields.Add(new FilterableViewField<PalletTypeItem>(palletType => palletType.IsFromSupplier == true, App.Resources.GetByKey("Entities.Pallet.Properties.ShowFromSupplier.Label"), group: "IsFromSupplier"));
                    _filterableFields.Add(new FilterableViewField<PalletTypeItem>(palletType => palletType.IsFromSupplier == false, App.Resources.GetByKey("Entities.Pallet.Properties.ShowFromCustomer.Label"), group: "IsFromSupplier"));
                }
                return _filterableFields;
            }
        }

        private UserControl _advancedFilter { get; set; }
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter is null)
                {
                    // The control receives this view model, is created on first access and is
                    // reused afterwards.
                    _advancedFilter = new PalletTypesViewAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        public PalletTypesViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        private int? _palletTypeQualityId { get; set; }
        /// <summary>
        /// The quality filter compares each row's PalletTypeQualityId with this value. The setter
        /// raises a change notification under the same name.
        /// </summary>
        private int? PalletTypeQualityId
        {
            get { return _palletTypeQualityId; }
            set
            {
                _palletTypeQualityId = value;
                NotifyPropertyChanged("PalletTypeQualityId");
            }
        }

        public override void InitializeViewModel()
        {
        }
    }
}
