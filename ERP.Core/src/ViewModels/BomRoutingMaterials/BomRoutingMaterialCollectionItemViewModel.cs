/*
 * Backs one editable row of a BOM routing's material list: its product, unit of measure, quantity
 * and the flags that feed the BOM weight. A product is picked through ProductsSearchListViewModel,
 * whose selection callback sets ProductId. That setter calls UpdateBomOnMaterialUpdate, which
 * resets the unit list and, when the override setting is on and the product is a cutter, copies
 * the product's dimensions and its first non-deleted tool's data into the father BOM and routing.
 * BeforeAdd works the other way, filling a new cutter product from the father BOM and routing.
 * Lookup lists and the product group load on first read and are cached in private fields, and the
 * parent list, routing editor and BOM are reached by casting SourceInnerEditableListViewModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Maps.MapControl.WPF;
using System.Data.Entity;

namespace ERP.Core.ViewModels.BomRoutingMaterials
{
	/// <summary>
	/// Each instance wraps one BomRoutingMaterialModel. The properties below query the database
	/// when they are first read, not when the row is built.
	/// </summary>
	public class BomRoutingMaterialCollectionItemViewModel : BaseCollectionItemViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
	{
		/// <summary>
		/// Created on the first read of ProductsSearchListViewModel and reused afterwards; its
		/// callbacks close over this row.
		/// </summary>
		private ProductsDynaSearchListViewModel _productsSearchListViewModel;
		/// <summary>
		/// Lazily filled combo caches, where null means not loaded yet. UpdateBomOnMaterialUpdate
		/// clears the measure-unit cache when the product changes.
		/// </summary>
		private Dictionary<int, string> _productGroupComboItems;
		private Dictionary<int, string> _calculationBasisTypeComboItems;
		private Dictionary<int, string> _measureUnitComboItems;
		/// <summary>
		/// Zero means unknown, and the getter then derives it from the product. The setter resets
		/// the decimals cache so the new group's value is read again.
		/// </summary>
		private int _productGroupId;
		/// <summary>
		/// Zero also makes ProductGroupDecimalsNumber query again, so a group whose stored
		/// DecimalsNumber is 0 is re-read on every access.
		/// </summary>
		private int _productGroupDecimalsNumber;

		public ProductsDynaSearchListViewModel ProductsSearchListViewModel
		{
			get
			{
				if (_productsSearchListViewModel == null)
				{
					// Opens with the row's current product preselected. After a product is added
					// from the list, a non-zero inserted id is selected in it.
					_productsSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, false)
					{
						CanAddPermission = true,
						AfterAdd = async insertedId =>
						{
							if (!insertedId.IsNullOrZero())
							{
								_productsSearchListViewModel.SetSelectedModel(insertedId);
							}
						}
					};

					// When a product window opened from the list closes, OnProductsWindowClosing
					// may cancel that close to ask whether the BOM should be updated.
					_productsSearchListViewModel.OnClose += OnProductsWindowClosing;

					// Prepares a product that is about to be created from the list. If a group is
					// chosen, the product takes that group and counts as a cutter only if the
					// group's material type is Cutter. If no group is chosen, it takes the first
					// non-deleted cutter group, or 0 if there is none, and is always treated as a
					// cutter.
					_productsSearchListViewModel.BeforeAdd = productModel =>
					{
						bool ProductGroup_Cutter = false;
						if (!ProductGroupId.IsNullOrZero())
						{
							using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
							{
								int cutterProductTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;
								// Include loads Material so the type check needs no second query.
								// If the chosen group id is not found, the product keeps its group
								// and is not treated as a cutter.
								var productGroup = dbContext.ProductGroups.Include("Material").Where(x => x.Id == ProductGroupId).AsNoTracking().FirstOrDefault();
								if (productGroup != null)
								{
									productModel.ProductGroupId = productGroup.Id;
									ProductGroup_Cutter = productGroup.Material.ProductTypeId == cutterProductTypeId;
								}
							}
						}
						else
						{
							using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
							{
								int cutterProductTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;
								var productGroup = dbContext.ProductGroups.Include("Material").Where(x => x.Material.ProductTypeId == cutterProductTypeId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
								productModel.ProductGroupId = productGroup != null ? productGroup.Id : 0;
								ProductGroup_Cutter = true;
							}
						}

						if (ProductGroup_Cutter)
						{
							// A cutter product gets a tool with the default system status, an
							// empty detail record and one machine link to the routing's machine.
							productModel.ToolModel = new ToolModel(null)
							{
								SourceProductModel = productModel,
								Entity = { SystemStatusId = SystemStatusModel.GetDefaultId() }
							};

							// bomModel resolves to the father BOM, or to the alternative cycle's
							// BOM when there is no father.
							productModel.Entity.Description1 = bomModel.Description1;

							productModel.ToolModel.Entity.ToolDetail = new ToolDetail();

							productModel.ToolModel.Entity.ToolMachines.Add(new ToolMachine()
							{
								MachineId = (SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId
							});

							// Copying BOM measures into the new tool is skipped entirely when the
							// customization check returns true.
							if (!CustomizedCode.IsLandebex())
							{
								if (!bomModel.Entity.BomDetail.ProductionQualityId.IsNullOrZero())
								{
									using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
									{
										// Takes the flute of the BOM's production quality; if that
										// quality row is missing, FirstOrDefault yields the
										// default value.
										productModel.ToolModel.Entity.FluteDefinitionId = dbContext.Qualities.Where(x => x.Id == bomModel.Entity.BomDetail.ProductionQualityId).AsNoTracking().Select(x => x.FluteId).FirstOrDefault();
									}
								}

								if (!bomModel.ToolLength.IsNullOrZero())
								{
									productModel.Entity.Dimension1 = bomModel.ToolWidth;
								}

								if (!bomModel.ToolWidth.IsNullOrZero())
								{
									productModel.Entity.Dimension2 = bomModel.ToolLength;
								}

								// Each remaining BOM value is copied only when it is non-null and
								// non-zero, so blank BOM fields leave the new tool's values
								// untouched.
								if (!bomModel.M2Conai.IsNullOrZero())
								{
									productModel.ToolModel.Entity.M2Conai = bomModel.M2Conai;
								}

								if (!bomModel.SheetWidth.IsNullOrZero())
								{
									productModel.ToolModel.Entity.SheetGrossSize1 = bomModel.SheetWidth;
								}

								if (!bomModel.SheetLength.IsNullOrZero())
								{
									productModel.ToolModel.Entity.SheetGrossSize2 = bomModel.SheetLength;
								}

								if (!bomModel.ToolWidth.IsNullOrZero())
								{
									productModel.ToolModel.Entity.SheetNetSize1 = bomModel.ToolWidth;
								}

								if (!bomModel.ToolLength.IsNullOrZero())
								{
									productModel.ToolModel.Entity.SheetNetSize2 = bomModel.ToolLength;
								}

								if (!bomModel.PieceWidth.IsNullOrZero())
								{
									productModel.ToolModel.Entity.PieceSize1 = bomModel.PieceWidth;
								}

								if (!bomModel.PieceLength.IsNullOrZero())
								{
									productModel.ToolModel.Entity.PieceSize2 = bomModel.PieceLength;
								}

								if (!bomModel.Entity.BomDetail.BoxInternalWidth.IsNullOrZero())
								{
									productModel.ToolModel.Entity.BoxInternalWidth = bomModel.Entity.BomDetail.BoxInternalWidth;
								}

								if (!bomModel.Entity.BomDetail.BoxInternalHeight.IsNullOrZero())
								{
									productModel.ToolModel.Entity.BoxInternalHeight = bomModel.Entity.BomDetail.BoxInternalHeight;
								}

								if (!bomModel.Entity.BomDetail.BoxInternalLength.IsNullOrZero())
								{
									productModel.ToolModel.Entity.BoxInternalLength = bomModel.Entity.BomDetail.BoxInternalLength;
								}

								// Output is taken from the routing's NumberOut only when it is
								// above 1; a value of 1, 0 or null leaves Output unset.
								if (!(SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.Model.Entity.BomRouting.NumberOut.IsNullOrZero() && (SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.Model.Entity.BomRouting.NumberOut > 1)
								{
									productModel.ToolModel.Entity.Output = (SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.Model.Entity.BomRouting.NumberOut;
								}
							}
						}
					};

					// Filtra la lista in base al gruppo merceologico selezionato
					_productsSearchListViewModel.DefaultWhereExpressions.Add(x => (ProductGroupId == 0 || x.ProductGroupId == ProductGroupId));

					// Keeps ProductId in step with the list. Clearing the selection sets it to 0,
					// and a different product sets it, which runs UpdateBomOnMaterialUpdate
					// through the setter. When no group was chosen, the product's own group is
					// then adopted.
					_productsSearchListViewModel.OnSelectedModelChanged = (product) => {
						if (product == null)
						{
							ProductId = 0;
							return;
						}

						if (product.Id != ProductId)
						{
							ProductId = product.Id;
						}

						if (ProductGroupId.IsNullOrZero() && !ProductId.IsNullOrZero())
						{
							// First throws if the product id no longer exists. Assigning through
							// the setter also refilters the list by the adopted group.
							ProductGroupId = DbContext.Products.Where(x => x.Id == ProductId).Select(x => x.ProductGroupId).First();

						}
					};

				}
				return _productsSearchListViewModel;
			}
		}
		
		/// <summary>
		/// Maps each non-deleted group id to its code and description joined by a dash. The map is
		/// loaded once per row.
		/// </summary>
		public Dictionary<int, string> ProductGroupComboItems
		{
			get
			{
				if (_productGroupComboItems == null)
				{
					using (ProductGroupModel productGroupModel = new ProductGroupModel())
					{
						_productGroupComboItems = productGroupModel
							.GetEntities(x => x.IsDeleted == false)
							.Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Id, x => x.Description);
						;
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
					using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
					{
						// Keeps only items of the CalculationBasisTypes combo box, including
						// ComboBox so the filter can read its description. Labels come from
						// resource keys and are inserted in SortIndex order.
						IEnumerable<ComboBoxItem> results = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "CalculationBasisTypes", new List<string>() { "ComboBox" });

						_calculationBasisTypeComboItems = results
							.OrderBy(x => x.SortIndex)
							.Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
							.ToDictionary(x => x.Id, x => x.Description);
					}
				}



				return _calculationBasisTypeComboItems;
			}
		}

		public Dictionary<int, string> MeasureUnitComboItems
		{
			get
			{
				if (_measureUnitComboItems == null)
				{
					using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
					{
						// Limits the list to the product's main and alternative units. With no
						// product the id list is empty, so the dictionary is empty too.
						List<int> measureUnitsId = _getMeasureUnits();
						_measureUnitComboItems = measureUnitModel
							.GetEntities(x => x.IsDeleted == false && measureUnitsId.Contains(x.Id))
							.Select(x => new {x.Id, Code = x.Code ?? ""})
							.ToDictionary(x => x.Id, x => x.Code);
						;
					}
				}

				return _measureUnitComboItems;
			}
		}

		/// <summary>
		/// Reads the two unit ids with two queries and returns a shared id once, so it isn't
		/// offered twice. For example, main 3 and alternative 3 give [3], while main 3 and
		/// alternative 7 give [3, 7].
		/// </summary>
		private List<int> _getMeasureUnits()
		{
			if (Model.Entity.ProductId.IsNullOrZero())
			{
				return new List<int>();
			}

			// First throws when the stored product id does not exist.
			int mainMU = DbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.MainMeasureUnitId).First();
			int alternativeMU = DbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.AlternativeMeasureUnitId).First();
			
			if (mainMU == alternativeMU)
			{
				return new List<int>(){ mainMU };
			}

			return new List<int>() { mainMU, alternativeMU };
		}

		/// <summary>
		/// The getter falls back to the product's group when none is set. The setter clears the
		/// decimals cache, then refilters the product list for a non-zero group or only raises
		/// change notifications for zero.
		/// </summary>
		public int ProductGroupId 
		{
			get
			{
				// Fetched once and kept while non-zero. Only the setter writes the field
				// afterwards, so a later product change alone does not reset it.
				if (_productGroupId.IsNullOrZero() && !Model.Entity.ProductId.IsNullOrZero())
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						_productGroupId = dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().Select(x => x.ProductGroupId).First();
					}
				}

				return _productGroupId; 
			}
			set 
			{ 
			            _productGroupId = value;
			            _productGroupDecimalsNumber = 0;
			            // A non-zero group refilters the list through the DefaultWhereExpressions
			            // filter, which reads ProductGroupId each time it runs.
			            if (_productGroupId!=0)
                            this.ProductsSearchListViewModel.Filter(false);
			            else
			            {
			                this.NotifyPropertyChanged("ProductGroupId");
			                this.NotifyPropertyChanged("ProductGroupDecimalsNumber");
			            }
			       } 
		}

		/// <summary>
		/// Defaults to 2 decimals when no group is known. Otherwise it uses the group's
		/// DecimalsNumber, or 0 when the group row is missing.
		/// </summary>
		public int ProductGroupDecimalsNumber
		{
			get
			{
				if (_productGroupDecimalsNumber.IsNullOrZero())
				{
					if (!ProductGroupId.IsNullOrZero())
					{
						_productGroupDecimalsNumber = DbContext.ProductGroups.Where(x => x.Id == ProductGroupId).Select(x => x.DecimalsNumber).FirstOrDefault();
					}
					else
					{
						_productGroupDecimalsNumber = 2;
					}
				}

				return _productGroupDecimalsNumber;
			}
			set
			{
				_productGroupDecimalsNumber = value;
				NotifyPropertyChanged("ProductGroupId");
			}
		}

		/// <summary>
		/// Setting an unchanged id does nothing. Otherwise the entity is updated before
		/// UpdateBomOnMaterialUpdate, which reads Model.Entity.ProductId, and then the attachments
		/// and notes commands re-check whether they can run for the new product.
		/// </summary>
		public int ProductId
		{
			get
			{
				return Model.Entity.ProductId;
			}
			set
			{
				if (Model.Entity.ProductId == value)
				{
					return;
				}

				Model.Entity.ProductId = value;

				UpdateBomOnMaterialUpdate();

				(SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel.OpenAttachmentsCommand.RaiseCanExecuteChanged();

				(SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel.OpenNotesCommand.RaiseCanExecuteChanged();

				NotifyPropertyChanged("ProductId");
				NotifyPropertyChanged("ProductGroupId");

			}
		}

		/// <summary>
		/// When no unit is stored and a product is set, the getter writes the first combo entry
		/// into the entity, so reading has a side effect. First throws if the product has no
		/// matching non-deleted unit.
		/// </summary>
		public int? MeasureUnitId
		{
			get
			{

				if (Model.Entity.MeasureUnitId == null && !Model.Entity.ProductId.IsNullOrZero())
				{
					Model.Entity.MeasureUnitId = MeasureUnitComboItems.First().Key;

				}
				return Model.Entity.MeasureUnitId;

			}
			set
			{
				Model.Entity.MeasureUnitId = value;
				NotifyPropertyChanged("MeasureUnitId");
			}
		}

		/// <summary>
		/// Queries the product with its group and material on every read. It returns true only when
		/// the material's type is Cutter, and First throws for an unknown product id.
		/// </summary>
		public bool IsCuttingMaterial
		{
			get
			{
				if (!Model.Entity.ProductId.IsNullOrZero())
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						Product product = dbContext.Products.Include("ProductGroup").Include("Tools").Include("ProductGroup.Material").Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First();

						if (product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Cutter)
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Exposes the product id only for cutter materials and returns null otherwise.
		/// </summary>
		public int? CutterProductId
		{
			get
			{
				if (IsCuttingMaterial)
				{
					if (!Model.Entity.ProductId.IsNullOrZero())
					{
						return Model.Entity.ProductId;
					}

					return null;
				}

				return null;
			}
		}

		/// <summary>
		/// Changing the quantity recomputes the BOM weight only for rows flagged to add to the
		/// conai weight, and only when a callback was supplied.
		/// </summary>
		public decimal Quantity
		{
			get { return Model.Entity.Quantity; }
			set
			{
				Model.Entity.Quantity = value;

				NotifyPropertyChanged("Quantity");
				if (ShouldIncreaseConaiWeight)
				{
					UpdateBomWeight?.Invoke();
				}
			}
		}

		public bool ShouldIncreaseConaiWeight
		{
			get { return Model.Entity.ShouldIncreaseConaiWeight; }
			set
			{
				Model.Entity.ShouldIncreaseConaiWeight = value;
				NotifyPropertyChanged("ShouldIncreaseConaiWeight");
				// Unlike Quantity, the callback runs whether the flag is switched on or off.
				UpdateBomWeight?.Invoke();
			}
		}

		public bool ShouldCreateChargeFromBomRoutingMaterial
		{
			get
			{
				// True only when the setting is enabled and a non-blank transaction type is
				// configured.
				return AppSettings.GetValue<bool>("Boms.ShouldCreateChargeFromBomRoutingMaterial") && !string.IsNullOrWhiteSpace(AppSettings.GetValue<string>("Boms.CreateChargeFromBomRoutingMaterialTransactionType"));
			}
		}

		/// <summary>
		/// Runs from the ProductId setter and, after a confirmed prompt, when a saved product
		/// window closes. It always drops the unit cache first so MeasureUnitComboItems reloads for
		/// the new product.
		/// </summary>
		public void UpdateBomOnMaterialUpdate()
		{
			_measureUnitComboItems = null;
			NotifyPropertyChanged("MeasureUnitComboItems");

			bool OverrideDataOnBom = AppSettings.GetValue<bool>("ManufacturingInformations.OverrideDataOnBom");
			// With this setting on, a tool output of exactly 1 still overwrites the routing's
			// NumberOut; with it off, only outputs above 1 are copied.
			bool HasToolOutputInherited = AppSettings.GetValue<bool>("ManufacturingInformations.InheritToolOutputWhen1");

			// With the override setting off, only command availability and ProductId are
			// refreshed, and the BOM is left unchanged.
			if (!OverrideDataOnBom)
			{
				(SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel.OpenAttachmentsCommand.RaiseCanExecuteChanged();

				(SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.BomRoutingMaterialsInnerViewModel.OpenNotesCommand.RaiseCanExecuteChanged();

				NotifyPropertyChanged("ProductId");

				return;
			}

			if (!Model.Entity.ProductId.IsNullOrZero())
			{
				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					Product product = dbContext.Products.Include("ProductGroup").Include("Tools.ToolDetail").Include("ProductGroup.Material").Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First();
					// Resets the unit to the product's main unit through the property, which also
					// notifies the view.
					MeasureUnitId = product.MainMeasureUnitId;
					if (product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Cutter)
					{
						var bomComponentsInnerViewModel =  ((SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel?.SourceInnerEditableListViewModel as BomComponentsInnerViewModel);
						var bomModel = bomComponentsInnerViewModel?.FatherBomModel;
						// Needs a father BOM; under an alternative cycle FatherBomModel is null,
						// so the BOM is not touched.
						if (bomModel == null) return;
						var hasAnyBlocks =
							((SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel)
							.BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel)
							.BomViewModelFieldsManagement.HasAnyBlocks;
						// Values are copied only when the BOM allows editing both piece and sheet
						// dimensions and there are no blocks. For example, piece true, sheet true
						// and no blocks give false, so data is copied; piece false gives true, so
						// nothing is copied.
						var allPermittedByBom = !((bomModel.CanEditPieceDimensions ?? false) &&
												  (bomModel.CanEditSheetDimensions ?? false)) || hasAnyBlocks;
						// FirstOrDefault() takes the first tool that is not deleted, or null when
						// the cutter product has none.
						var cutterTool = product.Tools.FirstOrDefault(x => x.IsDeleted == false);
						if (!allPermittedByBom)
						{
							// Convert.ToInt32 rounds a decimal to the nearest even integer: 350.5
							// becomes 350 and 351.5 becomes 352.
							if (!product.Dimension1.IsNullOrZero())
							{
								bomModel.ToolWidth = Convert.ToInt32(product.Dimension1.Value);
							}

							if (!product.Dimension2.IsNullOrZero())
							{
								bomModel.ToolLength = Convert.ToInt32(product.Dimension2.Value);
							}
						}

						// Tool values are applied after the product dimensions, so a non-zero
						// SheetNetSize1 or SheetNetSize2 overrides the ToolWidth or ToolLength
						// just set from Dimension1 or Dimension2.
						if (cutterTool != null)
						{
                            // Updates the cuttig in the father bom.
                            if (!allPermittedByBom)
                            {
                                if (!cutterTool.M2Conai.IsNullOrZero())
                                {
                                    bomModel.M2Conai = cutterTool.M2Conai.Value;
                                }

                                if (!cutterTool.SheetGrossSize1.IsNullOrZero())
                                {
                                    bomModel.SheetWidth =
                                        cutterTool.SheetGrossSize1.Value;
                                }

                                if (!cutterTool.SheetGrossSize2.IsNullOrZero())
                                {
                                    bomModel.SheetLength =
                                        cutterTool.SheetGrossSize2.Value;
                                }

                                if (!cutterTool.SheetNetSize1.IsNullOrZero())
                                {
                                    bomModel.ToolWidth = cutterTool.SheetNetSize1.Value;
                                }

                                if (!cutterTool.SheetNetSize2.IsNullOrZero())
                                {
                                    bomModel.ToolLength =
                                        cutterTool.SheetNetSize2.Value;
                                }

                                if (!cutterTool.PieceSize1.IsNullOrZero())
                                {
                                    bomModel.PieceWidth = cutterTool.PieceSize1.Value;
                                }

                                if (!cutterTool.PieceSize2.IsNullOrZero())
                                {
                                    bomModel.PieceLength = cutterTool.PieceSize2.Value;
                                }

                                // The internal box sizes are cast with (int), which truncates:
                                // 120.9 becomes 120, unlike the rounding of Convert.ToInt32 above.
                                if (!cutterTool.BoxInternalWidth.IsNullOrZero())
                                {
                                    bomModel.BomDetailBoxInternalWidth =
                                        (int)cutterTool.BoxInternalWidth.Value;
                                }

                                if (!cutterTool.BoxInternalHeight.IsNullOrZero())
                                {
                                    bomModel.BomDetailBoxInternalHeight =
                                        (int)cutterTool.BoxInternalHeight.Value;
                                }

                                if (!cutterTool.BoxInternalLength.IsNullOrZero())
                                {
                                    bomModel.BomDetailBoxInternalLength =
                                        (int)cutterTool.BoxInternalLength.Value;
                                }

                                if (!cutterTool.BoxWidth.IsNullOrZero())
                                {
                                    bomModel.BomDetailBoxWidth =
                                        cutterTool.BoxWidth.Value;
                                }

                                if (!cutterTool.BoxHeight.IsNullOrZero())
                                {
                                    bomModel.BomDetailBoxHeight =
                                        cutterTool.BoxHeight.Value;
                                }

                                if (!cutterTool.BoxLength.IsNullOrZero())
                                {
                                    bomModel.BomDetailBoxLength =
                                        cutterTool.BoxLength.Value;
                                }

                                // ToolDetail comes from the query's Include; GluePoints is written
                                // straight to the BOM detail entity rather than through a BomModel
                                // property.
                                if (!cutterTool.ToolDetail.GluePoints.IsNullOrZero())
                                {
                                    bomModel.Entity.BomDetail.GluePoints =
                                        cutterTool.ToolDetail.GluePoints.Value;
                                }
                                // Updates the number out in the father bom if > 1
                                if (!cutterTool.Output.IsNullOrZero() && (cutterTool.Output > 1 || HasToolOutputInherited))
                                {
                                    (SourceInnerEditableListViewModel as
                                            BomRoutingMaterialsInnerEditableListViewModel)
                                        .BomRoutingEditViewModel.NumberOut =
                                        cutterTool.Output;
                                }

                                // Orientation is copied only when the tool has a value; null
                                // leaves the routing's setting unchanged.
                                if (cutterTool.IsToolOrientationStraight != null)
                                {
                                    (SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.Model.Entity.BomRouting.IsToolOrientationStraight = (bool)cutterTool.IsToolOrientationStraight;
                                }
                            }
						}
					}
					
				}
			}
		}

		/// <summary>
		/// Handles the product window's Closing event. A deleted product removes this row from the
		/// parent list. After a save, e.Cancel must be set before the await, because control
		/// returns to the window at that point. The handler then unsubscribes before calling Close,
		/// so the second close does not run it again.
		/// </summary>
		private async void OnProductsWindowClosing(object sender, CancelEventArgs e)
		{
			DynaWindow window = sender as DynaWindow;
			ProductEditViewModel productEditViewModel = window.DataContext as ProductEditViewModel;

			if (productEditViewModel.Model.Entity.IsDeleted)
			{
				(SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).Delete(this.Model);
			}

			if (productEditViewModel.HasSaved)
			{
				e.Cancel = true;
				var shouldUpdateBom = await DialogsManager.PromptYesNoDialog(window, "", App.Resources.GetByKey("BomRoutingMaterials.ShouldUpdateBom.Title.Label"), MessageDialogStyle.AffirmativeAndNegative);
				if (shouldUpdateBom)
				{
					UpdateBomOnMaterialUpdate();
				}

				window.Closing -= OnProductsWindowClosing;
				window.Close();
			}
		}

		/// <summary>
		/// Set by the constructor and may be null, which is why each call uses the null-conditional
		/// operator.
		/// </summary>
		public Action UpdateBomWeight { get; set; }

		/// <summary>
		/// Falls back to the alternative cycle's BOM when the component list has no father BOM;
		/// BeforeAdd reads it to fill new cutter products.
		/// </summary>
		private BomModel bomModel
		{
			get
			{
				var bomComponentsInnerViewModel = ((SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel);
				var bomModel = bomComponentsInnerViewModel.FatherBomModel ?? bomComponentsInnerViewModel.FatherBomAlternativeCycleModel.BomModel;
				return bomModel;
			}
		}

		/// <summary>
		/// True exactly when the component list has no father BOM, which is the case where bomModel
		/// uses the alternative cycle.
		/// </summary>
		private bool isAlternativeCycle
		{
			get
			{
				return ((SourceInnerEditableListViewModel as BomRoutingMaterialsInnerEditableListViewModel).BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel).FatherBomModel == null;
			}
		}

		/// <summary>
		/// The parent list goes to the base as the source list, and every cast to
		/// BomRoutingMaterialsInnerEditableListViewModel in this class depends on it.
		/// </summary>
		public BomRoutingMaterialCollectionItemViewModel(BomRoutingMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext, BomRoutingMaterialsInnerEditableListViewModel sourceEditableList, Action updateBomWeight = null)
			: base(model, window, dbContext, sourceEditableList)
		{
			UpdateBomWeight = updateBomWeight;
		}
	}
}
