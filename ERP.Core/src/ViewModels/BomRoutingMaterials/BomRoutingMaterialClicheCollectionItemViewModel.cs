/*
 * Drives one cliche row of a BOM routing's materials list. Choosing a product in the embedded
 * product search sets ProductId, which loads that product, updates MainUnit and passes it to the
 * callback given by the owner. When a new cliche product is created from the search, BeforeAdd
 * pre-fills its stereo definition from the parent BOM, the sibling color and paint rows and the
 * machine's printing units. The search list is created lazily on first access, and its filters
 * depend on MachinePrintingModeId and MachineId, so both must be set (the constructor does this)
 * before the list is first read.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.BomRoutingMaterials
{
	public class BomRoutingMaterialClicheCollectionItemViewModel : BaseCollectionItemViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        #region Fields
        /// <summary>
        /// Callback from the owning list, called with the loaded product each time a non-zero
        /// ProductId is assigned.
        /// </summary>
        private Action<ProductModel> _onSelectedCliche;
        private string _mainUnit;
        /// <summary>
        /// Zero means not yet known; the getter then fills it from the database.
        /// </summary>
        private int _productGroupId;
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _calculationBasisTypeComboItems;
        #endregion

        #region Properties
        public string MainUnit
        {
            get => _mainUnit;
            set
            {
                _mainUnit = value;
                NotifyPropertyChanged("MainUnit");
            }
        }

        /// <summary>
        /// Reading lazily resolves the group of the current product and caches it. Writing a
        /// non-zero value replaces every default filter of the product search, including the cliche
        /// type and printing-mode filter, with a filter on that group and re-runs the search
        /// without notifying; writing zero only raises the change notification.
        /// </summary>
        public int ProductGroupId
        {
            get
            {
                if (MathExtensions.IsNullOrZero(_productGroupId) && !MathExtensions.IsNullOrZero(Model.Entity.ProductId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if the product row no longer exists.
                        _productGroupId = dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().Select(x => x.ProductGroupId).First();
                    }
                }
                return _productGroupId;
            }

            set
            {
                _productGroupId = value;
                if (_productGroupId != 0)
                {
                    ProductsSearchListViewModel.DefaultWhereExpressions.Clear();
                    // Copying the field into a local fixes the value in the filter expression, so
                    // a later change of the field does not alter this filter.
                    var productGroupId = _productGroupId;
                    ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductGroupId == productGroupId);
                    ProductsSearchListViewModel.Filter(false);
                }
                else
                {
                    NotifyPropertyChanged("ProductGroupId");
                }
            }
        }

        /// <summary>
        /// Setting a non-zero id loads the product with its main measure unit and group in a
        /// short-lived context, updates MainUnit and notifies the owner before the id is stored.
        /// Setting zero stores it without clearing MainUnit or calling the callback.
        /// </summary>
        public int ProductId
        {
            get
            {
                return Model.Entity.ProductId;
            }
            set
            {
                if (!MathExtensions.IsNullOrZero(value))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productModel = new ProductModel(dbContext.Products.Where(x => x.Id == value).Include(x => x.MainMeasureUnit).Include(x => x.ProductGroup).FirstOrDefault());
                        MainUnit = productModel.Entity.MainMeasureUnit.Code;
                        _onSelectedCliche.Invoke(productModel);
                    }
                }

                // Stored after the callback, so the callback still sees the previous id on the
                // entity.
                Model.Entity.ProductId = value;

                    (SourceInnerEditableListViewModel as BomRoutingMaterialsClichesInnerEditableListViewModel).BomRoutingMaterialsInnerViewModel.OpenAttachmentsCommand.RaiseCanExecuteChanged();
                    (SourceInnerEditableListViewModel as BomRoutingMaterialsClichesInnerEditableListViewModel).BomRoutingMaterialsInnerViewModel.OpenNotesCommand.RaiseCanExecuteChanged();

                // ProductGroupId is notified because its getter derives the group from this id
                // when no group is cached.
                NotifyPropertyChanged("ProductGroupId");
                NotifyPropertyChanged("ProductId");
                // The deposit location name shown on the model depends on the product, so the
                // model is told to refresh it.
                Model.NotifyPropertyChanged(nameof(BomRoutingMaterialModel.ClicheDepositLocationName));
            }
        }

        public int MachinePrintingModeId { get; set; }

        public int MachineId { get; set; }

        /// <summary>
        /// Walks up from the owning cliche list to the BOM components list; if that list has no
        /// father BOM, the BOM of its alternative cycle is used.
        /// </summary>
        private BomModel bomModel
        {
            get
            {
                var fatherEditableListViewModel = (SourceInnerEditableListViewModel as BomRoutingMaterialsClichesInnerEditableListViewModel).BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel;
                var bomModel = fatherEditableListViewModel.FatherBomModel != null ? fatherEditableListViewModel.FatherBomModel : fatherEditableListViewModel.FatherBomAlternativeCycleModel.BomModel;
                return bomModel;
            }
        }

        /// <summary>
        /// True when the BOM components list above this row has no father BOM, which is the case
        /// where bomModel falls back to the alternative cycle.
        /// </summary>
        private bool isAlternativeCycle
        {
            get
            {
                return ((SourceInnerEditableListViewModel as BomRoutingMaterialsClichesInnerEditableListViewModel).BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel).FatherBomModel == null;
            }
        }

        /// <summary>
        /// The field is assigned before any handler or filter is set up, so the nested reads of
        /// this property further down return the new instance instead of creating another.
        /// </summary>
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
			{
				if (_productsSearchListViewModel == null)
				{
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, false);
                    _productsSearchListViewModel.CanAddPermission = true;
					// After a new product is saved from the search window, it is selected in the
					// list and becomes this row's product.
					_productsSearchListViewModel.AfterAdd = async insertedId =>
					{
						if (!MathExtensions.IsNullOrZero(insertedId))
						{
                            _productsSearchListViewModel.SetSelectedModel(insertedId);
                            ProductId = _productsSearchListViewModel.SelectedModel.Id;
                        }
                    };
                    // Lets a saved product from the edit window be applied to the BOM on close;
                    // see OnProductsWindowClosing.
                    _productsSearchListViewModel.OnClose += OnProductsWindowClosing;

                    // Runs before a new product is created from the search and pre-fills it as a
                    // cliche whose stereo definition is copied from the parent BOM.
                    _productsSearchListViewModel.BeforeAdd = productModel =>
                    {
                        int machinePrintingUnits;
                        int maxPrintingUnits;
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var stereoProductTypeId = ProductGroupProductTypes.Cliche;
                            // Takes the first product group whose material has the cliche product
                            // type; with no such group, the new product gets group id 0.
                            var cliche = dbContext.ProductGroups.Include(nameof(ProductGroup.Material)).Where(x => x.Material.ProductTypeId == stereoProductTypeId).AsNoTracking().FirstOrDefault();
                            productModel.ProductGroupId = cliche?.Id ?? 0;
                            // Printing units of this row's machine; DefaultIfEmpty plus ?? gives 1
                            // when the machine is missing or has no value.
                            machinePrintingUnits = dbContext.Machines.Where(x => !x.IsDeleted && x.Id == MachineId).Select(x => x.PrintingUnits).DefaultIfEmpty((int?)1).Max() ?? 1;
                            // Largest printing-unit count over non-deleted machines whose printing
                            // mode is not 2, again defaulting to 1.
                            maxPrintingUnits = dbContext.Machines.Where(x => !x.IsDeleted && x.PrintingMode != 2).Select(x => x.PrintingUnits).DefaultIfEmpty((int?)1).Max() ?? 1;
                        }

                        // A fresh stereo definition with the machine's printing mode and the
                        // default system status, linked back to the product being created.
                        productModel.StereoDefinitionModel = new StereoDefinitionModel(null);
                        productModel.StereoDefinitionModel.Entity.PrintingMode = MachinePrintingModeId;
                        productModel.StereoDefinitionModel.SourceProductModel = productModel;
                        productModel.Entity.Description1 = bomModel.Description1;
                        productModel.StereoDefinitionModel.Entity.SystemStatusId = SystemStatusModel.GetDefaultId();

                        // The size, customer reference, quality and cutter copying below is
                        // skipped when any of these three customization checks is true.
                        if (!CustomizedCode.IsVellalor() && !CustomizedCode.IsDallavik() && !CustomizedCode.IsLandebex())
                        {
                            // Size is copied only when both width and length are non-zero, so a
                            // partly filled BOM never gives a half-set size.
                            if (!MathExtensions.IsNullOrZero(bomModel.PieceWidth) && !MathExtensions.IsNullOrZero(bomModel.PieceLength))
                            {
                                productModel.StereoDefinitionModel.Entity.PieceWidth = bomModel.PieceWidth;
                                productModel.StereoDefinitionModel.Entity.PieceLength = bomModel.PieceLength;
                            }

                            if (!string.IsNullOrEmpty(bomModel.CustomerReference))
                            {
                                productModel.StereoDefinitionModel.Entity.CustomerReference = bomModel.CustomerReference;
                            }

                            if (!MathExtensions.IsNullOrZero(bomModel.ProductionQualityId))
                            {
                                productModel.StereoDefinitionModel.Entity.QualityId = bomModel.ProductionQualityId;
                            }

                            // Invoked immediately; returns the first non-deleted routing material,
                            // across all BOM components, whose product belongs to a group with the
                            // cutter product type, or null when none matches.
                            productModel.StereoDefinitionModel.CutterId = new Func<int?>(() =>
                            {
                                foreach (var bomComponent in bomModel.Entity.BomComponents)
                                {
                                    if (bomComponent.BomRouting != null)
                                    {
                                        foreach (var bomRoutingMaterial in bomComponent.BomRouting.BomRoutingMaterials.Where(x => x.IsDeleted == false))
                                        {
                                            var productId = bomRoutingMaterial.ProductId;
                                            // One context per routing material, so a BOM with many
                                            // materials opens many contexts before a cutter is
                                            // found.
                                            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                            {
                                                var product = dbContext.Products.Include(nameof(Product.ProductGroup)).Include(nameof(Product.Tools)).Include("ProductGroup.Material").Where(x => x.Id == productId).AsNoTracking().FirstOrDefault();
                                                if (product != null && product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Cutter)
                                                {
                                                    return productId;                                                       
                                                }
                                            }
                                        }
                                    }
                                }
                                return default(int?);
                            })();
                        }

                        // Ink and paint data are copied unless the last customization check is
                        // true; missing counts in BomDetail become 0.
                        if (!CustomizedCode.IsLandebex())
                        {
                            productModel.StereoDefinitionModel.Entity.PaintsNumber = bomModel.Entity.BomDetail.PaintsNumber.GetValueOrDefault();
                            productModel.StereoDefinitionModel.PaintCoverage = bomModel.PaintCoverage;
                            productModel.StereoDefinitionModel.M2Paint = bomModel.M2Paint;
                            productModel.StereoDefinitionModel.Entity.InksNumber = bomModel.Entity.BomDetail.InksNumber.GetValueOrDefault();
                            productModel.StereoDefinitionModel.InkCoverage = bomModel.InkCoverage;
                            productModel.StereoDefinitionModel.M2Ink = bomModel.M2Ink;

                            // Each color row of the sibling colors list that has a product becomes
                            // an ink line with the color material type and the row's own sequence.
                            foreach (var modelColor in (SourceInnerEditableListViewModel as BomRoutingMaterialsClichesInnerEditableListViewModel).BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel)
                            {
                                if (!MathExtensions.IsNullOrZero(modelColor.ProductId))
                                {
                                    productModel.StereoDefinitionModel.Entity.StereoDefinitionInks.Add(new StereoDefinitionInk
                                    {
                                        ProductId = modelColor.ProductId ?? 0,
                                        Coverage = modelColor.Model.GetCoverage(),
                                        MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color"),
                                        Sequence = modelColor.Model.Entity.Sequence
                                    });
                                }
                            }

                            // Paint rows become ink lines with the paint material type and a
                            // shifted sequence.
                            foreach (var modelPaint in (SourceInnerEditableListViewModel as BomRoutingMaterialsClichesInnerEditableListViewModel).BomRoutingMaterialsInnerViewModel.BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel)
                            {
                                if (!MathExtensions.IsNullOrZero(modelPaint.ProductId))
                                {
                                    // The sequence shift is the maximum printing units minus this
                                    // machine's units; for example, paint sequence 1 on a 4-unit
                                    // machine with a 6-unit maximum gives 1 - 4 + 6 = 3.
                                    productModel.StereoDefinitionModel.Entity.StereoDefinitionInks.Add(new StereoDefinitionInk
                                    {
                                        ProductId = modelPaint.ProductId ?? 0,
                                        Coverage = modelPaint.Model.GetCoverage(),
                                        MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint"),
                                        Sequence = modelPaint.Model.Entity.Sequence - machinePrintingUnits + maxPrintingUnits
                                    });
                                }
                            }
                        }
                    };

                    // Default search filter: only cliche products, and when a printing mode is
                    // set, only cliches whose stereo definition has that mode.
                    var productGroupMaterialType = ProductGroupProductTypes.Cliche;
                    ProductsSearchListViewModel.DefaultWhereExpressions.Clear();
                    if (MachinePrintingModeId == 0)
                    {
                        ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productGroupMaterialType);
                    }
                    else
                    {
                        // MachinePrintingModeId is read through the instance each time the filter
                        // is evaluated, not copied at this point.
                        ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productGroupMaterialType && x.StereoDefinitionPrintingMode == MachinePrintingModeId);
                    }

                    // Keeps ProductId in step with the search selection; clearing the selection
                    // clears the product.
                    _productsSearchListViewModel.OnSelectedModelChanged += selectedModel =>
					{
						if (selectedModel == null)
						{
							// Source list view model changed to null.
							ProductId = 0;
							return;
						}

						// Source model changed.
						if (selectedModel.Id != ProductId)
						{
                            // The comparison avoids re-running the ProductId setter, with its
                            // database load and callback, when the same product is selected again.
                            ProductId = selectedModel.Id;
                        }
				    };
				}

				return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// When the product edit window closes after a save, the close is cancelled to ask whether
        /// the BOM should be updated. On yes, the stored product id is zeroed and the product
        /// reselected, so the selection handler's id comparison cannot treat the reselected product
        /// as unchanged. The handler then removes itself from Closing before closing the window, so
        /// this close is not intercepted again.
        /// </summary>
        private async void OnProductsWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var window = sender as DynaWindow;
            var context = (window as DynaWindow)?.DataContext as ProductEditViewModel;
            if (context.HasSaved)
            {
                e.Cancel = true;

                var mvResult = await DialogsManager.PromptYesNoDialog(window, "", App.Resources.GetByKey("BomRoutingMaterials.ShouldUpdateBom.Title.Label"), MessageDialogStyle.AffirmativeAndNegative);

                if (mvResult)
                {
                    var selectedId = ProductsSearchListViewModel.SelectedModel.Id;
                    Model.Entity.ProductId = 0;
                    ProductsSearchListViewModel.SetSelectedModel(selectedId);
                }

                window.Closing -= OnProductsWindowClosing;
                window.Close();
            }
        }

        /// <summary>
        /// Cached after the first read: every non-deleted product group keyed by id, shown as code
        /// and description joined by a dash.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { key = x.Id, value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(k => k.key, v => v.value);
                    }
                }
                return _productGroupComboItems;
            } 
		}

        /// <summary>
        /// Cached after the first read: non-deleted combo box items of the CalculationBasisTypes
        /// combo box, with the ComboBox navigation included for the filter, and text taken from
        /// each item's resource key.
        /// </summary>
        public Dictionary<int, string> CalculationBasisTypeComboItems
        {
            get
            {
                if (_calculationBasisTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _calculationBasisTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CalculationBasisTypes", new List<string> { "ComboBox" })
                            .Select(x => new { key = x.Id, value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(k => k.key, v => v.value);
                    }
                }
                return _calculationBasisTypeComboItems;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Stores the owner's callback and the machine values that the lazily built product search
        /// uses for its filters and for pre-filling new cliches.
        /// </summary>
        public BomRoutingMaterialClicheCollectionItemViewModel(BomRoutingMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext, BomRoutingMaterialsClichesInnerEditableListViewModel sourceEditableList, Action<ProductModel> onSelectedCliche, int machinePrintingModeId, int machineId) : base(model, window, dbContext, sourceEditableList) 
		{
            _onSelectedCliche = onSelectedCliche;
            MachinePrintingModeId = machinePrintingModeId;
            MachineId = machineId;
        }
        #endregion       
    }
}
