/*
 * Holds the filter state for monthly value items and turns it into a cached list of filterable
 * fields, each pairing an activation check, an item predicate and a localized label. One shared
 * text, MixedFilterString, is matched against product code and description, while year, month,
 * product group, product and category each narrow the list by equality. The predicates read the
 * properties when they run rather than copying them, so setting a property changes what the same
 * field instances match. The advanced filter control is handed this instance, and the filter
 * action given to the constructor goes straight to the base class.
 */
using ERP.Core.UserControls.MonthlyValues;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.MonthlyValues
{
   /// <summary>
   /// Filter state for the monthly values list: free text on code and description, plus year,
   /// month, group, product and category selections.
   /// </summary>
   public class MonthlyValuesViewFilterViewModel : BaseViewFilterViewModel<MonthlyValueItem>
   {
      /// <summary>
      /// Compared with each item's ProductId; a null or zero value leaves the product field's
      /// activation check false.
      /// </summary>
      private int? _productId;
      private int? _categoryId;
      private int? _productGroupId;
      /// <summary>
      /// Month and Year use null or zero as "no filter", matching their IsNullOrZero activation
      /// checks.
      /// </summary>
      private int? _month;
      /// <summary>
      /// On the item side the year field is stricter: an active year field rejects any item whose
      /// Year is null or 0, even though it compares against a non-zero filter value.
      /// </summary>
      private int? _year;

      /// <summary>
      /// Null until FilterableFields is first read; from then on it holds the one list this
      /// instance hands out.
      /// </summary>
      private List<FilterableViewField<MonthlyValueItem>> _filterableFields = null;

      #region Properties

      public int? ProductId
      {
         get => _productId;
         // Stores the value and raises the change notification only, as every setter here does;
         // the setter itself never runs the filter action.
         set
         {
            _productId = value;
            NotifyPropertyChanged(nameof(ProductId));
         }
      }

      public int? CategoryId
      {
         get => _categoryId;
         set
         {
            _categoryId = value;
            NotifyPropertyChanged(nameof(CategoryId));
         }
      }

      public int? ProductGroupId
      {
         get => _productGroupId;
         set
         {
            _productGroupId = value;
            NotifyPropertyChanged(nameof(ProductGroupId));
         }
      }

      public int? Month
      {
         get => _month;
         set
         {
            _month = value;
            NotifyPropertyChanged(nameof(Month));
         }
      }

      public int? Year
      {
         get => _year;
         set
         {
            _year = value;
            NotifyPropertyChanged(nameof(Year));
         }
      }

      /// <summary>
      /// Seven fields in a fixed order: the two text fields sharing MixedFilterString, then year,
      /// month, product group, product and category.
      /// </summary>
      public override List<FilterableViewField<MonthlyValueItem>> FilterableFields
      {
         // Text matching uses string.Contains, which is ordinal and case-sensitive. For example,
         // with MixedFilterString "ab" a code "Xab1" matches but "XAB1" does not, and the same
         // text is tried against both code and description.
         get
         {
            // Built once and cached, so later reads return the same field instances and their
            // active state.
            _filterableFields = _filterableFields ?? new List<FilterableViewField<MonthlyValueItem>>
            {
               new FilterableViewField<MonthlyValueItem>(
                  () => !string.IsNullOrEmpty(MixedFilterString),
                  x => x.ProductCode.Contains(MixedFilterString),
                  App.Resources.GetByKey("Entities.Default.Properties.Code.Label")
               ),
               new FilterableViewField<MonthlyValueItem>(
                  () => !string.IsNullOrEmpty(MixedFilterString),
                  x => x.Description.Contains(MixedFilterString),
                  App.Resources.GetByKey("Entities.Default.Properties.Description.Label")
               ),
               new FilterableViewField<MonthlyValueItem>(
                  () => !Year.IsNullOrZero(),
                  x => x.Year != null && x.Year != 0 && x.Year == Year,
                  App.Resources.GetByKey("MonthlyValues.MonthlyValue.Year.Label"), false, true
               ),
               new FilterableViewField<MonthlyValueItem>(
                  () => !Month.IsNullOrZero(),
                  x => x.Month != null && x.Month != 0 && x.Month == Month,
                  App.Resources.GetByKey("MonthlyValues.MonthlyValue.Month.Label"), false, true
               ),
               new FilterableViewField<MonthlyValueItem>(
                  () => !ProductGroupId.IsNullOrZero(),
                  x => x.ProductGroupId == ProductGroupId,
                  App.Resources.GetByKey("Entities.PurchaseCatalogs.Properties.ProductGroup.Label"), false, true
               ),
               new FilterableViewField<MonthlyValueItem>(
                  () => !ProductId.IsNullOrZero(),
                  x => x.ProductId == ProductId,
                  App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), false, true
               ),
               new FilterableViewField<MonthlyValueItem>(
                  () => !CategoryId.IsNullOrZero(),
                  x => x.ProductCategoryId == CategoryId,
                  App.Resources.GetByKey("Entities.PurchaseCatalogs.Properties.ProductCategory.Label"), false, true
               )
            };

            // Wires the change handler only to fields whose predicate text mentions
            // MixedFilterString; renaming that property or rewriting those lambdas without it
            // stops them being wired.
            _filterableFields.Where(x => x.Predicate.ToString().Contains(nameof(MixedFilterString)))
                             .ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldIsActiveChanged);

            // The wiring step reruns on every read, but it assigns the handler rather than adding
            // it, so each field keeps a single handler. Of the seven fields, only code and
            // description reference MixedFilterString.
            return _filterableFields;
         }
      }

      private UserControl _advancedFilter = null;
      public override UserControl AdvancedFilter
      {
         get
         {
            // Created on first use and kept, bound to this filter instance.
            _advancedFilter = _advancedFilter ?? new MonthlyValuesViewAdvancedFilter(this);
            return _advancedFilter;
         }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Passes the filter action to the base class unchanged; there is no setup of its own.
      /// </summary>
      public MonthlyValuesViewFilterViewModel(System.Func<System.Threading.Tasks.Task> filterAction) : base(filterAction) { }

      #endregion

      #region Methods

      /// <summary>
      /// Empty, because all filter state lives in the nullable fields and the lazily built field
      /// list.
      /// </summary>
      public override void InitializeViewModel() { }

      #endregion
   }
}
