/*
 * Bundles an articulo entity with names for its line, brand and article group, a presentation
 * string, a packaging presentation and custom attribute values.
 */
using ERP.Entities.DTO.Sales;
using System.Collections.Generic;

namespace ERP.Entities.DTO.Article
{
    public class ArticuloDTO
    {
        /// <summary>
        /// Starts at 1, not 0, when no caller sets it.
        /// </summary>
        public int factorpres { get; set; } = 1;

        public ArticuloDTO()
        {
            // The list starts empty, so values can be added or enumerated without a null check.
            ProductCustomAttributeValues = new List<ProductCustomAttributeValueDto>();
        }
        public articulo articulo { get; set; }
        public string presentacion { get; set; }
        public string nomlinea { get; set; }
        public string nommarca { get; set; }
        public string nomgrupoart { get; set; }//usa ticketdev
        public presentacion presentaEmbalaje { get; set; }//usa ticket de devolución
        public List<ProductCustomAttributeValueDto> ProductCustomAttributeValues { get; set; }

    }
}
