/*
 * Holds the available quantity for one inventdim row, with its article and dimension names.
 * ToString builds a short text from some of them.
 */
using System.Text;

namespace ERP.Entities.Results
{
    public class Inventsum_Result
    {
        /// <summary>
        /// Código interno de la referencia
        /// </summary>
        public string codigoinventdim { get; set; }
        /// <summary>
        /// Id en el sistema
        /// </summary>
        public long inventdimID { get; set; }
        public string codigoarticulo { get; set; }
        public string nomarticulo { get; set; }
        public decimal cantdisponible { get; set; }
        public string nomalmacen { get; set; }
        public string nomconfiguracion { get; set; }
        public string nomtamano { get; set; }
        public string nomcolor { get; set; }
        public string nomestilo { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            
            // Color and Estilo are added only when non-null and non-empty; configuration, size and
            // warehouse names are never added.
            if (!string.IsNullOrEmpty(nomcolor))
            {
                builder.Append($"Color: {nomcolor}. ");
            }

            if (!string.IsNullOrEmpty(nomestilo))
            {
                builder.Append($"Estilo: {nomestilo}. ");
            }

            // Disponible is always appended. With nomcolor "Rojo", nomestilo null and
            // cantdisponible 5, the result is "Color: Rojo. Disponible: 5. " with a trailing
            // space.
            builder.Append($"Disponible: {cantdisponible}. ");

            return builder.ToString();
        }
    }
}
