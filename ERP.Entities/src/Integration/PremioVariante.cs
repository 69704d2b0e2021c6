/*
 * Groups a parent prize with its variants. PremioPadre gives the code and name, and each
 * DetalleCaracteristica ties an article and prize ids to one characteristic, with its text value,
 * position, attribute type, validity and external code. Both members are nullable and start null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    public class PremioVariante
    {

        public PremioPadre? PremioPadre { get; set; }

        public List<DetalleCaracteristica>? Detalle { get; set; }

    }

    public class DetalleCaracteristica
    {
        [Required]
        public string articuloID { get; set; }
        public string IDPremio { get; set; }
        public string IDPremioHomologo { get; set; }
        public string Detalle { get; set; }
        public string IDCaracteristica { get; set; }
        public string ValorTexto { get; set; }
        public short Secuencial { get; set; }
        public short IDtipoatributo { get; set; }
        public string TipoAtributo { get; set; }
        public bool Vigente { get; set; }
        public string CodExterno { get; set; }
    }

    public class PremioPadre
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
    }
}
