/*
 * Holds the filter state for multi-BOM items as four optional ids plus the shared
 * MixedFilterString, and exposes them as a cached list of eight filterable fields. The four text
 * fields match code, customer name, any of three product descriptions or customer reference; the
 * four id fields keep only items whose id equals the selected one. Each predicate reads the
 * properties when it runs, so later changes to an id or the text apply to the same field
 * instances. The filter action given to the constructor goes to the base class; the multi-BOM list
 * supplies a lambda calling its BuildList.
 */
using ERP.Core.UserControls.MultiBoms;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.MultiBoms
{
   /// <summary>
   /// Filter state for the multi-BOM list; each filterable field pairs an activation check with an
   /// item predicate and a localized label.
   /// </summary>
   public class MultiBomsViewFilterViewModel : BaseViewFilterViewModel<MultiBomItem>
   {
      /// <summary>
      /// A null or zero id means "no filter" for that field, since each activation check uses
      /// IsNullOrZero.
      /// </summary>
      private int? _customerId;
      /// <summary>
      /// Compared with the item's ProductId as a nullable value, so an item with a null ProductId
      /// never passes an active product filter.
      /// </summary>
      private int? _productId;
      private int? _bomStatusId;
      private int? _businessUnitId;

      /// <summary>
      /// Null until FilterableFields is first read, which fills it and keeps it.
      /// </summary>
      private List<FilterableViewField<MultiBomItem>> _filterableFields = null;

      #region Properties

      public int? CustomerId
      {
         get => _customerId;
         // Stores the value and raises the change notification only, as every setter here does;
         // applying the filter is left to the filter action.
         set
         {
            _customerId = value;
            NotifyPropertyChanged(nameof(CustomerId));
         }
      }

      public int? ProductId
      {
         get => _productId;
         set
         {
            _productId = value;
            NotifyPropertyChanged(nameof(ProductId));
         }
      }

      public int? BomStatusId
      {
         get => _bomStatusId;
         set
         {
            _bomStatusId = value;
            NotifyPropertyChanged(nameof(BomStatusId));
         }
      }

      public int? BusinessUnitId
      {
         get => _businessUnitId;
         set
         {
            _businessUnitId = value;
            NotifyPropertyChanged(nameof(BusinessUnitId));
         }
      }

      public override List<FilterableViewField<MultiBomItem>> FilterableFields
      {
         // Text matching uses string.Contains, which is ordinal and case-sensitive. For example,
         // with MixedFilterString "Ab" a code "XAb1" matches but "XAB1" does not. For the product
         // field, a hit in any one of the three descriptions is enough.
         get
         {
            // Built once and cached, so later reads return the same field instances and any
            // IsActive state set on them persists.
            _filterableFields = _filterableFields ?? new List<FilterableViewField<MultiBomItem>>()
            {
               new FilterableViewField<MultiBomItem>(
                  () => !string.IsNullOrEmpty(MixedFilterString),
                  multiBom => multiBom.Code.Contains(MixedFilterString),
                  App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),

               new FilterableViewField<MultiBomItem>(
                  () => !string.IsNullOrEmpty(MixedFilterString),
                  multiBom => multiBom.CustomerName.Contains(MixedFilterString),
                  App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label")),

               new FilterableViewField<MultiBomItem>(
                  () => !string.IsNullOrEmpty(MixedFilterString),
                  multiBom => multiBom.ProductDescription1.Contains(MixedFilterString) ||
                              multiBom.ProductDescription2.Contains(MixedFilterString) ||
                              multiBom.ProductDescription3.Contains(MixedFilterString),
                  App.Resources.GetByKey("Entities.Bom.ProductFilter.Label")),

               new FilterableViewField<MultiBomItem>(
                  () => !string.IsNullOrEmpty(MixedFilterString),
                  multiBom => multiBom.CustomerReference.Contains(MixedFilterString),
                  Properties.Resources.Entities_Product_Properties_CustomerReference_Label),

               new FilterableViewField<MultiBomItem>(
                  () => !CustomerId.IsNullOrZero(),
                  multiBom => multiBom.CustomerId == CustomerId,
                  App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), false, true),

               new FilterableViewField<MultiBomItem>(
                  () => !ProductId.IsNullOrZero(),
                  multiBom => multiBom.ProductId == ProductId,
                  App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), false, true),

               new FilterableViewField<MultiBomItem>(
                  () => !BomStatusId.IsNullOrZero(),
                  multiBom => multiBom.BomStatusId == BomStatusId,
                  App.Resources.GetByKey("Entities.Bom.Properties.BomStatus.Label"), false, true),

               new FilterableViewField<MultiBomItem>(
                  () => !BusinessUnitId.IsNullOrZero(),
                  multiBom => multiBom.BusinessUnitId == BusinessUnitId,
                  App.Resources.GetByKey("Entities.BomDetail.Properties.BusinessUnit"), false, true)
            };

            // Runs on every read of the property, but assigning the same handler again leaves one
            // handler per field rather than stacking them.
            _filterableFields.Where(x => x.Predicate.ToString().Contains(nameof(MixedFilterString)))
                             .ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldIsActiveChanged);

            // Of the eight fields, only the four text fields reference MixedFilterString, so the
            // id fields never get the handler from the step above.
            return _filterableFields;
         }
      }

      private UserControl _advancedFilter = null;
      public override UserControl AdvancedFilter
      {
         get
         {
            // Created lazily and kept, so the advanced filter control is bound to this instance
            // for its whole lifetime.
            _advancedFilter = _advancedFilter ?? new MultiBomsViewAdvancedFilter(this);
            return _advancedFilter;
         }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Passes filterAction through unchanged; when the multi-BOM list creates this filter,
      /// applying it rebuilds that list.
      /// </summary>
      public MultiBomsViewFilterViewModel(Func<System.Threading.Tasks.Task> filterAction) : base(filterAction) { }

      #endregion

      #region Methods

      /// <summary>
      /// Empty, because the state lives in the id fields and the lazily built members, so there is
      /// nothing to prepare.
      /// </summary>
      public override void InitializeViewModel() { }

      #endregion
   }
}
