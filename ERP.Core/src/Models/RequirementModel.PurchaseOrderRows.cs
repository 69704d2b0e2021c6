/*
 * Turns selected requirements into new rows on an existing purchase order, and assigns a document
 * number to a purchase order. _queuePurchaseOrderRows loads the order with its rows and supplier
 * and numbers the new rows after the highest non-deleted row number. It builds each row through
 * _buildPurchaseOrderRowFromRequirement, changes each requirement's state and saves once; only if
 * that save writes something does it write order sheets per row. Every helper shares the caller's
 * database context, while GetCounter opens its own.
 */
using ERP.Core.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
	public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
	{
		/// <summary>
		/// Cancello l'impegno di <see cref="PurchaseRequest">Richiesta di acquisto</see> valido.
		/// </summary>
		private static void _purgePurchaseRequest(PurchaseOrderRow purchaseOrderRow, ErpDatabaseContainer dbContext)
		{
			// Both status ids come from application settings; the purge moves a request from the
			// first status to the second.
			int purchaseRequestMadeStatus = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"); // Richiesta d'acquisto in corso
			int rejectRequestStatus = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest"); // Richiesta d'acquisto annullata

			// Richiesta di acquisto
			PurchaseRequest purchaseRequest = dbContext.PurchaseRequests.Where(x => x.ProductId == purchaseOrderRow.ProductId && !x.IsDeleted && x.StatusId == purchaseRequestMadeStatus)
				.FirstOrDefault();

			// Matching is by product only, so the first non-deleted in-progress request for that
			// product is rejected; with none, nothing is saved. SaveChanges here also writes any
			// other pending changes in the shared context.
			if (purchaseRequest != null)
			{
				purchaseRequest.StatusId = rejectRequestStatus;
				dbContext.SaveChanges();
			}
		}

		/// <summary>
		/// A counter tied to the order's reason is preferred, then the general "PurchaseOrders"
		/// counter; with neither, false is returned and the order keeps its number.
		/// </summary>
		public static bool GetCounter(PurchaseOrder purchaseOrder)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				CounterModel counter = PurchaseOrderModel.GetPurchaseOrderReasonCounterModel(purchaseOrder.PurchaseOrderReasonId, dbContext);

				if (counter == null)
				{
					counter = CountersViewModel.GetCounter("PurchaseOrders", dbContext);
				}

				if (counter != null)
				{
					// The out id of the number just taken is kept alongside the code on the order.
					purchaseOrder.DocumentNumber = counter.GetNextAvailableCodeAndId(out int nextAvailableId);
					purchaseOrder.DocumentNumberCounterId = nextAvailableId;

					// The order object is passed in rather than loaded through this local context,
					// so its new number is persisted only where that object itself gets saved.
					return dbContext.SaveChanges() != -1;
				}

				return false;
			}
		}

		/// <summary>
		/// Crea una riga d'ordine di acquisto a partire da un requirement.
		/// </summary>
		/// <param name="requirement">Requirement da cui creare la riga d'acquisto.</param>
		/// <param name="rowNumber">Numero di riga progressivo.</param>
		private static PurchaseOrderRow _buildPurchaseOrderRowFromRequirement(Supplier supplier, Requirement requirement, int rowNumber, ErpDatabaseContainer dbContext)
		{
			int productGroupProductTypesFinishedGood = ProductGroupProductTypes.FinishedGood;
			int productGroupProductTypesCorrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;

			// First throws when the product is missing; ProductGroup.Material is included because
			// the product-type checks further down read it.
			Product product = dbContext.Products
				.Include("ProductGroup.Material")
				.Where(x => x.Id == requirement.ProductId)
				.First();

			// Riga commessa di provenienza
			ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows
				.Where(x => x.Id == requirement.ProductionOrderRowId)
				.AsNoTracking()
				.FirstOrDefault();

			// Lavorazione di provenienza
			int? purchaseProductCategoryId = dbContext.SubcontractorWorks
				.Where(x => x.Id == requirement.SubcontractorWorkId)
				.Select(x => x.PurchaseProductCategoryId)
				.FirstOrDefault();

			// The subcontractor work's purchase category wins unless null or zero, so a category
			// of 0 falls back to the product's. The discounts are looked up with the product's
			// category, not the resolved one, and are 0 when the product has none; a missing
			// delivery date becomes today.
			PurchaseOrderRow purchaseOrderRow = new PurchaseOrderRow
			{
				RequirementId = requirement.Id,
				RowNumber = rowNumber,
				ProductId = requirement.ProductId,
				ProductCategoryId = purchaseProductCategoryId.IsNullOrZero() ? product.ProductCategoryId : purchaseProductCategoryId.Value,
				Description1 = product.Description1,
				Description2 = product.Description2,
				Description3 = product.Description3,
				Dimension1 = product.Dimension1.GetValueOrDefault(),
				Dimension2 = product.Dimension2.GetValueOrDefault(),
				Dimension3 = product.Dimension3.GetValueOrDefault(),
				Grammage = product.Grammage.GetValueOrDefault(),
				MainQuantity = requirement.MainQuantity,
				MainMeasureUnitId = requirement.MainMeasureUnitId.GetValueOrDefault(),
				AlternativeQuantity = requirement.AlternativeQuantity,
				AlternativeMeasureUnitId = requirement.AlternativeMeasureUnitId,
				InvoiceQuantity = requirement.InvoiceQuantity,
				InvoiceMeasureUnitId = requirement.InvoiceMeasureUnitId,
				ValuePerUnit = requirement.ValuePerUnit.GetValueOrDefault(),
				InvoiceValuePerUnit = requirement.InvoiceValuePerUnit.GetValueOrDefault(),
				DeliveryDate = requirement.DeliveryDate.HasValue ? requirement.DeliveryDate.GetValueOrDefault() : DateTime.Today,
				Discount1 = product.ProductCategoryId.HasValue ? ProductCategoryDiscountModel.GetSupplierRowDiscount1(product.ProductCategoryId.Value, supplier.Id) : 0m,
				Discount2 = product.ProductCategoryId.HasValue ? ProductCategoryDiscountModel.GetSupplierRowDiscount2(product.ProductCategoryId.Value, supplier.Id) : 0m,
				SubcontractorWorkId = requirement.SubcontractorWorkId,
				IsClosed = false,
				PlantId = requirement.PlantId,
				VatId = product.VatId,
				PurchaseReferenceDate = requirement.PurchaseReferenceDate,
				PurchaseReference = requirement.PurchaseReference,
				PurchaseReferenceRow = requirement.PurchaseReferenceRow,
				PreExpensePerUnit = requirement.PreExpensePerUnit,
				QualitySupplierId = requirement.QualitySupplierId
			};

			// Hole and cleaning rows drop the product descriptions and build their own from
			// counts. For example, CleaningNumber 1500 gives "1,500 " followed by the Description1
			// of the product whose Description3 is "PULITURA", formatted with no decimals and the
			// current culture's separators. A null lookup leaves just the number and a space.
			if (!requirement.HolesNumber.IsNullOrZero() || !requirement.CleaningNumber.IsNullOrZero())
			{
				// Inizializzazione vuota per evitare la presenza della lettura da anagrafica in caso di lavorazioni di Buco, Fustella o Pulitura.
				purchaseOrderRow.Description1 = string.Empty;
				purchaseOrderRow.Description2 = string.Empty;
				purchaseOrderRow.Description3 = string.Empty;

				// Descrizione1 gestita da Fornitore
				if (!requirement.CleaningNumber.IsNullOrZero())
				{
					string cleaningDescription = dbContext.Products.Where(x => x.Description3 == "PULITURA").Select(x => x.Description1).FirstOrDefault();
					purchaseOrderRow.Description1 = string.Format("{0:N0} {1}", requirement.CleaningNumber, cleaningDescription);
				}
				if (!requirement.HolesNumber.IsNullOrZero())
				{
					string holesDescription = dbContext.Products.Where(x => x.Description3 == "BUCHI").Select(x => x.Description1).FirstOrDefault();
					purchaseOrderRow.Description2 = string.Format("{0:N0} {1}", requirement.HolesNumber, holesDescription);
				}
			}

			// This runs after the holes text, so an unscored corrugated sheet loses Description2
			// even when it holds the hole count.
			if (product.ProductGroup.Material.ProductTypeId == productGroupProductTypesCorrugatedSheet && !requirement.IsScored)
			{
				purchaseOrderRow.Description2 = string.Empty;
			}

			// Products of these two configured types are not linked to the originating production
			// order row.
			List<int> workingProductsToExclude = new List<int>
			{
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter"),
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche")
			};

			if (!workingProductsToExclude.Contains(product.ProductGroup.Material.ProductTypeId))
			{
				purchaseOrderRow.ProductionOrderRowId = requirement.ProductionOrderRowId;
			}

			// Certificazione
			if (productionOrderRow != null && !productionOrderRow.CertificationId.IsNullOrZero())
			{
				purchaseOrderRow.CertificationId = supplier.CertificationId.IsNullOrZero() ? productionOrderRow.CertificationId : supplier.CertificationId;
			}

			// Dichiarazione
			if (productionOrderRow != null && !productionOrderRow.DeclarationId.IsNullOrZero())
			{
				// Same rule as the certification: the supplier's declaration wins when non-zero.
				purchaseOrderRow.DeclarationId = supplier.DeclarationId.IsNullOrZero() ? productionOrderRow.DeclarationId.GetValueOrDefault() : supplier.DeclarationId.GetValueOrDefault();
			}

			// Arrival
			Arrival arrival = new Arrival()
			{
				Sequence = 0,
				DeliveryModeId = DeliveryModeModel.GetDefault(),
				ShippingDate = requirement.DeliveryDate.HasValue ? requirement.DeliveryDate.GetValueOrDefault() : DateTime.Today,
				OriginalDate = requirement.DeliveryDate.HasValue ? requirement.DeliveryDate.GetValueOrDefault() : DateTime.Today,
				ShippingQuantity = requirement.MainQuantity
			};
			purchaseOrderRow.Arrivals.Add(arrival);

			// Passive charges are matched on the requirement's SupplierId, not the supplier passed
			// in, and only those not yet bound to any order row. They are read without tracking
			// and copied into new objects, so the source records are never changed here.
			if (!requirement.SubcontractorWorkId.IsNullOrZero())
			{
				// Se è presente una lavorazione conto fornitore lavoro...

				// ... la posso ricercare tramite il fornitore + lavorazione.
				var passiveCharges = dbContext.PassiveCharges.Where(x => !x.IsDeleted
					&& x.SubcontractorWork.SupplierId == requirement.SupplierId && x.SubcontractorWorkId == requirement.SubcontractorWorkId
					&& x.PurchaseOrderRowId == null)
				.AsNoTracking()
				.ToList();

				if (passiveCharges.Any())
				{
					foreach (PassiveCharge passiveCharge in passiveCharges)
					{
						PassiveCharge newPassiveCharge = new PassiveCharge
						{
							ProductId = passiveCharge.ProductId,
							Description1 = passiveCharge.Description1,
							Description2 = passiveCharge.Description2,
							Description3 = passiveCharge.Description3,
							Quantity = passiveCharge.Quantity,
							Price = passiveCharge.Price,
							Discount1 = passiveCharge.Discount1,
							Discount2 = passiveCharge.Discount2
						};
						purchaseOrderRow.PassiveCharges.Add(newPassiveCharge);
					}
				}

				// Gestione evasioni
				ManageProductionDeliveries(dbContext, productionOrderRow != null ? productionOrderRow.Id : (int?)null, supplier.Id, purchaseOrderRow);
			}

			return purchaseOrderRow;
		}

		/// <summary>
		/// Metodo di accodamento delle righe anagrafica all'ordine di acquisto selezionato.
		/// </summary>
		private static List<int> _queuePurchaseOrderRows(int purchaseOrderId, List<int> checkedIds, ErpDatabaseContainer dbContext)
		{
			// First throws if the order is missing or deleted.
			PurchaseOrder purchaseOrder = dbContext.PurchaseOrders.Include("PurchaseOrderRows").Include("Supplier")
				.Where(x => x.Id == purchaseOrderId && !x.IsDeleted)
				.First();
			List<Requirement> requirements = dbContext.Requirements
				.Where(x => checkedIds.Contains(x.Id))
				.ToList();

			// Existing non-deleted rows 1, 2 and 5 make the new rows start at 6; with no such rows
			// numbering starts at 1, and numbers of deleted rows may be reused.
			int rowNumber = purchaseOrder.PurchaseOrderRows.Where(x => !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1;

			foreach (Requirement requirement in requirements)
			{
				purchaseOrder.PurchaseOrderRows.Add(
					_buildPurchaseOrderRowFromRequirement(purchaseOrder.Supplier, requirement, rowNumber, dbContext)
				);

				// Se arrivo dalla riga requirement la metto nello stato provvisorio...
				SetRequirementState(requirement.Id, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest"), SessionHandler.CurrentSession?.UserId ?? 1);
				rowNumber++;
			}

			// One save covers all new rows, arrivals and passive charges; if it reports no
			// changes, the method returns an empty list and writes no sheets.
			int result = dbContext.SaveChanges();

			if (result > 0)
			{
				// Creo gli Ordini prodotto.
				foreach (PurchaseOrderRow purchaseOrderRow in purchaseOrder.PurchaseOrderRows.Where(x => !x.IsDeleted))
				{
					PurchaseOrderRowModel.WriteOrderSheets(purchaseOrderRow, dbContext, false);

					// The purchase request purge runs only when this customer-specific check is
					// true.
					if (CustomizedCode.IsVellalor())
					{
						// Cancello l'impegno di Richiesta di acquisto valido.
						_purgePurchaseRequest(purchaseOrderRow, dbContext);
					}
				}

				// On success the list holds just the order's id.
				return new List<int>() { purchaseOrderId };
			}
			else
			{
				return new List<int>();
			}
		}
	}
}
