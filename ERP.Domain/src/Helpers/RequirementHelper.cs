using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Requirements (what production needs to buy or take from stock): the board they are made
    /// of, their state, and the reservations that set stock aside for them.
    /// </summary>
    public static class RequirementHelper
    {
        /// <summary>
        /// The id of the corrugated quality a product is made of (its own, else its latest BOM's);
        /// null when it has none.
        /// </summary>
        public static int? GetCartonQuality(int? productId, ErpDatabaseContainer dbContext) =>
            productId.HasValue ? QualityHelper.GetQualityFromProduct(dbContext, productId.Value)?.Id : null;

        /// <summary>
        /// The sheet size of that quality for the product, in millimetres; zeros when unknown.
        /// </summary>
        public static (decimal width, decimal length) GetQualityDimensionsFromProduct(int? productId, ErpDatabaseContainer dbContext)
        {
            var result = productId.HasValue ? QualityHelper.GetQualityAndDimensionsFromProduct(dbContext, productId.Value) : null;
            return result == null ? (0m, 0m) : (result.SheetWidth, result.SheetLength);
        }

        /// <summary>
        /// The product's scores joined by "-", read in a context of its own.
        /// </summary>
        public static string GetCartonScores(int? productId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return QualityHelper.GetProductScoresString(dbContext, productId);
            }
        }

        /// <summary>
        /// A new requirement keeps the quantity it was raised for, before anyone changes it.
        /// </summary>
        public static void SetOriginalValues(Requirement requirement)
        {
            requirement.RequestedQuantity = requirement.MainQuantity;
        }

        /// <summary>
        /// Moves a requirement to a state, recording who granted it.
        /// </summary>
        public static void SetRequirementState(int requirementId, int statusId, int? grantingUserId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var requirement = dbContext.Requirements.First(x => x.Id == requirementId);
                requirement.StatusId = statusId;
                requirement.GrantingUserId = grantingUserId;
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Sets stock aside for the requirements: one reservation per order and job ("A-03" for
        /// job 3 of order A), a row per requirement numbered from 1 in the deposit it names (else
        /// the purchase orders' deposit), each requirement accepted; the reservations are queued
        /// for the planning system. False when anything fails.
        /// </summary>
        public static bool CreateReservations(List<int> requirementIds, ErpDatabaseContainer dbContext)
        {
            try
            {
                var requirements = dbContext.Requirements
                    .Include(x => x.Product)
                    .Include(x => x.ProductionOrderRow.Order)
                    .Where(x => requirementIds.Contains(x.Id) && x.ProductionOrderRowId != null)
                    .ToList()
                    .OrderBy(x => requirementIds.IndexOf(x.Id))
                    .ToList();
                string depositCode = AppSettings.GetValue("DepositInformations.PurchaseOrdersDepositCode");
                var depositId = dbContext.Deposits.Where(x => x.Code == depositCode).Select(x => (int?)x.Id).FirstOrDefault();
                int acceptedStatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
                int grantingUserId = SessionHandler.CurrentSession?.UserId ?? 1;
                var reservations = new List<Reservation>();
                foreach (var job in requirements.GroupBy(x => new { OrderId = x.ProductionOrderRow.Order.Id, x.ProductionOrderRow.JobNumber }))
                {
                    var order = job.First().ProductionOrderRow.Order;
                    var reservation = new Reservation
                    {
                        DocumentNumber = $"{order.DocumentNumber}-{job.Key.JobNumber:00}",
                        DocumentDate = DateTime.Now.Date
                    };
                    int rowNumber = 0;
                    foreach (var requirement in job)
                    {
                        reservation.ReservationRows.Add(new ReservationRow
                        {
                            Reservation = reservation,
                            RowNumber = ++rowNumber,
                            DepositId = requirement.DepositId.IsNullOrZero() ? depositId ?? 0 : requirement.DepositId.Value,
                            RequirementId = requirement.Id,
                            ProductionOrderRowId = requirement.ProductionOrderRowId.Value,
                            ProductId = requirement.ProductId,
                            Description1 = requirement.Product?.Description1,
                            Description2 = requirement.Product?.Description2,
                            Description3 = requirement.Product?.Description3,
                            MainQuantity = requirement.MainQuantity,
                            MainMeasureUnitId = requirement.MainMeasureUnitId.GetValueOrDefault(),
                            AlternativeQuantity = requirement.InvoiceQuantity,
                            AlternativeMeasureUnitId = requirement.InvoiceMeasureUnitId,
                            IsClosed = false,
                            Sequence = requirement.Sequence
                        });
                        requirement.StatusId = acceptedStatusId;
                        requirement.GrantingUserId = grantingUserId;
                    }
                    dbContext.Reservations.Add(reservation);
                    reservations.Add(reservation);
                }
                dbContext.SaveChanges();
                foreach (var reservation in reservations)
                    SyncDataLog.Write(dbContext, DrDataTransferClass.Reservation, reservation.Id);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
