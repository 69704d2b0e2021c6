/*
 * Defines which supplier columns the suppliers view can filter on. Each text column matches when
 * it contains MixedFilterString. Two extra filters cover active suppliers and a chosen statistical
 * group. The field list and the advanced filter control are created on first read and cached. The
 * delegate passed to the constructor goes to the base class, which uses it to run filtering.
 */
using ERP.Core.UserControls.Suppliers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using System.Linq.Expressions;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.SuppliersView
{
    public class SuppliersViewFilterViewModel : BaseViewFilterViewModel<SupplierItem>
    {
        #region Fields
        private List<FilterableViewField<SupplierItem>> _filterableFields;
        private UserControl _advancedFilter;
        private int? _statisticalGroupId;
        #endregion Fields

        /// <summary>
        /// Built once. The lambdas read MixedFilterString and StatisticalGroupId when they run, not
        /// when the list is built, so later changes to either take effect without rebuilding. The
        /// statistical group entry also carries a condition that is true only while a group is
        /// chosen, so with no group selected that match is paired with a false condition. The
        /// active-only entry compares IsActive with true.
        /// </summary>
        public override List<FilterableViewField<SupplierItem>> FilterableFields => _filterableFields ?? (_filterableFields = new List<FilterableViewField<SupplierItem>>
        {
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierCode.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierExternalCode.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierName1.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Default.Properties.Name.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierName2.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Default.Properties.Name2.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierName3.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Default.Properties.Name3.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierAddress.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Default.Properties.Address.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierPhoneNumber.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierFiscalCode.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierVatNumber.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.SupplierCap.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.CityName.Contains(MixedFilterString)),App.Resources.GetByKey("Entities.Default.Properties.City.Label"),
            true, false, null, null, null),
            new FilterableViewField<SupplierItem>((supplier => supplier.IsActive == true), App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"),
            true, true),
            new FilterableViewField<SupplierItem>(() => StatisticalGroupId != null, (supplier => supplier.StatisticalGroupId == StatisticalGroupId), App.Resources.GetByKey("Entities.Customer.Properties.StatisticalGroup.Label"),
            false, true)
        });
        /// <summary>
        /// Created once and given this view model, so its inputs such as StatisticalGroupId write
        /// into this instance.
        /// </summary>
        public override UserControl AdvancedFilter => _advancedFilter ?? (_advancedFilter = new SuppliersViewAdvancedFilter(this));

        #region Constructors
        public SuppliersViewFilterViewModel(Func<Task> filter) : base(filter) { }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Always raises a change notification, even when the value is unchanged. Null means no
        /// statistical group is chosen.
        /// </summary>
        public int? StatisticalGroupId
        {
            get => _statisticalGroupId;
            set
            {
                _statisticalGroupId = value;
                NotifyPropertyChanged(nameof(StatisticalGroupId));
            }
        }
        #endregion Properties

        #region Methods

        #region Public Methods
        public override void InitializeViewModel()
        {
        }
        #endregion Public Methods

        #endregion Methods
    }
}
