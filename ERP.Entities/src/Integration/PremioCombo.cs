/*
 * Groups a combo prize with its parts. Combo gives the code and name, and each DetalleCombo names
 * a component prize, the combo id, its position, share and quantity. Both members are nullable and
 * start null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    public class PremioCombo
    {
        public Combo? Combo { get; set; }

        public List<DetalleCombo>? Detalle { get; set; }
    }

    public class DetalleCombo
    {
        public string IDPremio { get; set; }
        public int IDPremioCombo { get; set; }
        public string Descripcion { get; set; }
        public short Secuencial { get; set; }
        public string TasaParticipacion { get; set; }
        public decimal cantidad { get; set; }
    }

    public class Combo
    {
        public string Codigo { get; set; }
        public string NombreCombo { get; set; }
    }
}
