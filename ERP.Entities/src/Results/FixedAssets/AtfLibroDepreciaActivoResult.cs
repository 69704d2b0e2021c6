/*
 * Result row that joins a librodepreciaID and an activoID, each with display text, to an integer
 * method, optional dates, decimal amounts, vidautil and an integer count of periods, all set by
 * whoever fills it.
 */
using System;

namespace ERP.Entities.Results.FixedAssets
{
    public class AtfLibroDepreciaActivoResult
    {
        /// <summary>
        /// An int here, while the two referenced ids are long.
        /// </summary>
        public int id { get; set; }
        public long librodepreciaID { get; set; }
        public string nomlibrodeprecia { get; set; }
        public long activoID { get; set; }
        public string activocodigo { get; set; }
        public string nomactivo { get; set; }
        /// <summary>
        /// Nullable, so null stays distinct from false.
        /// </summary>
        public bool? activado { get; set; }
        public int metododeprecia { get; set; }
        public string nommetododeprecia { get; set; }
        public DateTime? fechaadquisicion { get; set; }
        public Decimal vrprecioadquisicion { get; set; }
        public Decimal vrotroscostos { get; set; }
        public Decimal vrcostodesmantela { get; set; }
        public Decimal vrvalormerma { get; set; }
        public Decimal vrsalvamento { get; set; }
        public Decimal consumoestimado { get; set; }
        /// <summary>
        /// Null when no date is set; fechaadquisicion follows the same rule.
        /// </summary>
        public DateTime? fechabaja { get; set; }
        public Decimal vidautil { get; set; }
        public int periodosdeprecia { get; set; }
        public int estado { get; set; }
        public string nomestado { get; set; }
    }
}
