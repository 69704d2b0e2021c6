/*
 * Builds the filter options for the sheet product list as predicates over SheetProductItem: text
 * matches on code and descriptions, an in-stock switch, a quality match, a width and length range
 * with a percentage tolerance, and one option per corrugated sheet product group. The list is
 * built once, on the first read of FilterableFields. The predicates reach MixedFilterString,
 * QualityId, SheetWidth, SheetLength and Tollerance through this instance. Those values are
 * therefore read when a predicate is evaluated, after the advanced filter control has edited them,
 * not when the list is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.SheetProducts;
using ERP.Database.Views;
using ERP.Domain;
using LinqKit;

namespace ERP.Core.ViewModels.SheetProducts
{
    public class SheetProductsViewFilterViewModel : BaseViewFilterViewModel<SheetProductItem>
    {
        /// <summary>
        ///     Campi filtrabili
        /// </summary>
        private List<FilterableViewField<SheetProductItem>> _filterableFields;

        /// <summary>
        ///     Campo contenente il riferimento para la ricerca
        /// </summary>
        private UserControl _advancedFilter;

        /// <summary>
        /// Campo contenente l'id del tipo di qualità
        /// </summary>
        private int? _qualityId;

        /// <summary>
        /// Campo contenente la larghezza in mm della lastra
        /// </summary>
        private int? _sheetWidth;

        /// <summary>
        /// Campo contenente la lunghezza in mm della lastra
        /// </summary>
        private int? _sheetLength;

        /// <summary>
        /// Percentage tolerance applied to both sheet dimensions; the dimension predicates treat
        /// null as 0.
        /// </summary>
        private int? _tollerance;

        /// <summary>
        /// Cached map from product group Id to description; it stays null until
        /// ProductGroupComboItems is first read.
        /// </summary>
        private Dictionary<int, string> _productGroupComboItems;

        /// <summary>
        ///     Restituisce lista dei campi filtrabili
        /// </summary>
        public override List<FilterableViewField<SheetProductItem>> FilterableFields
        {
            get
            {
                // The list is built once per instance, so product groups added to the database
                // later do not appear as options.
                if (_filterableFields == null)
                {
                    // By operator precedence the quality predicate reads as (QualityId matches and
                    // QualityId is not null) or QualityId is null. With QualityId 3 only rows with
                    // quality 3 pass; with null, every row passes. GetDimensionsExpression is
                    // called only here, once, yet its result still reads the dimension properties
                    // at evaluation time.
                    _filterableFields = new List<FilterableViewField<SheetProductItem>>
                    {
                        new FilterableViewField<SheetProductItem>(
                            sheetProduct => sheetProduct.ProductCode.Contains(MixedFilterString),
                            Resources.Entities_Product_Properties_Code_Label, true),
                        new FilterableViewField<SheetProductItem>(
                            sheetProduct => sheetProduct.ProductDescription1.Contains(MixedFilterString),
                            Resources.Entities_Product_Properties_ProductDescription_Label),
                        new FilterableViewField<SheetProductItem>(
                            sheetProduct => sheetProduct.ProductDescription2.Contains(MixedFilterString),
                            Resources.Entities_Product_Properties_Description2_Label),
                        new FilterableViewField<SheetProductItem>(
                            sheetProduct => sheetProduct.ProductDescription3.Contains(MixedFilterString),
                            Resources.Entities_Product_Properties_Description3_Label),
                        new FilterableViewField<SheetProductItem>(
                            sheetProduct => sheetProduct.AdministrativeStock > 0,
                            Resources.Entities_Deliveries_Properties_ShowOnlyInStock_Label, isAdvanced: true),
                        new FilterableViewField<SheetProductItem>(
                            sheetProduct => sheetProduct.QualityId == QualityId && QualityId != null || QualityId == null,
                            Resources.Entities_Product_Properties_Quality_Label, isAdvanced: true),
                        new FilterableViewField<SheetProductItem>(
                            GetDimensionsExpression(),
                            Resources.AdvancedFilter_Default_FinderByDimensions_Label, isAdvanced: true)
                    };

                    // Adds one option per cached group, each tagged with group "ProductGroup".
                    // Every foreach iteration has its own variable, so each lambda keeps its own
                    // group key rather than the last one.
                    foreach (var productGroup in ProductGroupComboItems)
                        _filterableFields.Add(
                            new FilterableViewField<SheetProductItem>(sheetProduct =>
                                    sheetProduct.ProductGroupId == productGroup.Key,
                                $"{Resources.Entities_Delivery_Properties_AvailabilityType_Label} {productGroup.Value}",
                                group: "ProductGroup"));
                }

                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                // The control is created once and receives this view model, so the values it edits
                // are the ones the predicates read.
                if (_advancedFilter == null)
                    _advancedFilter = new SheetProductsViewAdvancedFilter(this);
                return _advancedFilter;
            }
        }

        public int? QualityId
        {
            get => _qualityId;
            set
            {
                _qualityId = value;
                NotifyPropertyChanged("QualityId");
            }
        }

        public int? SheetWidth
        {
            get => _sheetWidth;
            set
            {
                _sheetWidth = value;
                // Setting a dimension turns a missing tolerance into 0 before notifying; a
                // tolerance that is already set is kept.
                if (!Tollerance.HasValue) Tollerance = 0;
                NotifyPropertyChanged("SheetWidth");
            }
        }

        public int? SheetLength
        {
            get => _sheetLength;
            set
            {
                _sheetLength = value;
                if (!Tollerance.HasValue) Tollerance = 0;
                NotifyPropertyChanged("SheetLength");
            }
        }

        public int? Tollerance
        {
            get => _tollerance;
            set
            {
                _tollerance = value;
                NotifyPropertyChanged("Tollerance");
            }
        }

        /// <summary>
        /// Starts from an always-true predicate and joins it with the width and length checks
        /// through LinqKit's And, so the result filters exactly as those checks do.
        /// </summary>
        public Expression<Func<SheetProductItem, bool>> GetDimensionsExpression()
        {
            Expression<Func<SheetProductItem, bool>> expression = x => true;
            return expression.And(_getSheetDimensionsExpression());
        }

        private Expression<Func<SheetProductItem, bool>> _getSheetDimensionsExpression()
        {
            // With SheetWidth 1000 and Tollerance 5 the margin is 1000 * 5 / 100 = 50, so widths
            // from 950 to 1050 pass, both bounds included. A null SheetWidth lets every row
            // through. The arithmetic is on int?, so the division truncates.
            Expression<Func<SheetProductItem, bool>> _sheetWidthExpression =
                sheetProduct => SheetWidth == null || ((sheetProduct.SheetWidth >= (SheetWidth - (SheetWidth * (Tollerance ?? 0) / 100))) &&
                                     (sheetProduct.SheetWidth <= (SheetWidth + (SheetWidth * (Tollerance ?? 0) / 100))));
            // Length uses the same percentage; for example, SheetLength 2000 with Tollerance 5
            // accepts 1900 to 2100.
            Expression<Func<SheetProductItem, bool>> _sheetLengthExpression =
                sheetProduct => SheetLength == null || ((sheetProduct.SheetLength >= (SheetLength - (SheetLength * (Tollerance ?? 0) / 100))) &&
                                     (sheetProduct.SheetLength <= (SheetLength + (SheetLength * (Tollerance ?? 0) / 100))));

            return _sheetWidthExpression.And(_sheetLengthExpression);
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    // Only groups that are not marked deleted and whose material has the
                    // corrugated sheet product type become filter options.
                    var corrugatedSheetTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        // ToDictionary runs inside the using block, so the query results are read
                        // before the model is disposed. A duplicate Id would make ToDictionary
                        // throw.
                        _productGroupComboItems = productGroupModel.GetEntities(
                            x => !x.IsDeleted &&
                                 x.Material.ProductTypeId == corrugatedSheetTypeId).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _productGroupComboItems;
            }
        }

        /// <summary>
        ///     Inizializza il ViewModel del filtro
        /// </summary>
        /// <param name="filter"></param>
        public SheetProductsViewFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }

        /// <summary>
        ///     Esegue inizzializzazioni del View Model
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
