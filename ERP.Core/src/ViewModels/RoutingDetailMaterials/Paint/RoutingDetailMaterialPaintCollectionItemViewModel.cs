/*
 * Backs one paint row of a routing detail. It picks a paint product through a search list, tracks
 * that product's group and unit, and edits coverage and grammage on the wrapped material model.
 * The search list starts filtered to paint-type products and is re-filtered when ProductGroupId is
 * set. Choosing a product writes ProductId back here, which makes the owning routing detail
 * re-check its notes and attachments commands. Whenever this class sets grammage, it passes the
 * machine paint quantity, which is read once for the parent routing detail's machine and then
 * cached.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.RoutingDetailMaterials.Paint
{
    public class RoutingDetailMaterialPaintCollectionItemViewModel : BaseCollectionItemViewModel<RoutingDetailMaterialModel, RoutingDetailMaterial>
    {
        /// <summary>
        /// In this class the unit is filled only by the search list's selection callback, from the
        /// selected product's main measure unit code.
        /// </summary>
        private string _mainUnit;
        /// <summary>
        /// Cached group of the selected product; zero means not yet known, which lets the getter
        /// derive it from the product.
        /// </summary>
        private int _productGroupId;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _calculationBasisTypeComboItems;
        /// <summary>
        /// Null until MachinePaintQuantity is first read; after that it holds the machine's paint
        /// quantity, with 0 for a missing machine or value.
        /// </summary>
        private decimal? _machinePaintQuantity;
        public string MainUnit
        {
            get
            {
                return _mainUnit;
            }
            set
            {
                _mainUnit = value;
                NotifyPropertyChanged(nameof(MainUnit));
            }
        }
        public int ProductGroupId
        {
            get
            {
                // The group is derived only while the cache is zero and a product is set. For
                // example, group 0 and product 15 run one query for product 15's group. Once the
                // cache is non-zero, later product changes do not re-query it.
                if (MathExtensions.IsNullOrZero(_productGroupId) && !MathExtensions.IsNullOrZero(Model.Entity.ProductId))
                {
                    using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _productGroupId = dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().Select(x => x.ProductGroupId).First();
                    }
                }
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // A non-zero group narrows the product search to that group and returns without
                // raising a change notification; clearing to zero restores the paint filter and notifies.
                if (_productGroupId != 0)
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    // Copying the field into a local makes the filter expression capture this id
                    // rather than the field, which later assignments would change.
                    var productGroupId = _productGroupId;
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == productGroupId);
                    ProductsSearchListViewModel.Filter();
                    return;
                }
                // Zero means no group, so the search is reset to all products whose group's
                // material has the paint product type.
                var productGroupMaterialType = ProductGroupProductTypes.Paint;
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productGroupMaterialType);
                ProductsSearchListViewModel.Filter();
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }
        public decimal Quantity_gm2
        {
            get
            {
                return Model.GetGrammageQuantity();
            }
            set
            {
                // The assigned value is not used; the model recomputes grammage from the machine
                // paint quantity, and the change is announced.
                Model.SetGrammageQuantity(MachinePaintQuantity);
                NotifyPropertyChanged(nameof(Quantity_gm2));
            }
        }
        public decimal? Coverage_perc
        {
            get
            {
                return Model.GetCoverage();
            }
            set
            {
                // Coverage is stored before grammage is recomputed, and both properties are
                // announced so bound views refresh them together.
                Model.SetCoverage(value);
                Model.SetGrammageQuantity(MachinePaintQuantity);
                NotifyPropertyChanged(nameof(Quantity_gm2));
                NotifyPropertyChanged(nameof(Coverage_perc));
            }
        }
        public int? ProductId
        {
            get
            {
                return Model.Entity.ProductId;
            }
            set
            {
                // Null is stored as 0, the same value the selection callback uses for no
                // selection. The owning routing detail's list then re-evaluates its notes and
                // attachments commands.
                Model.Entity.ProductId = value.GetValueOrDefault();
                (SourceInnerEditableListViewModel as RoutingDetailMaterialPaintsInnerEditableListViewModel).RoutingDetailCollectionItemViewModel.SourceInnerEditableListViewModel.OpenAttachmentsCommand.RaiseCanExecuteChanged();
                (SourceInnerEditableListViewModel as RoutingDetailMaterialPaintsInnerEditableListViewModel).RoutingDetailCollectionItemViewModel.SourceInnerEditableListViewModel.OpenNotesCommand.RaiseCanExecuteChanged();
                // ProductGroupId is announced so bindings re-read it, but its getter loads the new
                // product's group only while the cached group is zero.
                NotifyPropertyChanged(nameof(ProductGroupId));
                NotifyPropertyChanged(nameof(ProductId));
            }
        }
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Built once per row, starting at the current product and with adding enabled.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                    _productsSearchListViewModel.isAddEnabled = true;
                    var productGroupMaterialType = ProductGroupProductTypes.Paint;
                    // The field is already assigned, so reading the property here returns the new
                    // instance instead of building another.
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productGroupMaterialType);
                    // A selection updates the unit, while clearing the selection sets ProductId to
                    // 0 and leaves the unit as it was. Re-selecting the current product skips the
                    // setter, so its command refreshes and notifications are not repeated.
                    _productsSearchListViewModel.OnSelectedModelChanged = (product) =>
                    {
                        if (product != null)
                        {
                            MainUnit = product.Entity.MainMeasureUnit.Code;
                        }
                        if (product == null)
                        {
                            ProductId = 0;
                        }
                        else if (product.Entity.Id != ProductId)
                        {
                            ProductId = product.Entity.Id;
                        }
                    };
                }
                return _productsSearchListViewModel;
            }
        }
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var model = new ProductGroupModel())
                    {
                        // Non-deleted groups keyed by id, each labelled as code and description
                        // joined by " - ". For example, code P1 with description Blue gives "P1 -
                        // Blue". The list is loaded once per row.
                        _productGroupComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }
        public Dictionary<int, string> CalculationBasisTypeComboItems
        {
            get
            {
                if (_calculationBasisTypeComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Items of the combo box described as CalculationBasisTypes, each label
                        // resolved from the application resources by its resource key; loaded once
                        // per row.
                        _calculationBasisTypeComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CalculationBasisTypes", new List<string> { nameof(ComboBox) }).Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _calculationBasisTypeComboItems;
            }
        }
        public decimal MachinePaintQuantity
        {
            get
            {
                if (_machinePaintQuantity == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The machine is that of the parent routing detail, reached through this
                        // row's source list.
                        var machineId = (SourceInnerEditableListViewModel as RoutingDetailMaterialPaintsInnerEditableListViewModel).RoutingDetailCollectionItemViewModel.Model.Entity.MachineId;
                        // No machine row leaves FirstOrDefault null, and a null PaintQuantity does
                        // the same; ?? turns both into 0. The result is cached, so this row keeps
                        // the quantity read at first access.
                        _machinePaintQuantity = dbContext.Machines.Where(x => x.Id == machineId).AsNoTracking().Select(x => x.PaintQuantity).FirstOrDefault() ?? 0;
                    }
                }
                return (decimal)_machinePaintQuantity;
            }
        }
        public RoutingDetailMaterialPaintCollectionItemViewModel(RoutingDetailMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext, RoutingDetailMaterialPaintsInnerEditableListViewModel sourceEditableList) : base(model, window, dbContext, sourceEditableList)
        {
        }
    }
}
