using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities.Results
{
    public class FindArticulo_Result
    {
        /// <summary>
        /// Código del artículo
        /// </summary>
        public string codigo { get; set; }
        /// <summary>
        /// Segundo código
        /// </summary>
        public string codigo2 { get; set; }
        /// <summary>
        /// Descripción del artículo
        /// </summary>
        public string detalle { get; set; }

        /// <summary>
        /// Not described in the shown code; holds the price list key as text.
        /// </summary>
        public string listprecioID { get; set; }

        /// <summary>
        /// Precio principal del artículo
        /// </summary>
        public decimal precio { get; set; }

        public decimal precioPOS { get; set; }

        public string marcaID { get; set; }
        /// <summary>
        /// Existencia disponible
        /// </summary>
        public decimal existencia { get; set; }
        /// <summary>
        /// Existencia de la bodega principal
        /// </summary>
        [NotMapped]
        public decimal existenciaPpal { get; set; }

        /// <summary>
        /// Also NotMapped, so selection state is kept only in memory and never persisted.
        /// </summary>
        [NotMapped]
        public bool Seleccionado { get; set; }
    }
}
