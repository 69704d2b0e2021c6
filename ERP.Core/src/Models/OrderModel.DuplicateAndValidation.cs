using ERP.Core.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Text;

namespace ERP.Core.Models
{
    public partial class OrderModel : BaseModel<Order, IGenericTable<ITableField>>
	{
        /// <summary>
        /// Duplica la orden actual y devuelve la copia junto con mensajes sobre irregularidades encontradas
        /// </summary>
        public Tuple<Order, string> DuplicateAndReturnUnmatched(ErpDatabaseContainer dbContext = null)
        {
            if (dbContext == null)
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return DuplicateAndReturnUnmatched(ownContext);

            // Tarea 2266: Las líneas con estado de boms distinto de fichado, no deben pasar
            // a la nueva orden. Que no sean válido significa que no cumplen los criterios
            // de empresa para ser ordenadas (por si en el segundo paso ha cambiado el estado
            // del bom). Por ello consideramos este flujo el principal para obtener este
            // comportamiento.
            // Lo primero que hacemos es cargar las digitalizadoras y estos son los únicos
            // centros que no recibiremos en la nueva orden.
            var corrugatedSheetMachineCode = AppSettings.GetValue("Estimates.CorrugatedSheetStockCuttingMachineCode");
            // Each configured stock-cutting machine code adds one id to the exclusion list;
            // routings on those machines are dropped from the copy instead of renumbered.
            var foldingCartonMachineCode = AppSettings.GetValue("Estimates.FoldingCartonStockCuttingMachineCode");
            var excludedMachinesIds = new List<int>();
            if(!string.IsNullOrEmpty(corrugatedSheetMachineCode)) {
                // If the code matches no live machine, FirstOrDefault yields 0 and 0 is added, so
                // only routings with MachineId 0 would be excluded by it.
                var corrugatedSheetMachineId = dbContext.Machines.Where(x => x.Code == corrugatedSheetMachineCode).Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                excludedMachinesIds.Add(corrugatedSheetMachineId);
            }
            if(!string.IsNullOrEmpty(foldingCartonMachineCode)) {
                var foldingCartonMachineId = dbContext.Machines.Where(x => x.Code == foldingCartonMachineCode).Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                excludedMachinesIds.Add(foldingCartonMachineId);
            }

            // Collects one line per row left out for an unapproved BOM; an empty string means
            // every row was copied.
            var unmatchedEntities = new StringBuilder();

            // reseteamos el contador de numeros de fila y el numero de trabajo
            var currentPoRow = 0;
            var currentJob = 1;

            var currentSoRow = 0;

			// Al duplicar la orden como no estamos guardando la fecha, le asignamos la del día actual
			var order                                  = dbContext.Orders
							   .Include("ProductionOrderRows.ProductionOrderRowRoutings")
							   .Include("ProductionOrderRows.Deliveries")
							   .Include("SalesOrderRows.Deliveries")
							   .Include("SalesOrderRows.Charges")
							   .Where(x => x.Id == Entity.Id)
							   .AsNoTracking()
							   .First();
			// Id 0 with AsNoTracking makes the graph look new, so saving it inserts a fresh order
			// rather than updating the source.
			order.Id                                   = 0;
			order.Date                                 = DateTime.Now;
			// Tarea 435. Campos númerod e confirmación y su fecha obligan a poner el valor inicial
			order.ConfirmationNumber = null;
			order.ConfirmationPrintDateTime            = null;
			order.UserId                               = SessionHandler.CurrentSession?.UserId ?? 0;

            // Aplicar filtros a la nueva orden a duplicar
            foreach (var group in order.ProductionOrderRows.ToList().OrderBy(x => x.JobNumber).GroupBy(x => x.JobNumber))
            {
				// Rows are walked by job, then by row number, so the new consecutive row numbers
				// follow the original order.
				foreach (var productionOrderRow in group.ToList().OrderBy(x => x.RowNumber))
				{
					// Only the first non-deleted BOM found for the product decides; a product with
					// no BOM gives status 0, which CanCreateOrder then judges.
					var bomStatusId = dbContext.Boms.Include("BomDetail")
                        .Where(x => !x.IsDeleted && x.ProductId == productionOrderRow.ProductId)
                        .Select(x => x.BomDetail.BomStatusId).FirstOrDefault();
                    // The status is read from the database, not from the copied row, so a BOM
                    // whose status changed since the order was made is judged on its current
                    // status.
                    if (!BomStatusModel.CanCreateOrder(bomStatusId))
                    {
                        // The reported row number is one-based, so stored row 0 shows as "- 1",
                        // and it is the original number, before renumbering.
                        unmatchedEntities.AppendLine($"{App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label")}: {order.DocumentNumber} - {productionOrderRow.RowNumber + 1}");
                        // Removing from the collection is allowed here because the loop runs over
                        // the grouped snapshot, not over ProductionOrderRows itself.
                        order.ProductionOrderRows.Remove(productionOrderRow);
                        continue;
                    }
                    // Without a multi-BOM, rows that point to a successor row are never copied; on
                    // a locked order the sales row with the same row number goes too, so the 1:1
                    // pairing by row number survives.
                    if(order.MultiBomId.IsNullOrZero() && productionOrderRow.SuccessorProductionOrderRowId.HasValue) {
                        order.ProductionOrderRows.Remove(productionOrderRow);
                        if(!order.IsLocked) continue;
                        var correspondingSellOrderRow = order.SalesOrderRows.Where(x => x.RowNumber == productionOrderRow.RowNumber && !x.IsDeleted).FirstOrDefault();
                        if(correspondingSellOrderRow == null) continue;
                        order.SalesOrderRows.Remove(correspondingSellOrderRow);
                        continue;
                    }
					// Clearing keys and the estimate makes the row a new insert and forces a new
					// estimate to be built for the copy.
					productionOrderRow.Id = 0;
					productionOrderRow.ProductionOrderId = 0;
					productionOrderRow.EstimateId = null;
					productionOrderRow.IsClosed = false;
					//tarea 893: ahora se usa un contador auxiliar para evitar lagunas cuando se saltan lineas y corregir los numeros de fila
					productionOrderRow.RowNumber = currentPoRow++;
					// Jobs are also renumbered from 1 upward, one per original job group, but the
					// counter grows even when every row of a group was skipped.
					productionOrderRow.JobNumber = currentJob;
                    if(CustomizedCode.IsMaghreb()) productionOrderRow.ShouldSync = false;

					// La numeración de estos deberán empezar por 1 y incrementarse de uno en uno y no seguir con los ids que tengan asignados
					var counter = 1;
					// ToList takes a snapshot so excluded routings can be removed while iterating;
					// deleted routings are not renumbered and keep their original ids.
					foreach (var ror in productionOrderRow.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence).ToList())
					{
                        if(!excludedMachinesIds.Contains(ror.MachineId)) {
                            ror.Id = 0;
                            ror.ProductionOrderRowId = 0;
                            // Sequences restart at 1 and rise by one over the kept routings,
                            // whatever gaps the exclusions leave.
                            ror.Sequence = counter;
                            counter++;
                        } else {
                            productionOrderRow.ProductionOrderRowRoutings.Remove(ror);
                        }
					}

					foreach (var delivery in productionOrderRow.Deliveries)
					{
						delivery.Id = 0;
						delivery.ProductionOrderRowId = 0;
					}
				}
				currentJob++;
			}

			// Iterating over a copy lets rows be removed from SalesOrderRows inside the loop.
			foreach (var salesOrderRow in order.SalesOrderRows.ToList())
			{
                var bomStatusId = dbContext.Boms.Include("BomDetail")
                    .Where(x => !x.IsDeleted && x.ProductId == salesOrderRow.ProductId)
                    .Select(x => x.BomDetail.BomStatusId).FirstOrDefault();
                // Sales rows are filtered on their own BOM status, separately from production
                // rows, so the two sides may lose different rows.
                if (!BomStatusModel.CanCreateOrder(bomStatusId))
                {
                    unmatchedEntities.AppendLine($"{App.Resources.GetByKey("Entities.SalesOrder.Properties.SellOrderRow.Label")}: {order.DocumentNumber} - {salesOrderRow.RowNumber + 1}");
                    order.SalesOrderRows.Remove(salesOrderRow);
                    continue;
                }

				salesOrderRow.Id = 0;
				salesOrderRow.SalesOrderId = 0;
				salesOrderRow.EstimateId = null;
				salesOrderRow.IsClosed = false;
				// Sales rows are renumbered from 0 with their own counter, matching the production
				// rows only when both sides keep the same rows.
				salesOrderRow.RowNumber = currentSoRow++;
				foreach (var charge in salesOrderRow.Charges)
				{
					charge.Id = 0;
					charge.SalesOrderRowId = 0;
				}

				foreach (var delivery in salesOrderRow.Deliveries)
				{
					delivery.Id            = 0;
					delivery.SalesOrderRowId = 0;
				}
			}

			// The new draft has no document number; it must be assigned when the copy is saved.
			order.DocumentNumber = string.Empty;

            var s = unmatchedEntities.ToString();

			return new Tuple<Order, string>(order, s);
		}

		public override bool Validate()
		{
			// Validators are created lazily so the base validation always has both the error and
			// the warning rules.
			if (Validator == null)
				Validator = new OrderValidator();
			if (WarningValidator == null)
				WarningValidator = new OrderWarningValidator();

			return base.Validate();
		}

		/// <summary>
		/// Sincroniza la fila de pedido de venta con su correspondiente fila de pedido de producción (relación 1a1)
		/// </summary>
		public static void UpdateField(object rowCollectionItemViewModel, ProductionOrderRowsInnerEditableListViewModel productionOrderRowsInnerEditableListViewModel,
			SalesOrderRowsInnerEditableListViewModel salesOrderRowsInnerEditableListViewModel, int customerId)
		{
			// Sales and production rows are paired by equal RowNumber; First throws if the partner
			// row is missing.
			if (rowCollectionItemViewModel is SalesOrderRowCollectionItemViewModel)
			{

				var salesRow            = rowCollectionItemViewModel as SalesOrderRowCollectionItemViewModel;
				var salesOrderRowModel = salesRow.Model;

				// Buscar la fila de producción con el mismo número de fila que la de venta
				var prodOrderJob = productionOrderRowsInnerEditableListViewModel.ProductionOrderJobs
																				.Where(x => x.ProductionOrderRowCollectionItemViewModels.Any(a => a.Model.Entity.RowNumber == salesOrderRowModel.Entity.RowNumber))
																				.First();
				var prodRow  = prodOrderJob.ProductionOrderRowCollectionItemViewModels.First(x => x.Model.Entity.RowNumber == salesOrderRowModel.Entity.RowNumber);
				var productionOrderRowModel = prodRow.Model;

				// Cuando cambia el producto de la fila de venta guarda el id de producto
				// en el correspondiente dato de la fila de producción correspondiente
				if (prodRow.ProductId != salesRow.ProductId)
				{
					prodRow.ProductId = salesRow.ProductId;

					// SELECT Bom que coincida con el producto en cuestión; si IsToAssembly es true
					// se borran las filas de entregas aún no guardadas
					if (!((int?)salesRow.ProductId).IsNullOrZero())
					{
						// With no BOM for the product, DefaultIfEmpty makes isToAssembly false, so
						// no deliveries are removed.
						bool isToAssembly = (
								 from bom in salesRow.DbContext.Boms
								 where bom.ProductId == salesRow.ProductId
								 select bom.IsToAssembly).DefaultIfEmpty(false).First();

						if (isToAssembly)
						{
							// Only unsaved deliveries (Id 0) are removed, from both the entity and
							// the list view model, so the two stay in step.
							foreach (var delivery in salesRow.DeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels.Where(x => x.Model.Entity.Id == 0).ToList())
							{
								salesRow.Model.Entity.Deliveries.Remove(delivery.Model.Entity);
								salesRow.DeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels.Remove(delivery);
							}
						}
					}
				}

				// Asignarle como cantidad a concentrar la cantidad pedida. No la prevista.
				if (productionOrderRowModel.Entity.Quantity != salesOrderRowModel.Entity.Quantity)
				{
					productionOrderRowModel.Entity.Quantity = salesOrderRowModel.Entity.Quantity;
				}
			}
			else // ProductionOrderRow
			{
				var prodOrderRow            = rowCollectionItemViewModel as ProductionOrderRowCollectionItemViewModel;
				var productionOrderRowModel = prodOrderRow.Model;

				var salesRow = salesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels
																	   .Where(x => x.Model.Entity.RowNumber == productionOrderRowModel.Entity.RowNumber)
																	   .First();
				var salesOrderRowModel = salesRow.Model;

				// Cuando cambia el producto de la fila de produccion: 1) guarda el id de producto
				// en el correspondiente dato de la fila de venta correspondiente y 2) actualiza la fecha de venta
				if (prodOrderRow.ProductId != salesRow.ProductId)
				{
					salesRow.ProductId = prodOrderRow.ProductId;
					// A product change on the production row recalculates the sales shipping date
					// from the production row and the customer.
					salesRow.ShippingDate = SalesOrderRowModel.CalculateShippingDate(productionOrderRowModel.Entity, customerId);
					prodOrderRow.NotifyPropertyChanged(nameof(prodOrderRow.ShouldSync));

					// SELECT Bom que coincida con el producto en cuestión; si IsToAssembly es true
					// se borran las filas de entregas aún no guardadas
					if (!((int?)salesRow.ProductId).IsNullOrZero())
					{
						bool food = (
									 from bom in salesRow.DbContext.Boms
									 where bom.ProductId == salesRow.ProductId
									 select bom.IsToAssembly).DefaultIfEmpty(false).First();
						if (food)
						{
							foreach (var delivery in salesRow.DeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels.Where(x => x.Model.Entity.Id == 0).ToList())
							{
								salesRow.Model.Entity.Deliveries.Remove(delivery.Model.Entity);
								salesRow.DeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels.Remove(delivery);
							}
						}
					}
				}

				// Asignarle como cantidad a concentrar la cantidad prevista. No la pedida.
				if (productionOrderRowModel.Entity.Quantity != salesOrderRowModel.Quantity)
				{
					// The production quantity wins when the change starts on the production row;
					// it is written through the view model so the UI is notified.
					salesRow.Quantity = productionOrderRowModel.Entity.Quantity;
				}

				salesRow.NotifyPropertyChanged(nameof(salesRow.ShouldWarnDateEditor));

				// The shipping date is derived automatically only when it is neither managed by
				// hand nor driving the production date.
				if (!SalesOrderRowModel.ManageShippingDateManually && !SalesOrderRowModel.ShouldUpdateProductionDateFromShipping)
				{
					var  shippingDate     = SalesOrderRowModel.CalculateShippingDate(productionOrderRowModel.Entity, customerId);
					prodOrderRow.NotifyPropertyChanged(nameof(prodOrderRow.ShouldSync));

					if (shippingDate != salesOrderRowModel.ShippingDate)
						salesRow.ShippingDate = shippingDate;
				}
			}
		}

		private void _buildEstimates(ErpDatabaseContainer dbContext)
		{
			try
			{
				foreach(var salesOrderRow in Entity.SalesOrderRows) {
					ProductionOrderRow productionOrderRow = null;
					// A row that came from a quote takes that quote row's estimate before the
					// comparison below.
					if(!salesOrderRow.QuoteRowId.IsNullOrZero()) {
						salesOrderRow.EstimateId = dbContext.QuoteRows.Where(x => x.Id == salesOrderRow.QuoteRowId).Select(x => x.EstimateId).FirstOrDefault();
					}
					var estimate = dbContext.Estimates.Where(x => x.Id == salesOrderRow.EstimateId).FirstOrDefault();
					var destinationId = salesOrderRow.Deliveries.Where(x => !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault();
					// A missing delivery destination and destination 0 both count as no
					// destination, so they compare equal to a null on the estimate.
					destinationId = destinationId == 0 ? null : destinationId;
					bool isMarketed = false;
					if(Entity.IsLocked) {
						// On a locked order each sales row has a production row with the same
						// number; First throws if it is missing.
						productionOrderRow = Entity.ProductionOrderRows.Where(x => x.RowNumber == salesOrderRow.RowNumber).First();
						productionOrderRow.EstimateId = salesOrderRow.EstimateId;
                        isMarketed = productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId;
					}
                    // The nearest tray-assembly supplier for the customer, by distance, is the one
                    // compared with the estimate; 0 is turned into null.
                    int? supplierId = dbContext.Distances.Where(x => x.CustomerId == Entity.CustomerId && x.Supplier.IsTrayAssembly && !x.IsDeleted)
                                                        .OrderBy(x => x.DistanceKm)
                                                        .Select(x => x.SupplierId)
                                                        .FirstOrDefault();
                    if(supplierId.IsNullOrZero()) {
                        supplierId = null;
                    }
					// A new estimate is built only when there is none or when quantity,
					// destination, marketed flag or supplier differ from the existing one.
					if(estimate == null || estimate.Quantity != salesOrderRow.Quantity || estimate.DestinationId != destinationId || estimate.IsMarketed != isMarketed || estimate.TrayAssemblySupplierId != supplierId) {
						decimal price = salesOrderRow.Price;
						if(!CustomizedCode.IsPapelera() && !CustomizedCode.IsEmpacar() && !salesOrderRow.ExchangeRateValue.IsNullOrZero()) {
							// Unless one of the named customizations applies, the price is divided
							// by the row's exchange rate before estimating; a null or zero rate
							// leaves it unchanged.
							price /= salesOrderRow.ExchangeRateValue;
						}
						var estimateId = _buildEstimateAndGetId(dbContext, isMarketed, salesOrderRow.ProductId, salesOrderRow.Quantity, price, salesOrderRow.MeasureUnitId, destinationId, supplierId);
						salesOrderRow.EstimateId = estimateId;
						if(Entity.IsLocked) {
							productionOrderRow.EstimateId = estimateId;
						}
					}
				}
                // Locked orders already got their production estimates from the paired sales rows
                // above.
                if(Entity.IsLocked) {
                    return;
                }
                foreach(var productionOrderRow in Entity.ProductionOrderRows) {
                    if(!productionOrderRow.QuoteRowId.IsNullOrZero()) {
                        productionOrderRow.EstimateId = dbContext.QuoteRows.Where(x => x.Id == productionOrderRow.QuoteRowId).Select(x => x.EstimateId).FirstOrDefault();
                    }
                    var estimate = dbContext.Estimates.Where(x => x.Id == productionOrderRow.EstimateId).FirstOrDefault();
                    var isMarketed = productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId;
                    // Unlocked production rows are estimated without price, unit, destination or
                    // supplier, so only quantity and the marketed flag trigger a rebuild.
                    if(estimate == null || estimate.Quantity != productionOrderRow.Quantity || estimate.IsMarketed != isMarketed) {
                        productionOrderRow.EstimateId = _buildEstimateAndGetId(dbContext, isMarketed,
                                productionOrderRow.ProductId, productionOrderRow.Quantity, null, null, null, null);
					}
                }
			}
            catch(Exception) {
			}
		}
	}
}
