/*
 * Presents a TripRow as a shipping schedule line, reading the order number, part number and date
 * through the trip row's delivery and its sales or production order row. The machine code is a
 * fixed shipping machine, and the quantity comes from the trip row's shipping quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using FluentValidation;
using MathExtensions = ERP.Domain.Utilities.MathExtensions.MathExtensions;

namespace ERP.Core.Models
{
    public class ScheduleMachineDrCorrModel : BaseModel<TripRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Builds a new list on each read, covering the Trip and the Delivery order-row paths that
        /// the properties below navigate.
        /// </summary>
        public static new List<string> DefaultIncludes
        {
            get
            {
                return new List<string> { "Trip", "Delivery.SalesOrderRow.Order", "Delivery.ProductionOrderRow.Order" };
            }
        }

        public int Transaction { get; set; }

        /// <summary>
        /// Null when DeliveryId is null or zero; otherwise the sales order row's document number,
        /// falling back to the production order row's.
        /// </summary>
        public string OrderNumber =>
            MathExtensions.IsNullOrZero(Entity.DeliveryId)
                ? null
                : Entity.Delivery.SalesOrderRow != null
                    ? Entity.Delivery.SalesOrderRow.Order.DocumentNumber
                    : Entity.Delivery.ProductionOrderRow.Order.DocumentNumber;

        /// <summary>
        /// Row numbers are shown one-based and padded to two digits: RowNumber 0 gives "01", 9
        /// gives "10", and 99 gives "100".
        /// </summary>
        public string PartNumber => MathExtensions.IsNullOrZero(Entity.DeliveryId)
            ? null
            : Entity.Delivery.SalesOrderRow != null
                ? $"{Entity.Delivery.SalesOrderRow.RowNumber + 1:00}"
                : $"{Entity.Delivery.ProductionOrderRow.RowNumber + 1:00}";

        public string MachineCode => DRUtils.ShippingMachine; // always using separate shipping machine

        public decimal ScheduledQuantity => (decimal)Entity.ShippingQuantity;

        /// <summary>
        /// Null without a delivery id; otherwise MaxLoadDate, or ShippingDate when MaxLoadDate is
        /// null.
        /// </summary>
        public DateTime? ScheduleDate =>
            MathExtensions.IsNullOrZero(Entity.DeliveryId)
                ? (DateTime?)null
                : (Entity.Delivery != null)
                    ? Entity.Delivery.MaxLoadDate ?? Entity.Delivery.ShippingDate
                    : Entity.Delivery.ShippingDate;

        public ScheduleMachineDrCorrModel(int tripRowId, ErpDatabaseContainer dbContext)
            : base(tripRowId, dbContext)
        {
        }

        public ScheduleMachineDrCorrModel(int tripRowId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(tripRowId, dbContext, includes)
        {
        }
    }
}
