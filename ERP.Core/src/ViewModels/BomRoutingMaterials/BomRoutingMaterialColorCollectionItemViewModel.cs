/*
 * A view model for one color (ink) row in a BOM routing's material list, wrapping a
 * BomRoutingMaterialModel for binding. It builds two search lists on first use: one for color
 * products and one for cliche products, which can be narrowed by the machine printing mode.
 * Percent coverage, sheet area and piece area are edited one at a time: setting one clears the
 * other inputs, then coverage and grammage are recomputed through the model using the machine's
 * ink quantity. Many members cast SourceInnerEditableListViewModel to the colors list and walk up
 * to its routing editor, so the item must belong to such a list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using MindFusion.Diagramming;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace ERP.Core.ViewModels.BomRoutingMaterials
{
    /// <summary>
    /// One editable row in the colors list; the base class supplies Model, Window and the owning
    /// list.
    /// </summary>
    public class BomRoutingMaterialColorCollectionItemViewModel : BaseCollectionItemViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        /// <summary>
        /// Product search for the color itself; built lazily by ProductsSearchListViewModel.
        /// </summary>
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        private ProductsDynaSearchListViewModel _stereoProductsSearchListViewModel;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _calculationBasisTypeComboItems;
        private string _mainUnit;
        /// <summary>
        /// Cached product group of the selected product; 0 means not yet loaded or no group chosen.
        /// </summary>
        private int _productGroupId;

        /// <summary>
        /// Ink quantity of the routing's machine; null until MachineInkQuantity first reads it.
        /// </summary>
        private decimal? _machineInkQuantity;
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Seeded with the entity's current ProductId so an existing row opens with its
                    // product selected.
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                     _productsSearchListViewModel.CanAddPermission = true;
                    var productGroupMaterialType = ProductGroupProductTypes.Color;
                    // The field was assigned just above, so reading the property here returns it
                    // without rebuilding. Clearing leaves the color product type as the only
                    // filter until ProductGroupId replaces it.
                    ProductsSearchListViewModel.DefaultWhereExpressions.Clear();
                    ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productGroupMaterialType);
                    // Routes selection back into the row: MainUnit follows the product, a cleared
                    // selection stores 0, and ProductId is set only when the id differs, so the
                    // command refresh in its setter does not run for a reselection.
                    _productsSearchListViewModel.OnSelectedModelChanged = product =>
                    {
                        if (product != null)
                        {
                            MainUnit = product.MainMeasureUnitCode;
                        }
                        if (product == null)
                        {
                            ProductId = 0;
                            return;
                        }
                        if (product.Id != ProductId)
                        {
                            ProductId = product.Id;
                        }
                    };
                }
                return _productsSearchListViewModel;
            }
        }

        public ProductsDynaSearchListViewModel StereoProductsSearchListViewModel
        {
            get
            {
                if (_stereoProductsSearchListViewModel == null)
                {
                    // The entity's stereo id is nullable; 0 is passed when no cliche is set.
                    _stereoProductsSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.StereoProductId ?? 0, Window, true);
                    _stereoProductsSearchListViewModel.CanAddPermission = true;
                    var productGroupMaterialType = ProductGroupProductTypes.Cliche;
                    // The branch is chosen once, on first access: mode 0 filters only by cliche
                    // type, any other mode also requires the cliche's printing mode to match.
                    if (MachinePrintingModeId == 0)
                    {
                        _stereoProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productGroupMaterialType);
                    }
                    else
                    {
                        _stereoProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productGroupMaterialType 
                        && x.StereoDefinitionPrintingMode == MachinePrintingModeId);
                    }
                    // After a cliche is created from the list, it is selected and its id is
                    // written to the row; an insert that returns null or 0 is ignored.
                    _stereoProductsSearchListViewModel.AfterAdd = async insertedId =>
                    {
                        if (!insertedId.IsNullOrZero())
                        {
                            _stereoProductsSearchListViewModel.SetSelectedModel(insertedId);
                            Model.Entity.StereoProductId = _stereoProductsSearchListViewModel.SelectedModel.Id;
                        }
                    };
                    // Prepares a new cliche before the add form opens. It uses the first product
                    // group whose material has the cliche type (0 if there is none), attaches a
                    // stereo definition with this row's printing mode and default status, and
                    // copies Description1 from the parent BOM.
                    _stereoProductsSearchListViewModel.BeforeAdd = (productModel) =>
                    {
                        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var stereoProductTypeId = ProductGroupProductTypes.Cliche;
                            var productGroup = db.ProductGroups.Include("Material").Where(x => x.Material.ProductTypeId == stereoProductTypeId).AsNoTracking().FirstOrDefault();
                            productModel.ProductGroupId = productGroup == null ? 0 : productGroup.Id;
                        }
                        productModel.StereoDefinitionModel = new StereoDefinitionModel();
                        productModel.StereoDefinitionModel.Entity.PrintingMode = MachinePrintingModeId;
                        productModel.StereoDefinitionModel.SourceProductModel = productModel;
                        productModel.Entity.Description1 = bomModel.Description1;
                        productModel.StereoDefinitionModel.Entity.SystemStatusId = SystemStatusModel.GetDefaultId();
                    };
                    // Writes the cliche id straight to the entity; a cleared selection stores null
                    // rather than 0.
                    _stereoProductsSearchListViewModel.OnSelectedModelChanged = product =>
                    {
                        if (product == null)
                        {
                            Model.Entity.StereoProductId = null;
                            return;
                        }
                        if (product.Id != Model.Entity.StereoProductId)
                        {
                            Model.Entity.StereoProductId = product.Id;
                        }
                    };
                }
                return _stereoProductsSearchListViewModel;
            }
        }
        /// <summary>
        /// Product groups that are not deleted, keyed by Id and shown as "Code - Description", for
        /// example Code "P1" and Description "Inks" give "P1 - Inks". Loaded once per row.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroup = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroup.GetEntities(x => x.IsDeleted == false).ToList()
                            .Select(x =>
                            {
                                return new
                                {
                                    Key = x.Id,
                                    Value = x.Code + " - " + x.Description
                                };
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productGroupComboItems;
            }
        }
        /// <summary>
        /// Options of the combo box described as "CalculationBasisTypes", keyed by item Id, with
        /// labels taken from the application resources through each item's NameResourceKey. Loaded
        /// once per row.
        /// </summary>
        public Dictionary<int, string> CalculationBasisTypeComboItems
        {
            get
            {
                if (_calculationBasisTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        var filterNames = new List<string>() { "ComboBox" };
                        _calculationBasisTypeComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "CalculationBasisTypes", filterNames).ToList()
                            .Select(item =>
                            {
                                return new
                                {
                                    Key = item.Id,
                                    Value = App.Resources.GetByKey(item.NameResourceKey)
                                };
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _calculationBasisTypeComboItems;
            }
        }
        /// <summary>
        /// A null value is stored as 0. The setter refreshes the attachments and notes commands on
        /// the routing's materials view, since their availability depends on the chosen product,
        /// then notifies ProductGroupId and ProductId.
        /// </summary>
        public int? ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                Model.Entity.ProductId = value.GetValueOrDefault();
                (SourceInnerEditableListViewModel as BomRoutingMaterialsColorsInnerEditableListViewModel).BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel.OpenAttachmentsCommand.RaiseCanExecuteChanged();
                (SourceInnerEditableListViewModel as BomRoutingMaterialsColorsInnerEditableListViewModel).BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel.OpenNotesCommand.RaiseCanExecuteChanged();
                (SourceInnerEditableListViewModel as BomRoutingMaterialsColorsInnerEditableListViewModel).BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel.ReloadCommands();
                NotifyPropertyChanged(nameof(ProductGroupId));
                NotifyPropertyChanged(nameof(ProductId));
            }
        }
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
        /// <summary>
        /// The getter loads the group from the database only while the cache is 0 and a product is
        /// set; First requires that product row to exist.
        /// </summary>
        public int ProductGroupId
        {
            get
            {
                if (_productGroupId.IsNullOrZero() && !Model.Entity.ProductId.IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _productGroupId = db.Products.Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().Select(x => x.ProductGroupId).First();
                    }
                }

                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // A nonzero group replaces every search filter, including the color type filter,
                // with a group filter and re-runs the search. Zero only raises the notification
                // and leaves the current filter in place.
                if (_productGroupId != 0)
                {
                    ProductsSearchListViewModel.DefaultWhereExpressions.Clear();
                    // Copied into a local so the filter expression keeps this group id even if the
                    // field changes later.
                    var productGroupId = _productGroupId;
                    ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductGroupId == productGroupId);
                    ProductsSearchListViewModel.Filter(false);
                }
                else
                {
                    NotifyPropertyChanged(nameof(ProductGroupId));
                }
            }
        }
        /// <summary>
        /// Grammage per square meter as computed by the model. The setter ignores the assigned
        /// value and recomputes grammage from the current coverage and MachineInkQuantity.
        /// </summary>
        public decimal Quantity_gm2
        {
            get
            {
                return Model.GetGrammageQuantity();
            }
            set
            {
                Model.SetGrammageQuantity(MachineInkQuantity);
                NotifyPropertyChanged(nameof(Quantity_gm2));
            }
        }

        /// <summary>
        /// Coverage in percent for the UI; the entity stores it as a fraction, so 25 is compared
        /// with 0.25.
        /// </summary>
        public decimal? Coverage_perc
        {
            get
            {
                return Model.GetCoverage();
            }
            set
            {
                // Only a real change clears both areas and recomputes grammage. The notifications
                // always fire, so bindings re-read the model's values even when nothing changed.
                if (Model.Entity.Coverage != (value / 100))
                {
                    Model.SetCoverage(value);
                    // Percent is now the input, so both area values are cleared and stop driving
                    // coverage.
                    Model.Entity.SheetCoverageCmq = null;
                    Model.Entity.PieceCoverageCmq = null;
                    Model.SetGrammageQuantity(MachineInkQuantity);
                }
                NotifyPropertyChanged(nameof(Quantity_gm2));
                NotifyPropertyChanged(nameof(Coverage_perc));
                NotifyPropertyChanged(nameof(SheetCoverage_cmq));
                NotifyPropertyChanged(nameof(PieceCoverage_cmq));
            }
        }

        /// <summary>
        /// Sheet coverage area; setting it clears the piece area.
        /// </summary>
        public decimal? SheetCoverage_cmq
        {
            get
            {
                return Model.Entity.SheetCoverageCmq;
            }
            set
            {
                // When the sheet area is set, the piece area is cleared and CalculateCoverage
                // derives the coverage from the area with the parent BOM; grammage is recomputed
                // after that because it depends on coverage.
                if (Model.Entity.SheetCoverageCmq != value)
                {
                    Model.Entity.SheetCoverageCmq = value;
                    Model.Entity.PieceCoverageCmq = null;
                    Model.CalculateCoverage(bomModel);
                    Model.SetGrammageQuantity(MachineInkQuantity);
                }
                NotifyPropertyChanged(nameof(Quantity_gm2));
                NotifyPropertyChanged(nameof(Coverage_perc));
                NotifyPropertyChanged(nameof(SheetCoverage_cmq));
                NotifyPropertyChanged(nameof(PieceCoverage_cmq));
            }
        }

        /// <summary>
        /// Piece coverage area; setting it clears the sheet area.
        /// </summary>
        public decimal? PieceCoverage_cmq
        {
            get
            {
                return Model.Entity.PieceCoverageCmq;
            }
            set
            {
                // Same order as SheetCoverage_cmq with the roles swapped: the new piece area
                // becomes the input and the sheet area is cleared.
                if (Model.Entity.PieceCoverageCmq != value)
                {
                    Model.Entity.PieceCoverageCmq = value;
                    Model.Entity.SheetCoverageCmq = null;
                    Model.CalculateCoverage(bomModel);
                    Model.SetGrammageQuantity(MachineInkQuantity);
                }
                NotifyPropertyChanged(nameof(Quantity_gm2));
                NotifyPropertyChanged(nameof(Coverage_perc));
                NotifyPropertyChanged(nameof(PieceCoverage_cmq));
                NotifyPropertyChanged(nameof(SheetCoverage_cmq));
            }
        }

        /// <summary>
        /// Parent BOM, reached through the routing editor's owning components view. When that view
        /// has no FatherBomModel, the BOM of its alternative cycle is used.
        /// </summary>
        private BomModel bomModel
        {
            get
            {
                var parent = (SourceInnerEditableListViewModel as BomRoutingMaterialsColorsInnerEditableListViewModel).BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel;
                if (parent.FatherBomModel == null)
                    return parent.FatherBomAlternativeCycleModel.BomModel;
                else
                    return parent.FatherBomModel;
            }
        }

        /// <summary>
        /// True when the owning components view has no FatherBomModel, the case in which bomModel
        /// falls back to the alternative cycle.
        /// </summary>
        private bool isAlternativeCycle
        {
            get
            {
                var parent = (SourceInnerEditableListViewModel as BomRoutingMaterialsColorsInnerEditableListViewModel).BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel;
                if (parent.FatherBomModel == null)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Read-only ink quantity of the machine on this row's routing.
        /// </summary>
        public decimal MachineInkQuantity
        {
            get
            {
                // Queried once per row. A missing machine or a null InkQuantity gives 0, and that
                // 0 is cached too, so a later change to the routing's machine is not picked up.
                if (!_machineInkQuantity.HasValue)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int machineId = (SourceInnerEditableListViewModel as BomRoutingMaterialsColorsInnerEditableListViewModel).BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId;
                        _machineInkQuantity = db.Machines.Where(x => x.Id == machineId).AsNoTracking().Select(x => x.InkQuantity).FirstOrDefault() ?? 0;
                    }
                }
                return _machineInkQuantity.Value;
            }
        }

        private int _clicheProductTypeId = ProductGroupProductTypes.Cliche;
        /// <summary>
        /// Printing mode used to filter and create cliches; 0 means no mode filter.
        /// </summary>
        public int MachinePrintingModeId { get; set; }
        /// <summary>
        /// The mode is stored here, before anything can read StereoProductsSearchListViewModel,
        /// because that list fixes its filter branch when it is first built.
        /// </summary>
        public BomRoutingMaterialColorCollectionItemViewModel(BomRoutingMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext, 
            BomRoutingMaterialsColorsInnerEditableListViewModel sourceEditableList, int machinePrintingModeId) : 
            base(model, window, dbContext, sourceEditableList)
        {
            MachinePrintingModeId = machinePrintingModeId;
        }
    }
}
