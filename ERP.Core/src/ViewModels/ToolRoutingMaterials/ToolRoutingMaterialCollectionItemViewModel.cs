/*
 * Edits one tool routing material row: its product, product group, measure unit, quantity and a
 * flag, all written straight onto the wrapped entity. Choosing a product in the search list sets
 * ProductId, which clears the unit and rebuilds the unit combo from that product's main and
 * alternative units; the unit getter then falls back to the first combo entry. The product group
 * filters the product search, is filled in from the chosen product when still empty, and drives
 * the number of decimals shown. Lookups use the DbContext shared with the owning editable list.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ToolRoutingMaterials
{
    public class ToolRoutingMaterialCollectionItemViewModel : BaseCollectionItemViewModel<ToolRoutingMaterialModel, ToolRoutingMaterial>
    {
        #region Propriedades

        ProductsDynaSearchListViewModel _productsSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel 
        {
            get
            {
                if ( _productsSearchListViewModel == null )
                {
                    // Built lazily from the entity's current product id so the search list opens
                    // with that product selected; new products may be added from it.
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel( this.Model.Entity.ProductId, Window, false );
                    _productsSearchListViewModel.CanAddPermission = true;
                    _productsSearchListViewModel.AfterAdd = async ( insertedId ) => 
                    {
                        // Only a real inserted id is selected; 0 or null leaves the current
                        // selection unchanged.
                        if ( !insertedId.IsNullOrZero() )
                        {
                            _productsSearchListViewModel.SetSelectedModel( insertedId );
                        }
                    };

                    // The filter reads ProductGroupId through this instance, so each search uses
                    // the group current at that moment; a group of 0 lets every product through.
                    _productsSearchListViewModel.DefaultWhereExpressions.Add( x => ProductGroupId == default || x.ProductGroupId == ProductGroupId );

                    _productsSearchListViewModel.OnSelectedModelChanged = ( ProductDynaSearchItem product ) =>
                      {
                          // Clearing the selection also clears ProductId, which resets the measure
                          // unit and its combo through the ProductId setter.
                          if( product == null )
                          {
                              this.ProductId = default;
                              return;
                          }

                          // Only writes on a real change, since the setter clears the measure unit
                          // even when the value is unchanged in the search list.
                          if( ProductId != product.Id )
                              this.ProductId = product.Id;

                          // Fills the group from the chosen product only when none is set, so a
                          // group picked by the user first is kept; for example, choosing product
                          // 12 of group 4 with no group yet sets ProductGroupId to 4.
                          if( ProductGroupId.IsNullOrZero() && !this.ProductId.IsNullOrZero() )
                              this.ProductGroupId = DbContext.Products.Where( x => x.Id == ProductId ).Select( x => x.ProductGroupId ).First();
                      };
                }
                return _productsSearchListViewModel;
            }
        }

       
        int _productGroupId;
        public int ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // Zeroing the cached decimals makes the next read look up the new group's value,
                // and the second notification tells the view to read it again.
                _productGroupDecimalsNumber = 0;
                NotifyPropertyChanged( "ProductGroupId" );
                NotifyPropertyChanged( "ProductGroupDecimalsNumber" );
            }
        }

        Dictionary<int, string> _productGroupComboItems;
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if( _productGroupComboItems == null )
                    using( ProductGroupModel productGroupModel = new ProductGroupModel() )
                    {
                        _productGroupComboItems = productGroupModel.GetEntities( x => !x.IsDeleted )
                            .Select( x => new { x.Id, Value = x.Code + " - " + x.Description } )
                            .ToDictionary( x => x.Id, x => x.Value );
                    }
                return _productGroupComboItems;
            }
        }

        Dictionary<int, string> _calculationBasisTypeComboItems;
        public Dictionary<int, string> CalculationBasisTypeComboItems
        {
            get
            {
                if( _calculationBasisTypeComboItems == null )
                    using( ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel() )
                    {
                        // Only items of the combo box described as "CalculationBasisTypes" are
                        // used, loaded with their ComboBox navigation and ordered by SortIndex,
                        // with labels taken from the application resources by each item's resource
                        // key.
                        var entitiesQuery = comboBoxItemModel.GetEntities( x => !x.IsDeleted && x.ComboBox.Description == "CalculationBasisTypes", new List<string>() { "ComboBox" } ).OrderBy( x=>x.SortIndex );

                        _calculationBasisTypeComboItems = entitiesQuery
                            .Select( x => new { x.Id, Value = App.Resources.GetByKey( x.NameResourceKey ) } )
                            .ToDictionary( x => x.Id, x => x.Value );
                    }

                return _calculationBasisTypeComboItems;
            }
        }

        Dictionary<int, string> _measureUnitComboItems;
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if( _measureUnitComboItems == null )
                    using( MeasureUnitModel measureUnitModel = new MeasureUnitModel() )
                    {
                        // Restricts the units to the current product's main and alternative ones;
                        // with no product the list is empty, so the combo is empty too.
                        List<int> measureUnitsId = _getMeasureUnits( );
                        _measureUnitComboItems = measureUnitModel.GetEntities( x => !x.IsDeleted && measureUnitsId.Contains( x.Id )  )
                            .Select( x => new { x.Id, Value = x.Code ?? "" } )
                            .ToDictionary( x => x.Id, x => x.Value );
                    }
                return _measureUnitComboItems;
            }
        }

        int _productGroupDecimalsNumber;
        public int ProductGroupDecimalsNumber
        {
            get
            {
                // Zero means not loaded yet, so a group whose DecimalsNumber is 0 is queried again
                // on each read; with no group the value is 2.
                if( _productGroupDecimalsNumber.IsNullOrZero() )
                    if( !ProductGroupId.IsNullOrZero() )
                        _productGroupDecimalsNumber = DbContext.ProductGroups.Where( x => x.Id == ProductGroupId ).Select( x => x.DecimalsNumber ).FirstOrDefault();
                    else
                        _productGroupDecimalsNumber = 2;

                return _productGroupDecimalsNumber;
            }
            set
            {
                _productGroupDecimalsNumber = value;
                NotifyPropertyChanged( "ProductGroupDecimalsNumber" );
            }
        }

        public int ProductId
        {
            get
            {
                return this.Model.Entity.ProductId;
            }
            set
            {
                // The old unit is dropped only when the product really changes, because it may not
                // be one of the new product's units.
                if( this.Model.Entity.ProductId != value )
                    this.Model.Entity.MeasureUnitId = null;
                this.Model.Entity.ProductId = value;
                NotifyPropertyChanged( "ProductId" );
                // Dropping the cached combo forces the unit list to be rebuilt for the new product
                // on the next read, and the MeasureUnitId notification lets the getter pick a
                // default from it.
                _measureUnitComboItems = null;
                NotifyPropertyChanged( "MeasureUnitComboItems" );

                NotifyPropertyChanged( "MeasureUnitId" );
            }
        }

        public int? MeasureUnitId
        {
            get
            {
                // When no unit is stored and a product is set, the first entry of the unit combo
                // is written onto the entity, so reading this property can change the entity.
                if( !Model.Entity.MeasureUnitId.HasValue && !ProductId.IsNullOrZero() )
                    Model.Entity.MeasureUnitId = MeasureUnitComboItems.First().Key;

                return Model.Entity.MeasureUnitId;
            }
            set
            {
                Model.Entity.MeasureUnitId = value;
                NotifyPropertyChanged( "MeasureUnitId" );
            }
        }

        public decimal Quantity
        {
            get
            {
                return this.Model.Entity.Quantity;
            }
            set
            {
                this.Model.Entity.Quantity = value;
                NotifyPropertyChanged( "Quantity" );
            }
        }
        public bool ShouldIncreaseConaiWeight
        {
            get
            {
                return this.Model.Entity.ShouldIncreaseConaiWeight;
            }
            set
            {
                this.Model.Entity.ShouldIncreaseConaiWeight = value;
                NotifyPropertyChanged( "ShouldIncreaseConaiWeight" );
            }
        }

        /// <summary>
        /// Read from settings on every access; true only when the flag is on and the transaction
        /// type setting is not blank.
        /// </summary>
        public bool ShouldCreateChargeFromBomRoutingMaterial => AppSettings.GetValue<bool>("Boms.ShouldCreateChargeFromBomRoutingMaterial")
                && !string.IsNullOrWhiteSpace( AppSettings.GetValue<string>("Boms.CreateChargeFromBomRoutingMaterialTransactionType") );

        #endregion Propriedades
        #region Construtores
        public ToolRoutingMaterialCollectionItemViewModel(ToolRoutingMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext, ToolRoutingMaterialsInnerEditableListViewModel sourceEditableList ) : base( model, window, dbContext, sourceEditableList )
        {
            // For an existing product the group is taken from that product; going through the
            // setter also resets the cached decimals.
            if( this.Model.Entity.ProductId != 0 )
            {
                this.ProductGroupId = DbContext.Products.FirstOrDefault( x => x.Id == model.Entity.ProductId ).ProductGroupId;
            }
        }
        #endregion Construtores
        #region Metodos

        private List<int> _getMeasureUnits()
        {
            if( ProductId.IsNullOrZero() )
            {
                return new List<int>();
            }

            // Two separate queries read the main and alternative unit ids of the same product;
            // First requires the product to exist.
            int mainMeasureUnitId = DbContext.Products.Where( x => x.Id == ProductId )
                .Select( x => x.MainMeasureUnitId )
                .First();

            int alternativeMeasureUnitId = DbContext.Products.Where( x => x.Id == ProductId )
                .Select( x => x.AlternativeMeasureUnitId )
                .First();

            // Equal ids give a single entry so the combo shows the unit once: main 3 and
            // alternative 3 give {3}, main 3 and alternative 5 give {3, 5}.
            if( mainMeasureUnitId == alternativeMeasureUnitId )
            {
                return new List<int> { mainMeasureUnitId };
            }
            else
            {
                return new List<int> { mainMeasureUnitId, alternativeMeasureUnitId };
            }
        }

        #endregion Metodos
    }
}
