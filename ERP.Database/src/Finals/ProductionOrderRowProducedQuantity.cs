/*
 * Pairs a production order row id with a nullable produced quantity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database.Finals
{
    public class ProductionOrderRowProducedQuantity
    {
        public int ProductionOrderRowId { get; set; }
        public Nullable<decimal> ProducedQuantity { get; set; }
    }
}
