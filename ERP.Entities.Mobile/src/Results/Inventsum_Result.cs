/*
 * Holds one variant's stock row and renders its color, style and available quantity as a single
 * line of text through ToString.
 */
using System;
using System.Text;

namespace ERP.Entities.Mobile.Results
{
    public class Inventsum_Result
    {
        public string codigoinventdim { get; set; } // Código de la variante
        public long inventdimID { get; set; }
        public string codigoarticulo { get; set; }
        public string nomarticulo { get; set; }
        public decimal cantdisponible { get; set; }
        public string nomalmacen { get; set; }
        public string nomconfiguracion { get; set; }
        public string nomtamano { get; set; }
        public string nomcolor { get; set; }
        public string nomestilo { get; set; }

        /// <summary>
        /// Skips color and style when null or empty and always ends with the quantity, e.g.
        /// nomcolor Rojo, nomestilo empty and cantdisponible 5 give "Color: Rojo. Disponible: 5. "
        /// with a trailing space; the decimal is formatted with the current culture.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ts = new StringBuilder();
            if (!String.IsNullOrEmpty(nomcolor))
            {
                ts.Append($"Color: {nomcolor}. ");
            }
            if (!String.IsNullOrEmpty(nomestilo))
            {
                ts.Append($"Estilo: {nomestilo}. ");
            }
            ts.Append($"Disponible: {cantdisponible}. ");

            return ts.ToString();
        }
    }
}
