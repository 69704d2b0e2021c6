/*
 * Part of the outbound product transaction row model that derives prices, linked order models and
 * display strings for one row. The alternative value per unit is cached in a field and kept in
 * step with the entity's ValuePerUnit and InvoiceValuePerUnit. Setting SalesOrderRowId pulls
 * product, units, VAT, descriptions and price from the chosen sales order row. Several getters
 * open a new database context on every read, so reading them repeatedly queries again. Others
 * build their child model once and cache it in a private field.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models;

public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
{
	/// <summary>
	/// Price per alternative unit, worked out once and cached in _alternativeValuePerUnit. With no
	/// invoice unit, or an invoice unit equal to the main unit, it is ValuePerUnit × MainQuantity /
	/// AlternativeQuantity. For example, 2 × 10 / 4 gives 5. When the invoice unit is the
	/// alternative unit, the stored InvoiceValuePerUnit wins, because that branch runs last. An
	/// invoice unit matching neither unit leaves the cache null, so the value is looked for again
	/// on every read.
	/// </summary>
	public decimal? AlternativeValuePerUnit
	{
		get
		{
			if (!_alternativeValuePerUnit.HasValue)
			{
				if (Entity.InvoiceMeasureUnitId.IsNullOrZero())
				{
					decimal value;
					// A zero alternative quantity yields 0 instead of dividing by zero.
					if (!(Entity.AlternativeQuantity == 0m))
					{
						decimal? valuePerUnit = Entity.ValuePerUnit;
						value = valuePerUnit.GetValueOrDefault() * Entity.MainQuantity / Entity.AlternativeQuantity;
					}
					else
					{
						value = 0;
					}
					_alternativeValuePerUnit = value;
				}

				if (!Entity.InvoiceMeasureUnitId.IsNullOrZero() && Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
				{
					decimal value2;
					if (!(Entity.AlternativeQuantity == 0m))
					{
						decimal? valuePerUnit2 = Entity.ValuePerUnit;
						value2 = valuePerUnit2.GetValueOrDefault() * Entity.MainQuantity / Entity.AlternativeQuantity;
					}
					else
					{
						value2 = 0;
					}
					_alternativeValuePerUnit = value2;
				}

				if (!Entity.InvoiceMeasureUnitId.IsNullOrZero() && Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
				{
					_alternativeValuePerUnit = Entity.InvoiceValuePerUnit;
				}
			}

			return _alternativeValuePerUnit;
		}
		set
		{
			// Only a real change recomputes prices and raises notifications.
			if (!(_alternativeValuePerUnit == value))
			{
				// Captured before the new value is stored, so it reflects the state prior to this
				// change.
				bool isInvoiceValuePerUnitAligned = IsInvoiceValuePerUnitAligned;
				_alternativeValuePerUnit = value;
				using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
					       .SelectedConnectionString))
				{
					decimal valuePerUnit;
					// Converts back to the main unit: ValuePerUnit = alternative price ×
					// AlternativeQuantity / MainQuantity, rounded to 7 decimals. For example, 5 ×
					// 4 / 10 gives 2.0000000. A zero main quantity gives 0.
					if (!(Entity.MainQuantity == 0m))
					{
						// Reads the property, not the field. A non-null new value comes back
						// unchanged from the cache. A null value makes the getter derive it again
						// from the entity.
						decimal? alternativeValuePerUnit = AlternativeValuePerUnit;
						valuePerUnit =
							decimal.Round(alternativeValuePerUnit.GetValueOrDefault() * Entity.AlternativeQuantity /
							              Entity.MainQuantity, 7);
					}
					else
					{
						valuePerUnit = 0;
					}

					Entity.ValuePerUnit = valuePerUnit;
				}

				// The invoice price is rewritten only if it was aligned before the change. It
				// takes ValuePerUnit when the invoice unit is the main unit, and the alternative
				// price otherwise.
				if (isInvoiceValuePerUnitAligned)
				{
					int? invoiceMeasureUnitId = Entity.InvoiceMeasureUnitId;
					if (invoiceMeasureUnitId.HasValue)
					{
						int? invoiceMeasureUnitId2 = Entity.InvoiceMeasureUnitId;
						int mainMeasureUnitId = Entity.MainMeasureUnitId;
						Entity.InvoiceValuePerUnit = invoiceMeasureUnitId2.GetValueOrDefault() ==
						                             mainMeasureUnitId && invoiceMeasureUnitId2.HasValue
							? Entity.ValuePerUnit
							: AlternativeValuePerUnit;
					}
				}

				NotifyPropertyChanged("AlternativeValuePerUnit");
				NotifyPropertyChanged("ValuePerUnit");
				// Raised on the entity rather than on this model, since InvoiceValuePerUnit is an
				// entity property.
				Entity.NotifyPropertyChanged("InvoiceValuePerUnit");
			}
		}
	}

	public bool IsForcingDelivery
	{
		get => _isForcingDelivery;
		set
		{
			_isForcingDelivery = value;
			NotifyPropertyChanged("IsForcingDelivery");
		}
	}

	/// <summary>
	/// Storing a non-null, non-zero id loads that sales order row and copies its data into this
	/// row, then prices it. Clearing the id only stores it and notifies.
	/// </summary>
	public int? SalesOrderRowId
	{
		get => _salesOrderRowId;
		set
		{
			_salesOrderRowId = value;
			if (!_salesOrderRowId.IsNullOrZero())
			{
				using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
					       .SelectedConnectionString))
				{
					// First throws when no sales order row has this id.
					SalesOrderRow so =
						(from x in db.SalesOrderRows.AsNoTracking()
						 where x.Id == _salesOrderRowId
						 select x).First();
					ProductId = so.ProductId;
					Entity.ExchangeRateValue = so.ExchangeRateValue;
					// The order's unit becomes the alternative unit only when it is neither the
					// main nor the current alternative unit.
					if (so.MeasureUnitId != Entity.MainMeasureUnitId &&
					    so.MeasureUnitId != Entity.AlternativeMeasureUnitId)
					{
						AlternativeMeasureUnitId = so.MeasureUnitId;
					}

					// The invoice unit follows the order's unit, falling back to the main unit
					// when the order has none.
					InvoiceMeasureUnitId = !MathExtensions.IsNullOrZero(so.MeasureUnitId)
						? so.MeasureUnitId
						: Entity.MainMeasureUnitId;
					Entity.CertificationId = so.CertificationId;
					Entity.DeclarationId = so.DeclarationId;
					// An order row without VAT keeps the row's current VAT.
					if (!so.VatId.IsNullOrZero())
					{
						Entity.VatId = so.VatId;
					}

					// A missing customer on the transaction is passed as 0.
					var productTransactionCustomerId = Entity.ProductTransaction.CustomerId ?? 0;
					int? value2 = Entity.ProductTransaction.DestinationId;
					int? customerId = value2;
					value2 = Entity.ProductTransaction.CurrencyId;
					int? currencyId = value2;
					// Looks up the catalog lot price for the ordered quantity, with the document
					// date given as both date arguments. The matched catalog row comes back
					// through the out parameter.
					decimal productLotPrice =
						SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(productTransactionCustomerId, customerId, currencyId.GetValueOrDefault(),
							Entity.ProductId, so.Quantity, out var salesCatalogRow,
							Entity.ProductTransaction.DocumentDate,
							Entity.ProductTransaction.DocumentDate);
					// Catalog descriptions replace the row's only when a catalog row was found and
					// it has a first description.
					if (salesCatalogRow != null && salesCatalogRow.Description1 != null)
					{
						Entity.Description1 = salesCatalogRow.Description1;
						Entity.Description2 = salesCatalogRow.Description2;
						Entity.Description3 = salesCatalogRow.Description3;
					}

					// Prices the row from the order row and the lot price before the invoice price
					// is derived from the result.
					_setvaluePerUnit(null, so, productLotPrice, db);
					value2 = Entity.InvoiceMeasureUnitId;
					// Same rule as in the AlternativeValuePerUnit setter: main unit takes
					// ValuePerUnit, any other unit takes the alternative price.
					if (value2.HasValue)
					{
						int? invoiceMeasureUnitId = Entity.InvoiceMeasureUnitId;
						int mainMeasureUnitId = Entity.MainMeasureUnitId;
						Entity.InvoiceValuePerUnit = invoiceMeasureUnitId.GetValueOrDefault() == mainMeasureUnitId &&
						                             invoiceMeasureUnitId.HasValue
							? Entity.ValuePerUnit
							: AlternativeValuePerUnit;
					}

					NotifyPropertyChanged("MainQuantity");
					NotifyPropertyChanged("AlternativeQuantity");
					NotifyPropertyChanged("ValuePerUnit");
					NotifyPropertyChanged("AlternativeValuePerUnit");
				}
			}

			// Raised whether or not a sales order row was loaded.
			NotifyPropertyChanged("SalesOrderRowId");
		}
	}

	/// <summary>
	/// Fills the row from a delivery not saved yet, through its sales order row (product, units,
	/// VAT and price, as choosing the order row does).
	/// </summary>
	public void SetDeliveryidWithSalesOrderRow(Delivery delivery, ErpDatabaseContainer dbContext)
	{
		// Takes the id of the attached order row when the navigation is loaded, and the foreign
		// key otherwise. It goes through the SalesOrderRowId setter, so the full fill runs.
		SalesOrderRowId = delivery.SalesOrderRow?.Id ?? delivery.SalesOrderRowId;
	}

	/// <summary>
	/// Stores the id without loading the order row or raising notifications, unlike the
	/// SalesOrderRowId setter.
	/// </summary>
	public void SetSalesOrderRowId(int? value)
	{
		_salesOrderRowId = value;
	}

	/// <summary>
	/// Read from application settings on every access.
	/// </summary>
	public string CAINumber => AppSettings.GetValue("Outbounds.CAINumber");

	public DateTime? CAIExpirationDate => AppSettings.GetValue<DateTime?>("Outbounds.CAIExpirationDate");

	public SalesOrderRowModel SalesOrderRowModel
	{
		get
		{
			// Built once and cached. It stays null, and is tried again on later reads, while the
			// row has no delivery or the delivery has no sales order row.
			if (_salesOrderRowModel == null && !Entity.DeliveryId.IsNullOrZero() &&
			    !Delivery.SalesOrderRowId.IsNullOrZero())
			{
				_salesOrderRowModel = new SalesOrderRowModel(Delivery.SalesOrderRow);
			}

			return _salesOrderRowModel;
		}
	}

	public BomModel BomModel
	{
		get
		{
			// Built once from the BOM of BomDetail, and stays null while there is no BomDetail.
			if (_bomModel == null && BomDetail != null)
			{
				_bomModel = new BomModel(BomDetail.Bom);
			}

			return _bomModel;
		}
	}

	public Dictionary<string, string> AdditionalFields
	{
		get
		{
			// Queries on every read and returns live values keyed by the definition name. Deleted
			// values are excluded. ToDictionary throws if two values share a definition name.
			using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
				       .SelectedConnectionString))
			{
				return (from x in
					       db.AdditionalFields
						       .Where(x => x.AdditionalFieldDefinition.TableId == Table.Id
						                   && x.RecordId == Entity.Id && !x.IsDeleted).Include("AdditionalFieldDefinition")
					       .ToList()
					select x).ToDictionary(x => x.AdditionalFieldDefinition.Name, x => x.Value);
			}
		}
	}

	public string PalletType
	{
		get
		{
			if (BomDetail != null)
			{
				// Takes the pallet type of the last routing step by sequence. Components without
				// any routing give an empty string.
				return BomDetail.Bom.BomComponents?.Where(x => x.BomRoutingId.HasValue).OrderBy(x => x.BomRouting.Sequence)
					.LastOrDefault()?.BomRouting?.PalletType?.Description1 ?? string.Empty;
			}

			return string.Empty;
		}
	}

	public PurchaseOrderRowModel PurchaseOrderRowModel
	{
		get
		{
			// Built once, only when the row references a purchase order row.
			if (_purchaseOrderRowModel == null && !Entity.PurchaseOrderRowId.IsNullOrZero())
			{
				_purchaseOrderRowModel = new PurchaseOrderRowModel(PurchaseOrderRow);
			}

			return _purchaseOrderRowModel;
		}
	}

	public bool HasDecker
	{
		get
		{
			// True when another non-deleted transaction has this document number with its first
			// character replaced by "*", so "A123" looks for "*123". Remove throws on an empty
			// document number.
			using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
				       .SelectedConnectionString))
			{
				return (from x in db.ProductTransactions
					where x.DocumentNumber.Equals("*" + Entity.ProductTransaction.DocumentNumber.Remove(0, 1)) &&
					      !x.IsDeleted
					select x).Any();
			}
		}
	}

	public decimal Amount
	{
		get
		{
			// An unsaved row (id null or zero) is priced from the in-memory entity. A saved one is
			// priced by id.
			if (MathExtensions.IsNullOrZero(((BaseEntity)Entity).Id))
			{
				return ProductTransactionHelpers.GetRowAmount(Entity);
			}

			return ProductTransactionHelpers.GetRowAmount(Entity.Id);
		}
	}

	public bool IsDescriptiveProduct
	{
		get
		{
			// Compares the product's material type with the type id configured for descriptive
			// products.
			int desciptiveProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive");
			using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
					   .SelectedConnectionString))
			{
				// With lazy loading off, ProductGroup and Material are available only because of
				// the Include calls.
				db.Configuration.LazyLoadingEnabled = false;
				Product product = db.Products.Include("ProductGroup")
					.Include("ProductGroup.Material").Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
				if (product != null)
				{
					return product.ProductGroup.Material.ProductTypeId == desciptiveProductTypeId;
				}
			}

			// Also false when no product has the row's ProductId.
			return false;
		}
	}

	public ProductModel ProductModel
	{
		get
		{
			// Cached after the first read. It uses the loaded Product navigation if present,
			// otherwise finds the product by id in a short-lived context.
			if (_productModel == null)
			{
				if (Entity.Product != null)
				{
					_productModel = new ProductModel(Entity.Product);
				}
				else
				{
					using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
						       .SelectedConnectionString))
					{
						_productModel = new ProductModel(db.Products.Find(Entity.ProductId));
					}
				}
			}

			return _productModel;
		}
	}

	public ProductionOrderRowModel ProductionOrderRowModel
	{
		get
		{
			// Built only when the row references a production order row. It uses the loaded
			// navigation if present, otherwise finds the row by id.
			if (_productionOrderRowModel == null && !Entity.ProductionOrderRowId.IsNullOrZero())
			{
				if (Entity.ProductionOrderRow != null)
				{
					_productionOrderRowModel = new ProductionOrderRowModel(Entity.ProductionOrderRow);
				}
				else
				{
					using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
						       .SelectedConnectionString))
					{
						_productionOrderRowModel = new ProductionOrderRowModel(db.ProductionOrderRows.Find(Entity.ProductionOrderRowId));
					}
				}
			}

			return _productionOrderRowModel;
		}
	}

	/// <summary>
	/// Builds the customer reference as "reference / row - day/month/year", for example "PO77 / 3"
	/// when no date is set. Sources are tried in order: the delivery's own reference fields, its
	/// sales order row, its production order row, then the row's own production order row.
	/// </summary>
	public string OrderCustomerReferenceString
	{
		get
		{
			if (!Entity.DeliveryId.IsNullOrZero())
			{
				string referenceString = string.Empty;
				using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
					       .SelectedConnectionString))
				{
					Delivery delivery = (from x in db.Deliveries.Include("SalesOrderRow.Order")
						.Include("ProductionOrderRow.Order")
						where x.Id == Entity.DeliveryId
						select x).First();
					// Any one of the three delivery fields is enough to use this branch, so a
					// delivery with only a row number gives " / 3".
					if (delivery.CustomerReference != null || delivery.CustomerReferenceRow.HasValue ||
					    delivery.CustomerReferenceDate.HasValue)
					{
						referenceString = delivery.CustomerReference;
						if (delivery.CustomerReferenceRow.HasValue)
						{
							referenceString = referenceString + " / " + delivery.CustomerReferenceRow.ToString();
						}

						if (delivery.CustomerReferenceDate.HasValue)
						{
							referenceString += string.Format(" - {0:dd/MM/yyyy}", delivery.CustomerReferenceDate);
						}

						return referenceString;
					}

					if (!delivery.SalesOrderRowId.IsNullOrZero())
					{
						// A reference on the order row takes precedence over the one on its order.
						// Row number and date always come from the order row.
						if (delivery.SalesOrderRow.CustomerReference != null)
						{
							referenceString = delivery.SalesOrderRow.CustomerReference;
						}
						else if (delivery.SalesOrderRow.Order.CustomerReference != null)
						{
							referenceString = delivery.SalesOrderRow.Order.CustomerReference;
						}

						if (delivery.SalesOrderRow.CustomerReferenceRow.HasValue)
						{
							referenceString = referenceString + " / " + delivery.SalesOrderRow.CustomerReferenceRow.ToString();
						}

						if (delivery.SalesOrderRow.CustomerReferenceDate.HasValue)
						{
							referenceString += string.Format(" - {0:dd/MM/yyyy}", delivery.SalesOrderRow.CustomerReferenceDate);
						}

						return referenceString;
					}

					if (!delivery.ProductionOrderRowId.IsNullOrZero())
					{
						if (delivery.ProductionOrderRow.CustomerReference != null)
						{
							referenceString = delivery.ProductionOrderRow.CustomerReference;
						}
						else if (delivery.ProductionOrderRow.Order.CustomerReference != null)
						{
							referenceString = delivery.ProductionOrderRow.Order.CustomerReference;
						}

						if (delivery.ProductionOrderRow.CustomerReferenceRow.HasValue)
						{
							referenceString = referenceString + " / " + delivery.ProductionOrderRow.CustomerReferenceRow.ToString();
						}

						if (delivery.ProductionOrderRow.CustomerReferenceDate.HasValue)
						{
							referenceString += string.Format(" - {0:dd/MM/yyyy}",
								delivery.ProductionOrderRow.CustomerReferenceDate);
						}

						return referenceString;
					}
				}
			}

			// Reached when there is no delivery, or when the delivery has no reference fields and
			// no linked order rows.
			if (!Entity.ProductionOrderRowId.IsNullOrZero())
			{
				using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
					       .SelectedConnectionString))
				{
					ProductionOrderRow productionOrderRow = (from x in
							db.ProductionOrderRows.Include("Order")
						where x.Id == Entity.ProductionOrderRowId
						select x).First();
					string referenceString2 = string.Empty;
					if (productionOrderRow != null)
					{
						if (productionOrderRow.CustomerReference != null)
						{
							referenceString2 = productionOrderRow.CustomerReference;
						}
						else if (productionOrderRow.Order.CustomerReference != null)
						{
							referenceString2 = productionOrderRow.Order.CustomerReference;
						}

						if (productionOrderRow.CustomerReferenceRow.HasValue)
						{
							referenceString2 = referenceString2 + " / " + productionOrderRow.CustomerReferenceRow;
						}

						if (productionOrderRow.CustomerReferenceDate.HasValue)
						{
							referenceString2 += string.Format(" - {0:dd/MM/yyyy}", productionOrderRow.CustomerReferenceDate);
						}

						return referenceString2;
					}
				}
			}

			return string.Empty;
		}
	}
	
	public string Dimensions
	{
		get
		{
			// Picks the first BOM detail of the product whose BOM is not a sheet. For "Interne"
			// printing mode it uses internal box sizes, otherwise external ones. Without such a
			// detail it falls back to the row's own three dimensions.
			int sheetType = BomTypes.Sheet;
			decimal sheetWidth;
			decimal sheetLength;
			decimal height;
			using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
				.SelectedConnectionString))
			{
				BomDetail  bomDetail = 
					(from x in db.BomDetails.Include("Bom")
						.Include("BoxSizePrintingModeIdComboBoxItem")
						where x.Bom.ProductId == Entity.ProductId && x.Bom.Type != sheetType
						select x).FirstOrDefault();
				if (bomDetail != null)
				{
					if (bomDetail.BoxSizePrintingModeIdComboBoxItem.Name == "Interne")
					{
						sheetWidth = bomDetail.BoxInternalWidth;
						sheetLength = bomDetail.BoxInternalLength;
						height = bomDetail.BoxInternalHeight;
					}
					else
					{
						sheetWidth = bomDetail.BoxWidth;
						sheetLength = bomDetail.BoxLength;
						height = bomDetail.BoxHeight;
					}
				}
				else
				{
					sheetWidth = Entity.Dimension1;
					sheetLength = Entity.Dimension2;
					height = Entity.Dimension3;
				}
			}

			var output = string.Empty;
			// Output stops at the first missing size: 300, 200, 0 gives "300 x 200". A zero width
			// gives an empty string, and a zero length drops the height even if it is set.
			if (MathExtensions.IsNullOrZero(sheetWidth))
			{
				return output;
			}
			else
			{
				output += string.Format("{0}", sheetWidth);	
			}

			if (MathExtensions.IsNullOrZero(sheetLength))
			{
				return output;
			}
			else
			{
				output += string.Format(" x {0}", sheetLength);	
			}

			if (!MathExtensions.IsNullOrZero(height))
			{
				output += (string.Format(" x {0}", height));	
			}
			return output;
		}
	}
}
