/*
 * Wraps a single nullable decimal result, so a missing value stays distinct from zero.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class ArtUltCostoCompraRelativo_Result
    {
        public Nullable<decimal> VrUltCostoCompraRelativo { get; set; }
    }
}
