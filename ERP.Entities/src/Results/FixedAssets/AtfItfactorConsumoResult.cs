/*
 * Result row tying a factorconsumoID and its nomfactorconsumo text to an optional fechahasta and
 * two decimal amounts, cantidad and factor.
 */
using System;
using ERP.Entities;

namespace ERP.Entities.Results.FixedAssets
{
    public class AtfItfactorConsumoResult
    {
        public long id { get; set; }
        public long factorconsumoID { get; set; }
        public string nomfactorconsumo { get; set; }
        /// <summary>
        /// Null when no date is set.
        /// </summary>
        public DateTime? fechahasta { get; set; }
        public decimal cantidad { get; set; }
        public decimal factor { get; set; }
    }
}
