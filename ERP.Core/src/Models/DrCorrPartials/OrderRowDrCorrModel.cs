/*
 * Adapts one sales order row or one production order row into the flat values that the DR
 * correction layer reads. Almost every value is computed again on each read with a fresh
 * short-lived database context. Only the order, the BOM detail, the linked sales-row model and the
 * first split sequence are cached in fields. `Entity` decides the branch: production rows draw on
 * routings, reservations, requirements and purchase rows, while sales rows mostly read their own
 * deliveries. An optional `RoutingBomInfo` narrows a production row to one routing sequence.
 * `IsContainer` makes the row stand for the container that groups same-job rows, so most public
 * values return null for it and it takes its identity from the private container members.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Estimates;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Windows;

namespace ERP.Core.Models.DrCorrPartials
{
	/// <summary>
	/// Built from a single order row. Callers then set `RoutingBomInfo`, `IsContainer`,
	/// `Transaction` or `CustomPredecessorPartNumber` before reading values, because many getters
	/// branch on them.
	/// </summary>
	public class OrderRowDrCorrModel : BaseDrCorrModel
	{
		/// <summary>
		/// When set, this narrows the row to one routing sequence of the BOM. It overrides the
		/// quantity, the product, the quality and the routing sequence that is read. When
		/// `IsOriginal` is false, container and predecessor logic is switched off.
		/// </summary>
		public RoutingBomInfo RoutingBomInfo { get; set; }

		/// <summary>
		/// Holds either a `SalesOrderRow` or a `ProductionOrderRow`, as assigned by the
		/// constructors. Every `IsProduction ? ... : ...` cast below assumes one of these two
		/// types.
		/// </summary>
		public BaseEntity Entity { get; set; }

		/// <summary>
		/// Gives "1" only for roll-cut orders and null otherwise. Reading it loads `Order` if that
		/// has not happened yet.
		/// </summary>
		public string ProductFamily
		{
			get
			{
				if (Order.TypeId == OrderModel.RollCutOrderId)
				{
					return "1";
				}

				return null;
			}
		}

		/// <summary>
		/// This is the switch that most members branch on. Any entity that is not a
		/// `ProductionOrderRow` takes the sales-row branch.
		/// </summary>
		public bool IsProduction => Entity is ProductionOrderRow;

		/// <summary>
		/// Cache for `Order`. It is filled on the first read and never cleared.
		/// </summary>
		private Order _order;

		/// <summary>
		/// Loaded once without change tracking, and only `Series` is included. Because the context
		/// is disposed right after loading, other navigation properties of the order should not be
		/// relied on.
		/// </summary>
		public Order Order
		{
			get
			{
				if (_order == null)
				{
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						_order = context.Orders.Where(x => x.Id == OrderId).AsNoTracking().Include(x => x.Series).FirstOrDefault();
					}
				}

				return _order;
			}
		}

		/// <summary>
		/// For production rows this is the production order id, and for sales rows the sales order
		/// id. Both look in the same `Orders` table, so it also keys notes and the sales-row
		/// lookups.
		/// </summary>
		public int OrderId => IsProduction ? (Entity as ProductionOrderRow).ProductionOrderId : (Entity as SalesOrderRow).SalesOrderId;

		/// <summary>
		/// Zero-based row number. Part numbers and drawing names add 1 to it, so row 0 shows as
		/// "01".
		/// </summary>
		public int RowNumber => IsProduction ? (Entity as ProductionOrderRow).RowNumber : (Entity as SalesOrderRow).RowNumber;

		/// <summary>
		/// This is the product on the order row itself. `Product` may swap it for the routing
		/// product when `RoutingBomInfo` is set.
		/// </summary>
		public int ProductId => IsProduction ? (Entity as ProductionOrderRow).ProductId : (Entity as SalesOrderRow).ProductId;

		/// <summary>
		/// A routing-specific quantity wins. Otherwise production rows use their production
		/// quantity and sales rows use their ordered quantity.
		/// </summary>
		public decimal RowQuantity =>
			RoutingBomInfo != null ? RoutingBomInfo.Quantity :
			(IsProduction ? (Entity as ProductionOrderRow).ProductionQuantity : (Entity as SalesOrderRow).Quantity);

		/// <summary>
		/// Runs a new query on every read and returns null for sales rows. It looks up the
		/// folding-carton product linked to this production row.
		/// </summary>
		public Product FoldingCarton
		{
			get
			{
				if (!IsProduction)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// This id comes from configuration. Only products whose material has this
					// product type qualify.
					var foldingCartonId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");

					var res = context.ReservationRows
						.Where(x => x.ProductionOrderRowId == Entity.Id && x.Product.ProductGroup.Material.ProductTypeId == foldingCartonId && !x.IsClosed && !x.IsDeleted)
						.Select(x => x.Product).FirstOrDefault();

					// An open, undeleted reservation takes priority. Only when none exists is a
					// requirement in the "request made" status used.
					if (res == null)
					{
						var requestMadeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");

						res = context.Requirements
						.Where(x => x.ProductionOrderRowId == Entity.Id && x.Product.ProductGroup.Material.ProductTypeId == foldingCartonId && x.StatusId == requestMadeId && !x.IsDeleted)
						.Select(x => x.Product).FirstOrDefault();
					}

					return res;
				}
			}
		}

		/// <summary>
		/// Reads `FoldingCarton` up to three times, and each read queries again. It gives "Code -
		/// Description1", or an empty string when there is no carton.
		/// </summary>
		public string FoldingCartonToString => FoldingCarton == null ? string.Empty : FoldingCarton.Code + " - " + FoldingCarton.Description1;

		/// <summary>
		/// Marks this model as the container row for a group of same-job production rows. Most
		/// public getters then return null, and `OrderNumber`, `PartNumber`, `Quantity` and the
		/// routings switch to their container form.
		/// </summary>
		public bool IsContainer { get; set; }

		/// <summary>
		/// Sales-row form. Every production-only member then returns null or the sales-side value.
		/// </summary>
		public OrderRowDrCorrModel(SalesOrderRow salesOrderRow)
		{
			Entity = salesOrderRow;
		}

		public OrderRowDrCorrModel(ProductionOrderRow productionOrderRow)
		{
			Entity = productionOrderRow;
		}

		/// <summary>
		/// Takes the supplier of the first undeleted purchase order row tied to this production row
		/// whose purchase reason is marked as subcontractor work. It returns null for sales rows.
		/// </summary>
		public Supplier PurchaseOrderSupplier
		{
			get
			{
				if (!IsProduction)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var productionOrderRow = Entity as ProductionOrderRow;
					var purchaseOrderSupplier = context.PurchaseOrderRows
						.Where(x => !x.IsDeleted && x.ProductionOrderRowId == productionOrderRow.Id && x.PurchaseOrder.PurchaseOrderReason.IsSubcontractorWork)
						.Select(x => x.PurchaseOrder.Supplier).FirstOrDefault();

					return purchaseOrderSupplier;
				}
			}
		}

		/// <summary>
		/// Gives the localized "first production" label in the default culture when the BOM is
		/// flagged for first production, and null otherwise. Sales rows always get null.
		/// </summary>
		public string FirstProductionText
		{
			get
			{
				if (!IsProduction)
				{
					return null;
				}

				// Dereferences `BomDetail`, so a production row whose product has no BOM detail
				// cannot produce this text.
				if (BomDetail.IsFirstProduction)
				{
					return Properties.Resources.ResourceManager.GetString("Entities.Bom.Properties.IsFirstProduction.Label",
						new System.Globalization.CultureInfo(CultureModel.DefaultCultureCode));
				}

				return null;
			}
		}

		/// <summary>
		/// Reloads the order on its own, apart from the cached `Order`. It returns null for sales
		/// rows and when the order does not exist.
		/// </summary>
		public string MilalorPalletizerCode
		{
			get
			{
				if (!IsProduction)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var order = context.Orders.Where(x => x.Id == OrderId).AsNoTracking().FirstOrDefault();
					if (order != null)
					{
						// For sheets orders the code comes from the palletizer table looked up by
						// sheet width and length. It is null when no table row matches.
						if (order.TypeId == OrderModel.SheetsOrderId)
						{
							return DRUtils.GetPalletizerDataRow((decimal)BomDetail.SheetWidth, (decimal)BomDetail.SheetLength, true)?.Code;
						}

						// Every other order type that exists gets this fixed code.
						return "01990201";
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Returns the row-level notes first and then the order-level notes, all undeleted. Notes
		/// are matched by `NoteUsage.EntityName` and by `TableRecordId`. It returns null for
		/// container rows.
		/// </summary>
		public List<Note> DrNotes
		{
			get
			{
				// Containers group several rows, so no single set of notes applies to them.
				if (IsContainer)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					if (IsProduction)
					{
						var orderRowNotes = context.Notes
							.Include("NoteUsage")
							.Where(x => x.NoteUsage.EntityName == "ProductionOrderRow" && x.TableRecordId == Entity.Id && !x.IsDeleted).AsNoTracking().ToList();

						var orderNotes = context.Notes
							.Include("NoteUsage")
							.Where(x => x.NoteUsage.EntityName == "Order" && x.TableRecordId == OrderId && !x.IsDeleted).AsNoTracking().ToList();

						// The order notes are appended after the row notes, so consumers see the
						// row-specific text first.
						orderRowNotes.AddRange(orderNotes);

						return orderRowNotes;
					}
					else
					{
						var salesOrderRowNotes = context.Notes
							.Include("NoteUsage")
							.Where(x => x.NoteUsage.EntityName == "SalesOrderRow" && x.TableRecordId == Entity.Id && !x.IsDeleted).AsNoTracking().ToList();

						var orderNotes = context.Notes
							.Include("NoteUsage")
							.Where(x => x.NoteUsage.EntityName == "Order" && x.TableRecordId == OrderId && !x.IsDeleted).AsNoTracking().ToList();

						salesOrderRowNotes.AddRange(orderNotes);

						return salesOrderRowNotes;
					}
				}
			}
		}

		/// <summary>
		/// Same as `DrNotes`, except that a production row also gets the notes of its linked sales
		/// row when one is found through `SalesOrderRowModelAsync`.
		/// </summary>
		public List<Note> DrNotesWithSales
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					if (IsProduction)
					{
						var orderRowNotes = context.Notes
							.Include("NoteUsage")
							.Where(x => x.NoteUsage.EntityName == "ProductionOrderRow" && x.TableRecordId == Entity.Id && !x.IsDeleted).AsNoTracking().ToList();

						var orderNotes = context.Notes
							.Include("NoteUsage")
							.Where(x => x.NoteUsage.EntityName == "Order" && x.TableRecordId == OrderId && !x.IsDeleted).AsNoTracking().ToList();

						orderRowNotes.AddRange(orderNotes);

						// This may query the sales row on first access. When no sales row has the
						// same order id and row number, the sales notes are skipped.
						if (SalesOrderRowModelAsync != null)
						{
							var salesOrderRowNotes = context.Notes
								.Include("NoteUsage")
								.Where(x => x.NoteUsage.EntityName == "SalesOrderRow" && x.TableRecordId == SalesOrderRowModelAsync.Entity.Id && !x.IsDeleted).AsNoTracking().ToList();

							orderRowNotes.AddRange(salesOrderRowNotes);
						}

						return orderRowNotes;
					}
					else
					{
						var salesOrderRowNotes = context.Notes
							.Include("NoteUsage")
							.Where(x => x.NoteUsage.EntityName == "SalesOrderRow" && x.TableRecordId == Entity.Id && !x.IsDeleted).AsNoTracking().ToList();

						var orderNotes = context.Notes
							.Include("NoteUsage")
							.Where(x => x.NoteUsage.EntityName == "Order" && x.TableRecordId == OrderId && !x.IsDeleted).AsNoTracking().ToList();

						salesOrderRowNotes.AddRange(orderNotes);

						return salesOrderRowNotes;
					}
				}
			}
		}

		/// <summary>
		/// Cache for `SalesOrderRowModelAsync`. `CleanUp` disposes it and resets it to null.
		/// </summary>
		private SalesOrderRowModel _salesOrderRowModelAsync;

		/// <summary>
		/// Finds the sales row that has the same order id and row number as this row, and wraps it
		/// in a model with a large eager-loaded graph. A hit is cached. A miss is not cached, so
		/// every later read queries again.
		/// </summary>
		public SalesOrderRowModel SalesOrderRowModelAsync
		{
			get
			{
				if (_salesOrderRowModelAsync == null)
				{
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// With lazy loading off, only the paths listed in the `Include` calls
						// below are filled. Any other navigation stays empty on the cached model.
						context.Configuration.LazyLoadingEnabled = false;

						var salesOrderRow = context.SalesOrderRows
							.Include("Product")
							.Include("Product.ProductGroup")
							.Include("Product.ProductGroup.Material")
							.Include("Order")
							.Include("Order.ProductionOrderRows")
							.Include("PaymentMethod")
							.Include("Deadline")
							.Include("SalesAgent")
							.Include("Deliveries")
							.Include("TransportType")
							.Include("CarriageType")
							.Include("Deliveries.Destination")
							.Include("Deliveries.Destination.City")
							.Include("Deliveries.Destination.City.Province")
							.Include("Deliveries.Destination.City.Province.Region")
							.Include("Deliveries.Destination.City.Province.Region.Country")
							.Include("Deliveries.ProductTransactionRows")
							.Where(x => !x.IsDeleted && x.RowNumber == RowNumber && x.SalesOrderId == OrderId)
							.FirstOrDefault();

						// Returns before the cache field is set, so a missing sales row is looked
						// up again on the next read.
						if (salesOrderRow == null)
						{
							return null;
						}

						_salesOrderRowModelAsync = new SalesOrderRowModel(salesOrderRow);
					}
				}

				return _salesOrderRowModelAsync;
			}
		}

		/// <summary>
		/// A settable value that is not used inside this class.
		/// </summary>
		public int Transaction { get; set; }

		/// <summary>
		/// Sheets orders use `DueDate`. Every other order type, and a missing order, uses the
		/// production date for production rows or the shipping date for sales rows.
		/// </summary>
		public DateTime SheetCasesDueDate
		{
			get
			{
				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var order = context.Orders.Where(x => x.Id == OrderId).AsNoTracking().FirstOrDefault();
					if (order != null)
					{
						if (order.TypeId == OrderModel.SheetsOrderId)
						{
							return DueDate;
						}
						else
						{
							if (IsProduction)
							{
								return ((Entity as ProductionOrderRow).ProductionDate);
							}
							else
							{
								return (Entity as SalesOrderRow).ShippingDate;
							}
						}
					}
				}

				if (IsProduction)
				{
					return ((Entity as ProductionOrderRow).ProductionDate);
				}
				else
				{
					return (Entity as SalesOrderRow).ShippingDate;
				}
			}
		}

		/// <summary>
		/// A production row on a locked order that has a matching sales row takes the sales row's
		/// shipping date. Otherwise production rows use their production date, and sales rows use
		/// their own shipping date.
		/// </summary>
		public DateTime DueDate
		{
			get
			{
				if (IsProduction)
				{
					// `Order.IsLocked` is read only after the sales-row lookup succeeds, because
					// of the short-circuit `&&`.
					if (SalesOrderRowModelAsync != null && Order.IsLocked)
					{
						return SalesOrderRowModelAsync.Entity.ShippingDate;
					}
					else
					{
						return (Entity as ProductionOrderRow).ProductionDate;
					}
				}
				else
				{
					return (Entity as SalesOrderRow).ShippingDate;
				}
			}
		}

		/// <summary>
		/// A container row shows the container order number, which is "D" plus the document number.
		/// Any other row shows the plain document number.
		/// </summary>
		public string OrderNumber => IsContainer ? _containerParentOrderNumber : Order.DocumentNumber;

		/// <summary>
		/// Locked orders and sales rows give the document number. Only production rows on unlocked
		/// orders give null.
		/// </summary>
		public string SalesOrderNumber
		{
			get
			{
				if (Order.IsLocked)
				{
					return Order.DocumentNumber;
				}

				if (IsProduction)
				{
					return null;
				}

				return Order.DocumentNumber;
			}
		}

		/// <summary>
		/// The checks run in priority order, and the first match wins. Example: a row with
		/// `RowNumber` 0 normally gets "01", and with routing sequence 2 it gets "012". A container
		/// row instead takes the job-based container part number.
		/// </summary>
		public string PartNumber
		{
			get
			{
				if (IsContainer)
				{
					return _containerParentPartNumber;
				}

				// Under this customization the zero-based row number is used without the +1. For
				// example, row 3 gives "03".
				if (CustomizedCode.IsElrorioToDestroy(OrderNumber))
				{
					return $"{RowNumber:00}";
				}

				// Under this customization a fixed "1" follows the padded number. For example, row
				// 0 gives "011".
				if (CustomizedCode.IsZALVIFENInterface())
				{
					return $"{RowNumber + 1:00}1";
				}

				// Under this customization, rows up to `DRUtils.LastImportedOrderId`, and orders
				// dated before a fixed cutoff, get no part number. Other rows fall through to the
				// default formats.
				if (CustomizedCode.IsDrabeRia())
				{
					var salesOrderDate = new DateTime(2023, 7, 3);
					if (Entity.Id <= DRUtils.LastImportedOrderId || Order.Date < salesOrderDate)
					{
						return null;
					}
				}

				// The routing sequence is appended without padding. For example, row 1 with
				// sequence 3 gives "023".
				if (RoutingBomInfo != null)
				{
					return $"{RowNumber + 1:00}{RoutingBomInfo.RoutingSequence}";
				}

				return $"{RowNumber + 1:00}";
			}
		}

		/// <summary>
		/// Returned as a whole-number string. A container row that has a full-outs ratio divides
		/// the quantity by that ratio and rounds up. For example, 1000 with ratio 3 gives 333.33,
		/// which becomes "334".
		/// </summary>
		public string Quantity
		{
			get
			{
				if (IsContainer)
				{
					// When there is no ratio, a container falls through to the plain quantity.
					// `Convert.ToInt32` rounds that quantity to the nearest integer.
					if (_fullContainerOutsNumber.HasValue)
					{
						return Convert.ToInt32(Math.Ceiling(RowQuantity / _fullContainerOutsNumber.Value)).ToString();
					}
				}

				return Convert.ToInt32(RowQuantity).ToString();
			}
		}

		/// <summary>
		/// Only production rows carry overrun limits. Sales rows and containers give null.
		/// </summary>
		public decimal? MaximumOverrun
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				return IsProduction ? (Entity as ProductionOrderRow).MaximumOverrun : (decimal?)null;
			}
		}

		public decimal? MinimumOverrun
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				return IsProduction ? (Entity as ProductionOrderRow).MinimumOverrun : (decimal?)null;
			}
		}

		/// <summary>
		/// Production rows take the earliest live delivery's deposit code, otherwise its plant
		/// code. Sales rows take the destination code. On a locked order, a production row with no
		/// such delivery falls back to the sales row.
		/// </summary>
		public string ShippingAddressCode
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					if (IsProduction)
					{
						var productionOrderRow = context.ProductionOrderRows
							.Where(x => x.Id == Entity.Id)
							.Include("Deliveries.Plant")
							.Include("Deliveries.Deposit")
							.First();

						// Deliveries are sorted by shipping date before deleted ones are skipped,
						// so the earliest live delivery is picked. A delivery that has neither a
						// deposit nor a plant falls through.
						var delivery = productionOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);

						if (delivery != null)
						{
							if (!delivery.DepositId.IsNullOrZero())
							{
								return delivery.Deposit.Code;
							}
							else if (!delivery.PlantId.IsNullOrZero())
							{
								return delivery.Plant.Code;
							}
						}
					}
					// A production row on an unlocked order with no usable delivery reaches here
					// with the condition false, so it returns null.
					if (Order.IsLocked || !IsProduction)
					{
						var salesOrderRow = context.SalesOrderRows
							.Include("Deliveries")
							.Include("Deliveries.Destination")
							.Where(x => x.SalesOrderId == OrderId && x.RowNumber == RowNumber && !x.IsDeleted).AsNoTracking().FirstOrDefault();

						if (salesOrderRow != null)
						{
							var delivery = salesOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);

							if (delivery != null)
							{
								return delivery.Destination.Code;
							}
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Only sales rows, or production rows on locked orders, get a price. It is read from the
		/// matching sales row and converted to a price per piece according to that row's measure
		/// unit.
		/// </summary>
		public decimal? SalesPrice
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// A production row on an unlocked order has no sales row to price from, so it
					// gives null.
					if (Order.IsLocked || !IsProduction)
					{
						var salesOrderRow = context.SalesOrderRows
							.Where(x => x.SalesOrderId == OrderId && x.RowNumber == RowNumber && !x.IsDeleted).AsNoTracking().FirstOrDefault();

						if (salesOrderRow != null)
						{
							// A zero quantity skips the conversion and returns the raw price. This
							// also keeps the divisions below from dividing by zero.
							if (salesOrderRow.Quantity != 0)
							{
								var measureUnit = context.MeasureUnits.Where(x => x.Id == salesOrderRow.MeasureUnitId).FirstOrDefault();

								// The quantity is multiplied in and then divided out again, so
								// each branch comes down to the unit price times a per-piece
								// factor.
								switch (measureUnit.Type)
								{
									case (int)MeasureUnitTypeEnum.Unit:
										return salesOrderRow.Price;
									case (int)MeasureUnitTypeEnum.SquareMeter:
										// Here the area per piece comes from the sales roll size
										// and from the piece length, or the sheet length when the
										// piece length is missing or zero. Example: roll 1200 and
										// length 800 give 1.2 × 0.8 = 0.96, so a price of 0.50
										// becomes 0.48.
										var shouldUseSalesRollSize = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseSalesRollSize");
										if (shouldUseSalesRollSize)
										{
											var sheetLength = ((int?)BomDetail.PieceLength).IsNullOrZero() ? BomDetail.SheetLength : BomDetail.PieceLength;
											var m2Sheet = Convert.ToDecimal(BomDetail?.SalesRollSize) / 1000 * (Convert.ToDecimal(sheetLength) / 1000);
											return salesOrderRow.Quantity * m2Sheet * salesOrderRow.Price / salesOrderRow.Quantity;
										}

										// Otherwise the BOM's own `M2Sheet` is the per-piece
										// factor. For example, 0.75 at a price of 2 gives 1.50.
										return salesOrderRow.Quantity * BomDetail.M2Sheet * salesOrderRow.Price / salesOrderRow.Quantity;
									case (int)MeasureUnitTypeEnum.Kilogram:
										// Here the per-piece factor is `ConaiWeight` divided by
										// 1000. For example, a weight of 500 at a price of 4 gives
										// 0.5 × 4 = 2.
										return salesOrderRow.Quantity * BomDetail.ConaiWeight / 1000 * salesOrderRow.Price / salesOrderRow.Quantity;
									default:
										break;
								}
							}

							// Unit types that are not listed, and zero quantities, return the
							// stored price unchanged.
							return salesOrderRow.Price;
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Follows the same source order as `ShippingAddressCode`. It gives the address instead of
		/// the code: first the production delivery's deposit or plant, then the sales delivery's
		/// destination for locked orders or sales rows.
		/// </summary>
		public string FirstShippingAddress
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					if (IsProduction)
					{
						var productionOrderRow = context.ProductionOrderRows
							.Where(x => x.Id == Entity.Id)
							.Include("Deliveries.Plant")
							.Include("Deliveries.Deposit")
							.First();

						var delivery = productionOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);

						if (delivery != null)
						{
							if (!delivery.DepositId.IsNullOrZero())
							{
								return delivery.Deposit.Address;
							}
							else if (!delivery.PlantId.IsNullOrZero())
							{
								return delivery.Plant.Address;
							}
						}
					}
					if (Order.IsLocked || !IsProduction)
					{
						var salesOrderRow = context.SalesOrderRows
							.Include("Deliveries")
							.Include("Deliveries.Destination")
							.Where(x => x.SalesOrderId == OrderId && x.RowNumber == RowNumber && !x.IsDeleted).AsNoTracking().FirstOrDefault();

						if (salesOrderRow != null)
						{
							var delivery = salesOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);

							if (delivery != null)
							{
								return delivery.Destination.Address;
							}
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Reads only the sales side. A production row on an unlocked order therefore gets null,
		/// even when it has its own deliveries.
		/// </summary>
		public Destination FirstDestination
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				if (Order.IsLocked || !IsProduction)
				{
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						var salesOrderRow = context.SalesOrderRows
							.Include("Deliveries")
							.Include("Deliveries.Destination")
							.Include("Deliveries.Destination.City.Province")
							.Where(x => x.SalesOrderId == OrderId && x.RowNumber == RowNumber && !x.IsDeleted).AsNoTracking().FirstOrDefault();

						if (salesOrderRow != null)
						{
							var delivery = salesOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);

							if (delivery != null)
							{
								return delivery.Destination;
							}
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Looks up this production row by order id and row number, not by its `Id`, and returns
		/// the deposit of its earliest live delivery. That deposit can be null when the delivery
		/// has none.
		/// </summary>
		public Deposit FirstDeliveryDeposit
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				if (IsProduction)
				{
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						var productionOrderRow = context.ProductionOrderRows
							.Include("Deliveries.Deposit")
							.Where(x => x.ProductionOrderId == OrderId && x.RowNumber == RowNumber && !x.IsDeleted).AsNoTracking().FirstOrDefault();

						if (productionOrderRow != null)
						{
							var delivery = productionOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);

							if (delivery != null)
							{
								return delivery.Deposit;
							}
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Unlike its siblings, this has no container check. A production row's earliest live
		/// delivery wins. Locked orders and sales rows then fall back to the sales row's earliest
		/// live delivery.
		/// </summary>
		public DateTime? FirstShippingDate
		{
			get
			{
				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					if (IsProduction)
					{
						var productionOrderRow = context.ProductionOrderRows
							.Where(x => x.Id == Entity.Id)
							.Include("Deliveries.Plant")
							.Include("Deliveries.Deposit")
							.First();

						var delivery = productionOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);

						if (delivery != null)
						{
							return delivery.ShippingDate;
						}
					}
					if (Order.IsLocked || !IsProduction)
					{
						var salesOrderRow = context.SalesOrderRows
							.Include("Deliveries")
							.Include("Deliveries.Destination")
							.Where(x => x.SalesOrderId == OrderId && x.RowNumber == RowNumber && !x.IsDeleted).AsNoTracking().FirstOrDefault();

						if (salesOrderRow != null)
						{
							var delivery = salesOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);

							if (delivery != null)
							{
								return delivery.ShippingDate;
							}
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Runs its queries again on every read. It returns the delivery mode of the earliest live
		/// sales delivery. Production rows on locked orders fall back to the sales row behind their
		/// successor production row.
		/// </summary>
		public DeliveryMode FirstDeliveryMode
		{
			get
			{
				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					if (Order.IsLocked || !IsProduction)
					{
						var salesOrderRow = context.SalesOrderRows
							.Include("Deliveries")
							.Include("Deliveries.DeliveryMode")
							.Include("Deliveries.Destination")
							.Where(x => x.SalesOrderId == OrderId && x.RowNumber == RowNumber && !x.IsDeleted).AsNoTracking().FirstOrDefault();

						// First fallback: no sales row matches this production row, so the
						// successor row's order id and row number are used to find one.
						if (salesOrderRow == null && IsProduction)
						{
							var successorRowId = (Entity as ProductionOrderRow).SuccessorProductionOrderRowId;
							if (!successorRowId.IsNullOrZero())
							{
								var successorRow = context.ProductionOrderRows.FirstOrDefault(x => x.Id == successorRowId);
								if (successorRow != null)
								{
									salesOrderRow = context.SalesOrderRows
										.Include("Deliveries")
										.Include("Deliveries.DeliveryMode")
										.Include("Deliveries.Destination")
										.Where(x => x.SalesOrderId == successorRow.ProductionOrderId && x.RowNumber == successorRow.RowNumber && !x.IsDeleted).AsNoTracking().FirstOrDefault();
								}
							}
						}

						if (salesOrderRow != null)
						{
							var delivery = salesOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);

							// Second fallback: a sales row exists but has no live delivery, so the
							// successor row's sales row is tried in the same way.
							if (delivery == null && IsProduction)
							{
								var successorRowId = (Entity as ProductionOrderRow).SuccessorProductionOrderRowId;
								if (!successorRowId.IsNullOrZero())
								{
									var successorRow = context.ProductionOrderRows.FirstOrDefault(x => x.Id == successorRowId);
									if (successorRow != null)
									{
										salesOrderRow = context.SalesOrderRows
											.Include("Deliveries")
											.Include("Deliveries.DeliveryMode")
											.Include("Deliveries.Destination")
											.Where(x => x.SalesOrderId == successorRow.ProductionOrderId && x.RowNumber == successorRow.RowNumber && !x.IsDeleted).AsNoTracking().FirstOrDefault();

										if (salesOrderRow != null)
										{
											delivery = salesOrderRow.Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault(x => !x.IsDeleted);
										}
									}
								}
							}

							if (delivery != null)
							{
								return delivery.DeliveryMode;
							}
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Keeps the mode only when it is not the default or when it blocks. Each reference to
		/// `FirstDeliveryMode` runs a new lookup, so this can query up to four times.
		/// </summary>
		public DeliveryMode ParsedFirstDeliveryMode
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				if (FirstDeliveryMode != null && (!FirstDeliveryMode.IsDefault || FirstDeliveryMode.IsBlocking))
				{
					return FirstDeliveryMode;
				}

				return null;
			}
		}

		/// <summary>
		/// For a production row this gives 1 or 0 from its planning block flag. Sales rows and
		/// containers get null.
		/// </summary>
		public int? OrderBlockedByPlanning
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				return IsProduction ? ((Entity as ProductionOrderRow).BlockedByPlanning ? 1 : 0) : (int?)null;
			}
		}

		/// <summary>
		/// A sales row reports its own sales block. A production row reports the block of its
		/// linked sales row only when the order is locked, and otherwise gets null.
		/// </summary>
		public int? OrderBlockedBySales
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				if (!IsProduction)
				{
					return (Entity as SalesOrderRow).BlockedBySales ? 1 : 0;
				}

				// `IsProduction` is always true at this point, because the sales case returned
				// above.
				if (IsProduction && SalesOrderRowModelAsync != null && Order.IsLocked)
				{
					return SalesOrderRowModelAsync.Entity.BlockedBySales ? 1 : 0;
				}

				return null;
			}
		}

		/// <summary>
		/// Taken from the `IsBlocking` flag of the first delivery mode, not from the row's own
		/// planning flag. It is null when no delivery mode is found.
		/// </summary>
		public int? BlockedByPlanning
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				if (FirstDeliveryMode != null)
				{
					return FirstDeliveryMode.IsBlocking ? 1 : 0;
				}

				return null;
			}
		}

		/// <summary>
		/// Returns 1 when the customer is blocked by hand, when the customer has a block id other
		/// than the one that is let through, or when the BOM status is anything except the literal
		/// "In produzione". Otherwise it returns 0.
		/// </summary>
		public int? BlockedBySales
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				var commercial = Customer;
				if (commercial != null)
				{
					// A manual block wins, whatever the block id holds.
					if (commercial.IsBlockIdManual)
					{
						return 1;
					}

					if (!commercial.BlockId.IsNullOrZero())
					{
						// A customer with a missing or zero block id passes this check, and so
						// does one with block id 204.
						if (commercial.BlockId != 204)
						{
							return 1;
						}
					}
				}

				// Dereferences `BomDetail.BomStatus`, so the row's product must have a BOM detail
				// with a status.
				if (BomDetail.BomStatus.Description != "In produzione")
				{
					return 1;
				}

				return 0;
			}
		}

		/// <summary>
		/// Becomes 1 when either the customer/BOM sales block or the row's planning flag is set.
		/// Both values are treated as "not set" when they are null or zero.
		/// </summary>
		public int? BlockedBySalesOrByOrderPlanning
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				if (!BlockedBySales.IsNullOrZero())
				{
					return 1;
				}

				if (!OrderBlockedByPlanning.IsNullOrZero())
				{
					return 1;
				}

				return 0;
			}
		}

		/// <summary>
		/// Joins the customer reference, the reference row and the reference date (dd/MM/yyyy) with
		/// spaces and trims the ends. Example: "ABC" with row 3 and no date gives "ABC 3". When
		/// nothing is present, the result is null rather than an empty string.
		/// </summary>
		public string CustomerOrderNumber
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				if (IsProduction)
				{
					var productionOrderRow = Entity as ProductionOrderRow;
					// Only the outer spaces are trimmed. A missing middle part still leaves two
					// spaces between the parts on either side of it.
					var text = $"{productionOrderRow.CustomerReference ?? string.Empty} {productionOrderRow.CustomerReferenceRow?.ToString() ?? string.Empty} {productionOrderRow.CustomerReferenceDate?.ToString("dd/MM/yyyy") ?? string.Empty}".Trim();

					if (!string.IsNullOrEmpty(text))
					{
						return text;
					}

					return null;
				}

				var sORow = Entity as SalesOrderRow;
				var text2 = $"{sORow.CustomerReference ?? string.Empty} {sORow.CustomerReferenceRow?.ToString() ?? string.Empty} {sORow.CustomerReferenceDate?.ToString("dd/MM/yyyy") ?? string.Empty}".Trim();

				if (!string.IsNullOrEmpty(text2))
				{
					return text2;
				}

				return null;
			}
		}

		/// <summary>
		/// True when no other undeleted row in the same production order shares this row's
		/// `JobNumber`. Sales rows always count as single.
		/// </summary>
		public bool IsSingleJobRow
		{
			get
			{
				if (IsProduction)
				{
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						var productionOrderRow = Entity as ProductionOrderRow;
						return !context.ProductionOrderRows.Any(x => x.Id != productionOrderRow.Id && x.JobNumber == productionOrderRow.JobNumber && x.ProductionOrderId == productionOrderRow.ProductionOrderId && !x.IsDeleted);
					}
				}
				else
				{
					return true;
				}
			}
		}

		/// <summary>
		/// The public form returns null on container rows. Non-container rows expose the outs count
		/// of the container their job belongs to.
		/// </summary>
		public string ContainerOuts
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				return _containerOuts;
			}
		}

		/// <summary>
		/// Gives a value only for production rows in an original or no routing, on a non roll-cut
		/// order, that share their job number with other rows. In that case it returns the first
		/// routing step's outs as text.
		/// </summary>
		private string _containerOuts
		{
			get
			{
				if (RoutingBomInfo != null && !RoutingBomInfo.IsOriginal)
				{
					return null;
				}

				if (Order.TypeId == OrderModel.RollCutOrderId)
				{
					return null;
				}

				if (IsProduction)
				{
					// Despite its name, this local holds the negation. It is true when the row is
					// NOT a single job row, which is the only case where container outs apply.
					var isSingleJobRow = !IsSingleJobRow;
					if (isSingleJobRow)
					{
						// A step that splits into more than one output decides the count. When no
						// step does, the first cutting step with at least one out is used.
						var hasOuts = ProductionOrderRowRoutings.Where(x => x.NumberOut > 1).Any();
						if (!hasOuts)
						{
							var notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
							// When no step matches, `FirstOrDefault` on an int gives 0, so the
							// result is "0".
							return ProductionOrderRowRoutings.Where(x => x.NumberOut >= 1 && x.Machine.CuttingModeId != notCutting).Select(x => x.NumberOut).FirstOrDefault().ToString() ?? "unknown";
						}
						else
						{
							return ProductionOrderRowRoutings.Where(x => x.NumberOut > 1).Select(x => x.NumberOut).FirstOrDefault().ToString() ?? "unknown";
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// The public form of the combined outs ratio. Container rows get null here.
		/// </summary>
		public string FullContainerOuts
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				return _fullContainerOuts;
			}
		}

		/// <summary>
		/// The combined outs ratio as text. It is null whenever `_fullContainerOutsNumber` is null,
		/// and other container members use that null to mean "no container".
		/// </summary>
		public string _fullContainerOuts
		{
			get
			{
				if (_fullContainerOutsNumber != null)
				{
					return _fullContainerOutsNumber.ToString();
				}

				return null;
			}
		}

		/// <summary>
		/// The public numeric form. Container rows get null, while the underscored member still
		/// serves them internally.
		/// </summary>
		public decimal? FullContainerOutsNumber
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				return _fullContainerOutsNumber;
			}
		}

		/// <summary>
		/// Has the same preconditions as `_containerOuts`. It multiplies the out/in ratio of every
		/// routing step. Example: steps of 2 out / 1 in and 3 out / 2 in give 1 × 2 × 1.5 = 3.
		/// </summary>
		public decimal? _fullContainerOutsNumber
		{
			get
			{
				if (RoutingBomInfo != null && !RoutingBomInfo.IsOriginal)
				{
					return null;
				}

				if (Order.TypeId == OrderModel.RollCutOrderId)
				{
					return null;
				}

				if (IsProduction)
				{
					var isSingleJobRow = !IsSingleJobRow;
					if (isSingleJobRow)
					{
						// Starts at 1, so a row with no routing steps still gives a ratio of 1.
						decimal outs = 1;

						foreach (var item in ProductionOrderRowRoutings)
						{
							// A zero on either side counts as 1. This keeps one missing count from
							// zeroing the product or dividing by zero.
							var numberOut1 = item.NumberOut == 0 ? 1 : item.NumberOut;
							var inIn1 = item.NumberIn == 0 ? 1 : item.NumberIn;

							outs *= numberOut1 / (decimal)inIn1;
						}

						return outs;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// The public form returns null for the container itself. Member rows show the part number
		/// of the container they belong to.
		/// </summary>
		public string ContainerParentPartNumber
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				return _containerParentPartNumber;
			}
		}

		/// <summary>
		/// The job number padded to two digits, for example 7 gives "07". It applies only when a
		/// container ratio exists, which implies a production row.
		/// </summary>
		private string _containerParentPartNumber
		{
			get
			{
				if (_fullContainerOuts != null)
				{
					return $"{(Entity as ProductionOrderRow).JobNumber:00}";
				}

				return null;
			}
		}

		/// <summary>
		/// The public form returns null for the container itself. Member rows show their
		/// container's order number.
		/// </summary>
		public string ContainerParentOrderNumber
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				return _containerParentOrderNumber;
			}
		}

		/// <summary>
		/// Prefixes the document number with "D", for example "1234" gives "D1234". It applies only
		/// when a container ratio exists.
		/// </summary>
		private string _containerParentOrderNumber
		{
			get
			{
				if (_fullContainerOuts != null)
				{
					return "D" + Order.DocumentNumber;
				}

				return null;
			}
		}

		/// <summary>
		/// Only a production row on a locked order with a matching sales row gets an agent, taken
		/// from that sales row. Every other row gets null.
		/// </summary>
		public SalesAgent SalesAgent
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				if (SalesOrderRowModelAsync != null && Order.IsLocked)
				{
					return SalesOrderRowModelAsync.Entity.SalesAgent;
				}

				return null;
			}
		}

		/// <summary>
		/// Loads the order's customer with its three commercial links on every read. `First` throws
		/// when the order does not exist.
		/// </summary>
		public Customer Customer
		{
			get
			{
				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var order = context.Orders
						.Where(x => x.Id == OrderId)
						.AsNoTracking()
						.Include(x => x.Customer)
						.Include(x => x.Customer.Commercial)
						.Include(x => x.Customer.Commercial2)
						.Include(x => x.Customer.Commercial3)
						.First();

					return order.Customer;
				}
			}
		}

		/// <summary>
		/// Formatted as "Code-Name1", or null when no supplier is found.
		/// </summary>
		public string FormattedFirstSubcontractorSupplier
		{
			get
			{
				var supplier = FirstSubcontractorSupplier;

				if (supplier != null)
				{
					return supplier.Code + "-" + supplier.Name1;
				}

				return null;
			}
		}

		/// <summary>
		/// Formatted as "Code-Name1", or null when no supplier is found.
		/// </summary>
		public string FormattedMultiBomAssemblySubcontractorSupplier
		{
			get
			{
				var supplier = MultiBomAssemblySubcontractorSupplier;

				if (supplier != null)
				{
					return supplier.Code + "-" + supplier.Name1;
				}

				return null;
			}
		}

		/// <summary>
		/// Follows the successor production row to the multi-BOM assembly for its product. The
		/// result is the supplier on the first undeleted requirement for that assembly's
		/// subcontractor work on the successor row.
		/// </summary>
		public Supplier MultiBomAssemblySubcontractorSupplier
		{
			get
			{
				if (!IsProduction)
				{
					return null;
				}

				var successorRowId = (Entity as ProductionOrderRow).SuccessorProductionOrderRowId;
				if (!successorRowId.IsNullOrZero())
				{
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						var successorRow = context.ProductionOrderRows.Where(x => x.Id == successorRowId).FirstOrDefault();

						if (successorRow != null)
						{
							// When several assemblies use the successor's product, the first one
							// the database returns is used.
							var multiBomAssembly = context.MultiBomAssemblies.Where(x => x.Bom.ProductId == successorRow.ProductId).FirstOrDefault();
							if (multiBomAssembly != null)
							{
								if (!multiBomAssembly.SubcontractorWorkId.IsNullOrZero())
								{
									var supplier = context.Requirements.Where(x => x.SubcontractorWorkId == multiBomAssembly.SubcontractorWorkId && x.ProductionOrderRowId == successorRow.Id && !x.IsDeleted && x.SupplierId != null).Select(x => x.Supplier).FirstOrDefault();

									if (supplier != null)
									{
										return supplier;
									}
								}
							}
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Walks the BOM components in ascending order and keeps the first subcontracted step that
		/// comes after at least one internal step. Example: internal, sub A, sub B gives A, while
		/// sub A, internal, sub B gives B. The supplier then comes from this row's requirement for
		/// that work.
		/// </summary>
		public Supplier FirstSubcontractorSupplier
		{
			get
			{
				if (!IsProduction)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var bom = context.Boms
						.Where(x => x.ProductId == this.ProductId)
						.Include("BomComponents.BomRouting")
						.FirstOrDefault();

					if (bom != null)
					{
						var subContractorWorkId = 0;
						var hasInternalMachine = false;

						// When `RoutingBomInfo` is set, components from other routing sequences
						// are skipped. Only one sequence then takes part in the search.
						bom.IterateBomComponentsAsc(context, (bomComponent, machine) =>
						{
							if (RoutingBomInfo != null && bomComponent.BomRouting.RoutingSequence != RoutingBomInfo.RoutingSequence)
							{
								return;
							}

							if (!bomComponent.BomRouting.SubcontractorWorkId.HasValue)
							{
								hasInternalMachine = true;
							}
							else
							{
								if (bomComponent.BomRouting.SubcontractorWorkId.HasValue)
								{
									// A subcontracted step before any internal step is ignored.
									// Once a work id is taken, later steps cannot replace it.
									if (hasInternalMachine && subContractorWorkId == 0)
									{
										subContractorWorkId = bomComponent.BomRouting.SubcontractorWorkId.Value;
									}
								}
							}
						});

						if (subContractorWorkId != 0)
						{
							var supplier = context.Requirements.Where(x => x.SubcontractorWorkId == subContractorWorkId && x.ProductionOrderRowId == Entity.Id && !x.IsDeleted && x.SupplierId != null).Select(x => x.Supplier).FirstOrDefault();

							if (supplier != null)
							{
								return supplier;
							}
						}
					}

					return null;
				}
			}
		}

		/// <summary>
		/// Returns a fresh untracked product on every read, so changing `Code` here changes only
		/// the returned copy. `First` throws when the product is missing.
		/// </summary>
		public Product Product
		{
			get
			{
				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var productId = ProductId;

					if (RoutingBomInfo != null)
					{
						productId = RoutingBomInfo.Product.Id;
					}

					var res = context.Products.Include(x => x.ProductGroup)
						.Include(x => x.ProductGroup.Material)
						.Where(x => x.Id == productId).AsNoTracking().First();

					// A non-original routing product gets the sequence added to its code. Example:
					// code "BX" with sequence 3 gives "BX_03".
					if (RoutingBomInfo != null && !RoutingBomInfo.IsOriginal)
					{
						res.Code = $"{RoutingBomInfo.Product.Code}_{RoutingBomInfo.RoutingSequence:00}";
					}

					// Runs after the routing rename, so roll-cut orders always end up with empty
					// codes.
					if (Order.TypeId == OrderModel.RollCutOrderId)
					{
						res.Code = string.Empty;
						res.ExternalCode = string.Empty;
					}

					return res;
				}
			}
		}

		/// <summary>
		/// Joins the non-empty descriptions 1 to 3 with " - ". Example: "Box", "" and "Red" give
		/// "Box - Red".
		/// </summary>
		public string Descriptions
		{
			get
			{
				var product = Product;

				var descriptions = new List<string>();

				if (!string.IsNullOrEmpty(product.Description1))
				{
					descriptions.Add(product.Description1);
				}

				if (!string.IsNullOrEmpty(product.Description2))
				{
					descriptions.Add(product.Description2);
				}

				if (!string.IsNullOrEmpty(product.Description3))
				{
					descriptions.Add(product.Description3);
				}

				return string.Join(" - ", descriptions);
			}
		}

		/// <summary>
		/// Same as `Descriptions`, but only descriptions 1 and 2 are used.
		/// </summary>
		public string DescriptionsWithoutThird
		{
			get
			{
				var product = Product;

				var descriptions = new List<string>();

				if (!string.IsNullOrEmpty(product.Description1))
				{
					descriptions.Add(product.Description1);
				}

				if (!string.IsNullOrEmpty(product.Description2))
				{
					descriptions.Add(product.Description2);
				}

				return string.Join(" - ", descriptions);
			}
		}

		/// <summary>
		/// The raw routing steps of this production row for one routing sequence, sorted by
		/// `Sequence` and untracked, with the machine and output material loaded. Sales rows get
		/// null.
		/// </summary>
		public List<ProductionOrderRowRouting> NotParsedProductionOrderRowRoutings
		{
			get
			{
				if (IsProduction)
				{
					// Without `RoutingBomInfo`, sequence 1 is used.
					var routingSequence = 1;

					if (RoutingBomInfo != null)
					{
						routingSequence = RoutingBomInfo.RoutingSequence;
					}

					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						var orderedRowRoutings = context.ProductionOrderRowRoutings
							.Where(x => x.ProductionOrderRowId == Entity.Id && !x.IsDeleted && x.RoutingSequence == routingSequence)
							.Include(x => x.Machine)
							.Include(x => x.ProductGroupOut.Material)
							.OrderBy(x => x.Sequence).AsNoTracking()
							.ToList();

						return orderedRowRoutings;
					}
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The raw routing steps, adjusted for containers and for one customization. Each read
		/// loads a new list, so changes made here never reach the database or other callers.
		/// </summary>
		public List<ProductionOrderRowRouting> ProductionOrderRowRoutings
		{
			get
			{
				var notParsedProductionOrderRowRoutings = NotParsedProductionOrderRowRoutings;

				// A container keeps only the steps up to its first splitting step and counts each
				// as 1 in and 1 out. Example: with steps 10, 20 and 30 and a split at 20, it keeps
				// 10 and 20.
				if (IsContainer)
				{
					notParsedProductionOrderRowRoutings = notParsedProductionOrderRowRoutings.Where(x => x.Sequence <= FirstSequenceWithNumberOut).ToList();
					foreach (var item in notParsedProductionOrderRowRoutings)
					{
						item.NumberIn = 1;
						item.NumberOut = 1;
					}
				}

				// Under this customization, with sheets supplied by a subcontractor, a leading
				// step on one specific machine id is dropped. This only happens for the main
				// quality or when no routing is set.
				if (CustomizedCode.IsLandebex() && BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:SubcontractorSupplied"))
				{
					if (RoutingBomInfo == null || RoutingBomInfo.Quality.Id == BomDetail.ProductionQualityId)
					{
						if (notParsedProductionOrderRowRoutings.First().MachineId == 76)
						{
							notParsedProductionOrderRowRoutings.RemoveAt(0);
						}
					}
				}

				return notParsedProductionOrderRowRoutings;
			}
		}

		/// <summary>
		/// Cache for `FirstSequenceWithNumberOut`. It is filled only when a matching step is found.
		/// </summary>
		private int? _firstSequenceWithNumberOut = null;

		/// <summary>
		/// Gives the `Sequence` of the first raw step that splits into more than one output or that
		/// outputs semifinished pieces. When there is none it gives 999, so the container filter
		/// then keeps every step. That 999 is not cached, so the search runs again.
		/// </summary>
		public int FirstSequenceWithNumberOut
		{
			get
			{
				if (!_firstSequenceWithNumberOut.HasValue)
				{
					foreach (var item in NotParsedProductionOrderRowRoutings)
					{
						if (item.NumberOut > 1)
						{
							_firstSequenceWithNumberOut = item.Sequence;
							return _firstSequenceWithNumberOut.Value;
						}

						if (item.ProductGroupOut.Material.ProductTypeId == ProductGroupProductTypes.SemifinishedPieces)
						{
							_firstSequenceWithNumberOut = item.Sequence;
							return _firstSequenceWithNumberOut.Value;
						}
					}
				}

				// A hit has already returned above, so reaching here with no value means no step
				// matched.
				return _firstSequenceWithNumberOut ?? 999;
			}
		}

		/// <summary>
		/// Builds the routing list for output. It starts from `ProductionOrderRowRoutings` and adds
		/// or replaces steps with machine rows that exist only in memory, carrying only a code,
		/// according to the row's routing mode. Sales rows get a single deposit step.
		/// </summary>
		public List<ProductionOrderRowRouting> SpecialProductionOrderRowRoutings
		{
			get
			{
				// Non-original routing splits skip all the placeholder logic below.
				if (RoutingBomInfo != null && !RoutingBomInfo.IsOriginal)
				{
					return ProductionOrderRowRoutings;
				}

				if (IsProduction)
				{
					var productionOrderRow = Entity as ProductionOrderRow;

					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						var singleCorrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
						var corrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
						var bagsCorrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
						var multiBomMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Assembler");

						var allowedMachineGroupIdForSuccessorRow = new List<int>()
						{
							singleCorrugatorMachineGroupId, corrugatorMachineGroupId, bagsCorrugatorMachineGroupId,
						};

						// These placeholder machines have only a `Code` from `DRUtils` and no id
						// or group. The rows built from them count 1 in and 1 out.
						var stockMachine = new Machine()
						{
							Code = DRUtils.StockMachine,
						};

						var noCorrugatorMachine = new Machine()
						{
							Code = DRUtils.NoCorrugatorMachine,
						};

						var purchasedItemRow = new ProductionOrderRowRouting()
						{
							Machine = noCorrugatorMachine,
							NumberIn = 1,
							NumberOut = 1,
						};

						var stockRow = new ProductionOrderRowRouting()
						{
							Machine = stockMachine,
							NumberIn = 1,
							NumberOut = 1
						};

						// A purchased finished good replaces the whole routing with the single
						// placeholder row.
						if (productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
						{
							return new List<ProductionOrderRowRouting>() { purchasedItemRow };
						}

						var prods = ProductionOrderRowRoutings;

						// For purchased, customer-supplied, subcontractor-supplied or stock
						// sheets, or when any step is an assembler, a leading corrugator step is
						// dropped. The purchased placeholder then goes first.
						if (productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseCartonId ||
							productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.CustomerSuppliedId ||
							productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.SubcontractorSuppliedId ||
							productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.StockId || prods.Where(x => x.Machine.MachineGroupId == multiBomMachineGroupId).Any())
						{
							// Removal happens only when the first step belongs to one of the three
							// corrugator groups.
							if (prods.Any() && allowedMachineGroupIdForSuccessorRow.Contains(prods.First().Machine.MachineGroupId))
							{
								prods.RemoveAt(0);
							}

							prods.Insert(0, purchasedItemRow);
							return prods;
						}
						// With sales orders enabled and the order unlocked, a stock step is added
						// at the end and no later rule applies.
						if (DRUtils.IsSalesOrderEnabled && !Order.IsLocked)
						{
							prods.Add(stockRow);
							return prods;
						}

						// Here only the single and standard corrugator groups count as a valid
						// first step. A list that starts with any other group, including the bags
						// corrugator, gets the purchased placeholder put in front.
						if (DRUtils.PreventDefaultCorrugator)
						{
							var allowedMachineGroupIdForSuccessorRowId = new List<int>()
							{
								singleCorrugatorMachineGroupId, corrugatorMachineGroupId
							};

							if (prods.Any() && !allowedMachineGroupIdForSuccessorRowId.Contains(prods.First().Machine.MachineGroupId))
							{
								prods.Insert(0, purchasedItemRow);
							}
						}

						// Under this customization, a routing made of a single corrugator step on
						// a non-sheets order gets an extra step on a machine coded "IT".
						if (CustomizedCode.IsZALVIFEN() && (prods.Count == 1) && allowedMachineGroupIdForSuccessorRow.Contains(prods.First().Machine.MachineGroupId) && Order.TypeId != OrderModel.SheetsOrderId)
						{
							var testMachine = new Machine()
							{
								Code = "IT",
							};

							var testRow = new ProductionOrderRowRouting()
							{
								Machine = testMachine,
								NumberIn = 1,
								NumberOut = 1
							};

							prods.Add(testRow);
							return prods;
						}

						return prods;
					}
				}
				else
				{
					// Sales rows have no routing, so they get one deposit step.
					var depositMachine = new Machine()
					{
						Code = DRUtils.RoutingDepositMachine,
					};

					var numberRadoMonitor = new ProductionOrderRowRouting()
					{
						Machine = depositMachine,
						NumberIn = 1,
						NumberOut = 1
					};

					return new List<ProductionOrderRowRouting>() { numberRadoMonitor };
				}
			}
		}

		/// <summary>
		/// Cache for `BomDetail`. A null result is not cached, so a missing detail is queried again
		/// on every read.
		/// </summary>
		private ERP.Database.BomDetail _bomDetail = null;

		/// <summary>
		/// The BOM detail of the row's own product. It loads status, BOM, production quality and
		/// request quality. Many members read it without a null check.
		/// </summary>
		public ERP.Database.BomDetail BomDetail
		{
			get
			{
				if (_bomDetail == null)
				{
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						_bomDetail = context.BomDetails
							.Where(x => x.Bom.ProductId == ProductId)
							.Include(x => x.BomStatus)
							.Include(x => x.Bom)
							.Include(x => x.ProductionQuality)
							.Include(x => x.RequestQuality)
							.FirstOrDefault();
					}
				}

				return _bomDetail;
			}
		}

		/// <summary>
		/// Loaded by id with all flute and liner links. A missing detail or a zero id gives null.
		/// </summary>
		public Quality RequestQuality
		{
			get
			{
				int qualityId = BomDetail?.RequestQualityId ?? 0;

				if (qualityId == 0)
				{
					return null;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					return context.Qualities.Where(x => x.Id == qualityId)
						.Include(x => x.FluteDefinition)
						.Include(x => x.Flute1)
						.Include(x => x.Innerliner1)
						.Include(x => x.Flute2)
						.Include(x => x.Innerliner2)
						.Include(x => x.Flute3)
						.Include(x => x.Innerliner3)
						.AsNoTracking()
						.First();
				}
			}
		}

		/// <summary>
		/// Passed as `_customPartNumber` to the predecessor rows built for earlier routing
		/// sequences.
		/// </summary>
		public int? CustomPredecessorPartNumber { get; set; } = null;

		/// <summary>
		/// Lists the rows that feed this one, each wrapped with how many parts it supplies. The
		/// source depends on the row kind and on `RoutingBomInfo`, as described in the branches
		/// below. It returns null when none apply and for containers.
		/// </summary>
		public List<ProductionOrderRowModel> PredecessorOrders
		{
			get
			{
				if (IsContainer)
				{
					return null;
				}

				// A sales row's predecessors are open production rows for the same product on
				// unlocked orders, sorted by production date. A closed row also counts while it
				// still has a pallet that has not been shipped.
				if (!IsProduction)
				{
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						var res = context.ProductionOrderRows
							.Where(x => x.ProductId == ProductId && !x.IsDeleted && (!x.IsClosed || (x.IsClosed && x.Pallets.Any(p => p.OutboundProductTransactionRowId == null && !p.IsDeleted))) && !x.Order.IsLocked)
							.Include(x => x.Order)
							.OrderBy(x => x.ProductionDate).AsNoTracking().ToList()
							.Select(x => new ProductionOrderRowModel(x)).ToList();

						// Drops the production row that has this row's order id and row number, so
						// a row is not its own predecessor.
						res.RemoveAll(x => x.Entity.ProductionOrderId == OrderId && x.Entity.RowNumber == RowNumber);

						return res;
					}
				}
				else
				{
					// An original routing split creates one entry for each earlier routing
					// sequence of the same row. Example: sequence 3 gives entries for sequences 1
					// and 2, each needing one part.
					if (RoutingBomInfo != null && RoutingBomInfo.IsOriginal)
					{
						var routingOrders = new List<ProductionOrderRowModel>();
						for (var i = 1; i < RoutingBomInfo.RoutingSequence; i++)
						{
							routingOrders.Add(new ProductionOrderRowModel(Entity as ProductionOrderRow)
							{
								_customPartNumber = CustomPredecessorPartNumber,
								_appendicePartNumber = i,
								PartsNeeded = 1,
							});
						}

						return routingOrders;
					}

					if (IsProduction)
					{
						using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
						{
							// Rows in the same order whose successor is this row. Only those with
							// an applied ratio of at least 1 are used. When none qualify, the
							// multi-BOM branch below is tried.
							var query = context.ProductionOrderRows
								.Where(x => x.ProductionOrderId == OrderId && !x.IsDeleted && x.Id != Entity.Id && x.SuccessorProductionOrderRowId != null && x.SuccessorProductionOrderRowId == Entity.Id)
								.Include(x => x.Order)
								.OrderBy(x => x.RowNumber);

							var appliedRatioProductionOrderRows = query.Where(x => x.AppliedRatio != null && x.AppliedRatio >= 1).ToList();
							if (appliedRatioProductionOrderRows.Any())
							{
								var attachments = new List<ProductionOrderRowModel>();

								foreach (var productionOrderRow in appliedRatioProductionOrderRows)
								{
									// A feeder with more than one routing sequence contributes its
									// last sequence as one part. Otherwise the applied ratio gives
									// the number of parts needed.
									var max = context.ProductionOrderRowRoutings.Where(x => x.ProductionOrderRowId == productionOrderRow.Id && !x.IsDeleted)
											.Select(x => x.RoutingSequence).DefaultIfEmpty(1).Max();

									if (max > 1)
									{
										attachments.Add(new ProductionOrderRowModel(productionOrderRow)
										{
											_appendicePartNumber = max,
											PartsNeeded = 1,
										});
									}
									else
									{
										attachments.Add(new ProductionOrderRowModel(productionOrderRow)
										{
											PartsNeeded = productionOrderRow.AppliedRatio.Value,
										});
									}
								}

								return attachments;
							}
						}
					}

					// Multi-BOM packaging rows take every other row of the order. The parts needed
					// come from the multi-BOM component ratio for that row's product, and rows
					// with a ratio below 1 are dropped.
					if (IsProduction && !Order.MultiBomId.IsNullOrZero() && BomDetail.Bom.Type == BomTypes.Packaging)
					{
						using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
						{
							var res = dbContext.ProductionOrderRows
								.Where(x => x.ProductionOrderId == OrderId && !x.IsDeleted && x.Id != Entity.Id)
								.Include(x => x.Order)
								.OrderBy(x => x.RowNumber);

							// `DefaultIfEmpty(0)` makes a product with no component give 0, so the
							// filter on the next line removes it.
							var query = res.Select(x => new { ProductionOrderRow = x, PartsNeeded = dbContext.MultiBomComponents.Where(y => y.Bom.ProductId == x.ProductId && y.MultiBomId == this.Order.MultiBomId && !y.IsDeleted).Select(y => y.Ratio).DefaultIfEmpty(0).FirstOrDefault() });
							query = query.Where(x => x.PartsNeeded >= 1);

							return query.ToList().Select(x => new ProductionOrderRowModel(x.ProductionOrderRow) { PartsNeeded = x.PartsNeeded }).ToList();
						}
					}
					else
					{
						return null;
					}
				}
			}
		}

		/// <summary>
		/// The first undeleted customer reference for this product and the order's customer. It
		/// gives an empty string, not null, when there is none or the product id is zero.
		/// </summary>
		public string FirstCustomerReference
		{
			get
			{
				if (!new int?(this.ProductId).IsNullOrZero())
				{
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						ProductCustomerReference productCustomerReference = context.ProductCustomerReferences.FirstOrDefault(x => !x.IsDeleted && x.ProductId == this.ProductId && x.CustomerId == this.Order.CustomerId);
						if (productCustomerReference != null)
						{
							return productCustomerReference.Reference;
						}
					}
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Packaging BOMs always use suffix "01". Example: "1234" gives "123401". Every other BOM
		/// uses `CurrentOrderDrawing`.
		/// </summary>
		public string OrderDrawing {
			get
			{
				if (BomDetail.Bom.Type == BomTypes.Packaging)
				{
					return $"{Order.DocumentNumber}{1:00}".MakeValidFileName();
				}

				return CurrentOrderDrawing;
			}
		}

		/// <summary>
		/// Document number plus the padded one-based row number, made safe as a file name. Example:
		/// "1234" with row 2 gives "123403".
		/// </summary>
		public string CurrentOrderDrawing
		{
			get
			{
				return $"{Order.DocumentNumber}{RowNumber + 1:00}".MakeValidFileName();
			}
		}

		/// <summary>
		/// Compares the machine ids of the BOM routing, in order, with those of the order routing.
		/// When they differ, it returns the resource text followed by each order machine code and a
		/// space. Example: "...: M1 M3 ". Otherwise the result is empty.
		/// </summary>
		public string RoutingChange
		{
			get
			{
				var message = string.Empty;

				if (!IsProduction)
				{
					return message;
				}

				var orderedRowRoutings = ProductionOrderRowRoutings;

				if (orderedRowRoutings == null || !orderedRowRoutings.Any())
				{
					return message;
				}

				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var bomMachines = context.BomComponents
						.Where(x => !x.IsDeleted && x.BomId == BomDetail.BomId && x.BomRoutingId != null)
						.Select(x => x.BomRouting)
						.OrderBy(x => x.Sequence)
						.Select(x => x.Machine).ToList();

					if (!bomMachines.Any())
					{
						return message;
					}

					var orderedMachines = orderedRowRoutings.Select(x => x.Machine).ToList();

					// Both order and length count, so the same machines in a different order still
					// show as a change.
					var areTheSame = bomMachines.Select(x => x.Id).SequenceEqual(orderedMachines.Select(x => x.Id));
					if (!areTheSame)
					{
						message = $"{Properties.Resources.OrderLeadTime_RoutingChanged_Text}: ";
						foreach (ProductionOrderRowRouting item in orderedRowRoutings)
						{
							message += item.Machine.Code + " ";
						}
					}
				}

				return message;
			}
		}

		/// <summary>
		/// Shows quality and format as "Q 1200 x 800", with both sizes rounded to whole numbers.
		/// Like each member below, it runs the whole quality search again.
		/// </summary>
		public string OrderedOrArrivedQualityAndFormat
		{
			get
			{
				var parseResult = _parseOrderedOrArrivedQualityAndFormat();
				if (parseResult == null)
				{
					return null;
				}

				return string.Format("{0} {1:F0} x {2:F0}", parseResult.Quality.Description, parseResult.SheetWidth, parseResult.SheetLength);
			}
		}

		public string OrderedOrArrivedQuality
		{
			get
			{
				var parseResult = _parseOrderedOrArrivedQualityAndFormat();
				if (parseResult == null)
				{
					return null;
				}

				return parseResult.Quality.Description ?? "";
			}
		}

		public string OrderedOrArrivedFormat
		{
			get
			{
				var parseResult = _parseOrderedOrArrivedQualityAndFormat();
				if (parseResult == null)
				{
					return null;
				}

				return string.Format("{0:F0} x {1:F0}", parseResult.SheetWidth, parseResult.SheetLength);
			}
		}

		public decimal? OrderedOrArrivedSheetWidth
		{
			get
			{
				var parseResult = _parseOrderedOrArrivedQualityAndFormat();
				if (parseResult == null)
				{
					return null;
				}

				return parseResult.SheetWidth;
			}
		}

		public decimal? OrderedOrArrivedSheetLength
		{
			get
			{
				var parseResult = _parseOrderedOrArrivedQualityAndFormat();
				if (parseResult == null)
				{
					return null;
				}

				return parseResult.SheetLength;
			}
		}

		/// <summary>
		/// Prefers the width from the inbound, purchase or reservation data. It falls back to the
		/// BOM sheet width.
		/// </summary>
		public decimal? ParsedSheetWidth
		{
			get
			{
				return OrderedOrArrivedSheetWidth ?? BomDetail?.SheetWidth;
			}
		}

		public decimal? ParsedSheetLength
		{
			get
			{
				return OrderedOrArrivedSheetLength ?? BomDetail?.SheetLength;
			}
		}

		/// <summary>
		/// Looks for a sheet or folding-carton product whose quality type matches the expected
		/// quality. It tries the three sources in turn, and the first hit wins. It returns null for
		/// sales rows, when no quality is known, or when nothing matches.
		/// </summary>
		private GetQualityAndDimensionsFromProductResult _parseOrderedOrArrivedQualityAndFormat()
		{
			if (!IsProduction)
			{
				return null;
			}

			// `RoutingBomInfo.Quality` replaces the BOM production quality, so a split is checked
			// against its own quality.
			var quality = BomDetail.ProductionQuality;
			if (RoutingBomInfo != null)
			{
				quality = RoutingBomInfo.Quality;
			}

			if (quality == null)
			{
				return null;
			}

			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var materialIds = new List<int>()
				{
					ProductGroupProductTypes.FoldingCarton,
					ProductGroupProductTypes.CorrugatedSheet,
				};

				// 1) prima di tutto cerco se è stata importata la bolla di ingresso per il lancio corrente
				// infatti la bolla di ingresso contiene sempre la qualità ed il formato corretto
				var productTransactionRowsQuery = dbContext.ProductTransactionRows
					.Where(x => !x.IsDeleted)
					.Where(x => x.ProductionOrderRowId == Entity.Id)
					.Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
					.Where(x => materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId));

				// Distinct product, supplier-quality and supplier combinations. A transaction row
				// with no purchase row gets a supplier-quality id of 0, which sends it to the
				// supplier-and-quality lookup below.
				var productTransactionProductsAndPurchaseRowsIds = productTransactionRowsQuery.Select(x => new
				{
					x.ProductId,
					QualitySupplierId = x.PurchaseOrderRowId != null ? x.PurchaseOrderRow.QualitySupplierId : 0,
					SupplierId = x.ProductTransaction.SupplierId,
				}).Distinct().AsNoTracking().ToList();

				var retrievedData = productTransactionProductsAndPurchaseRowsIds.Select(x => new
				{
					x.SupplierId,
					x.QualitySupplierId,
					Data = QualityHelper.GetQualityAndDimensionsFromProduct(dbContext, x.ProductId),
				}).ToList();

				if (retrievedData.Any())
				{
					// Matching is by quality `Type`, not by id, so a different quality of the same
					// type is accepted.
					var inboundRow = retrievedData.Where(x => x.Data.Quality.Type == quality.Type).FirstOrDefault();

					if (inboundRow != null)
					{
						// An explicit supplier quality replaces the description on the returned
						// object, which is the text then shown. Nothing is saved.
						if (!inboundRow.QualitySupplierId.IsNullOrZero())
						{
							var qualitySupplierDescription = dbContext.QualitySuppliers.Where(x => x.Id == inboundRow.QualitySupplierId).Select(x => x.Description).FirstOrDefault();

							if (!string.IsNullOrEmpty(qualitySupplierDescription))
							{
								inboundRow.Data.Quality.Description = qualitySupplierDescription;
							}
						}

						// Without an explicit link, the supplier's own description for this
						// quality is used when one exists.
						if (inboundRow.QualitySupplierId.IsNullOrZero())
						{
							var qualitySupplierDescription = dbContext.QualitySuppliers.Where(x => x.SupplierId == inboundRow.SupplierId && x.QualityId == inboundRow.Data.Quality.Id && !x.IsDeleted).Select(x => x.Description).FirstOrDefault();

							if (!string.IsNullOrEmpty(qualitySupplierDescription))
							{
								inboundRow.Data.Quality.Description = qualitySupplierDescription;
							}
						}

						return inboundRow.Data;
					}
				}

				// 2) se non ho riscontri cerco nelle righe dell'ordine di acquisto le informazioni
				var purchaseOrderRowQuery = dbContext.PurchaseOrderRows
					.Where(x => !x.IsDeleted)
					.Where(x => x.ProductionOrderRowId == Entity.Id)
					.Where(x => materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId));

				var purchaseOrderRowProductsAndPurchaseRowsIds = purchaseOrderRowQuery.Select(x => new
				{
					x.ProductId,
					x.QualitySupplierId,
					x.PurchaseOrder.SupplierId,
				}).Distinct().AsNoTracking().ToList();

				var purchaseRetrievedData = purchaseOrderRowProductsAndPurchaseRowsIds.Select(x => new
				{
					x.SupplierId,
					x.QualitySupplierId,
					Data = QualityHelper.GetQualityAndDimensionsFromProduct(dbContext, x.ProductId),
				}).ToList();

				if (purchaseRetrievedData.Any())
				{
					// Same matching and description rules as the inbound step, applied to purchase
					// order rows.
					var purchaseOrderRow = purchaseRetrievedData.Where(x => x.Data.Quality.Type == quality.Type).FirstOrDefault();

					if (purchaseOrderRow != null)
					{
						if (!purchaseOrderRow.QualitySupplierId.IsNullOrZero())
						{
							var qualitySupplierDescription = dbContext.QualitySuppliers.Where(x => x.Id == purchaseOrderRow.QualitySupplierId).Select(x => x.Description).FirstOrDefault();

							if (!string.IsNullOrEmpty(qualitySupplierDescription))
							{
								purchaseOrderRow.Data.Quality.Description = qualitySupplierDescription;
							}
						}

						if (purchaseOrderRow.QualitySupplierId.IsNullOrZero())
						{
							var qualitySupplierDescription = dbContext.QualitySuppliers.Where(x => x.SupplierId == purchaseOrderRow.SupplierId && x.QualityId == purchaseOrderRow.Data.Quality.Id && !x.IsDeleted).Select(x => x.Description).FirstOrDefault();

							if (!string.IsNullOrEmpty(qualitySupplierDescription))
							{
								purchaseOrderRow.Data.Quality.Description = qualitySupplierDescription;
							}
						}

						return purchaseOrderRow.Data;
					}
				}

				// 3) se non ho riscontri cerco nelle prenotazioni
				var data = dbContext.ReservationRows.Where(x => !x.IsDeleted)
					.Where(x => x.ProductionOrderRowId == Entity.Id)
					.Where(x => materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId)).Select(x => x.ProductId).Distinct().ToList()
					.Select(x => QualityHelper.GetQualityAndDimensionsFromProduct(dbContext, x)).ToList();

				if (data.Any())
				{
					// Reservations give only the product data. The supplier description is not
					// applied here.
					var reservationProduct = data.Where(x => x.Quality.Type == quality.Type).FirstOrDefault();

					if (reservationProduct != null)
					{
						return reservationProduct;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gives 2 when the BOM sheet width is below 300, and null otherwise, including when there
		/// is no BOM detail.
		/// </summary>
		public int? MinCorrOuts
		{
			get
			{
				if (BomDetail != null && BomDetail.SheetWidth < 300)
				{
					return 2;
				}

				return null;
			}
		}

		/// <summary>
		/// Runs the base cleanup first, then disposes the cached sales-row model and clears it. A
		/// later read loads it again.
		/// </summary>
		public override void CleanUp()
		{
			base.CleanUp();

			if (_salesOrderRowModelAsync != null)
			{
				_salesOrderRowModelAsync.Dispose();
				_salesOrderRowModelAsync = null;
			}
		}
	}
}
