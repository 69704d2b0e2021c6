/*
 * Wraps a single nullable decimal, so a missing value can be told apart from zero.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class ArtSaldoCant_Result
    {
        public Nullable<decimal> saldocant { get; set; }
    }
}
