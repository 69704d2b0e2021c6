/*
 * Holds one Pellarel catalog as an internal type: identifiers, names, logo, edition, catalog type,
 * validity window and state. Only the two validity dates and IDEstado are marked Required, and as
 * value types they always hold a value.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace ERP.Entities.Integration.Pellarel
{
    internal class Catalogo
    {
        public string CodCatalogoERP { get; set; }

        public int IDCatalogo { get; set; }

        public string Nombre { get; set; }

        public string NombreCorto { get; set; }

        public string Logo { get; set; }

        public string Edicion { get; set; }

        public string CodTipoCatalogo { get; set; }

        public string TipoCatalogo { get; set; }

        [Required]
        public DateTime FechaInicioVigencia { get; set; }

        [Required]
        public DateTime FechaFinalVigencia { get; set; }

        [Required]
        public short IDEstado { get; set; }

        public string Observaciones { get; set; }       
    }
}
