/*
 * Settable header of one sale with its totals, parties and status, holding product and payment
 * lines as child lists that the constructor creates empty.
 */
using System;
using System.Collections.Generic;

namespace ERP.Entities.DTO
{
    public class SalesHeaderDto
    {
        public SalesHeaderDto()
        {
            ProductLines = new List<SalesProductLineDto>();
            PaymentLines = new List<SalesPaymentLineDto>();
        }

        public int Id { get; set; }
        public string SalesType { get; set; }
        public string SalesNumber { get; set; }
        public DateTime SalesDate { get; set; }
        /// <summary>
        /// DataAreaCode starts as the string "0" rather than null, so a header built without
        /// setting it still carries that value.
        /// </summary>
        public string DataAreaCode { get; set; } = "0";
        public bool IsCanceled { get; set; }
        public string Observation { get; set; }
        public string ExternalNumber { get; set; }
        public string SalesPersonId { get; set; }
        public string SalesPersonName { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public int ProgramId { get; set; }
        /// <summary>
        /// SubTotalAmount, VATAmount and TotalAmount are stored as given; nothing here sums them or
        /// checks them against the lines.
        /// </summary>
        public decimal SubTotalAmount { get; set; }
        public decimal VATAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public short Status { get; set; }
        public string? ExtraData { get; set; }
        public string PriceListCode { get; set; }
        public string CentralCostCode { get; set; }
        public List<SalesProductLineDto> ProductLines { get; set; }
        public List<SalesPaymentLineDto> PaymentLines { get; set; }
    }
}
