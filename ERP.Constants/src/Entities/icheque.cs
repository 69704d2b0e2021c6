using System;

namespace ERP.Constants.Entities
{
    /// <summary>
    /// Entidad para manejar los cheques (maecheque).
    /// </summary>
    public interface icheque
    {
        // Propiedades primitivas.
        System.Guid chequeID { get; set; }
        /// <summary>
        /// bancoID holds the key of the banco navigation, which is typed as a third party.
        /// </summary>
        string bancoID { get; set; }
        string beneficiarioID { get; set; }
        string chequenum { get; set; }
        string cuentabancaria { get; set; }
        System.DateTime fecha { get; set; }
        string titularID { get; set; }
        /// <summary>
        /// Uses decimal, so amounts are exact to the cent without binary rounding.
        /// </summary>
        decimal valor { get; set; }

        // Propiedades de navegación.
        itercero banco { get; set; }


    }
}
