/*
 * Describes a prize and its link to an article, including homologous article and prize ids. It
 * also holds names, category, class, a combo flag, images, brand, piece count, a returns flag, a
 * validity window, state, gender and plural fields, dimensions and weight, a logistics flag and a
 * person id. Only articuloID, ArticuloID_Homologo and FechaInicioVigencia are marked Required.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    public class Premio
    {
        [Required]
        public string articuloID { get; set; }
        [Required]
        public string ArticuloID_Homologo { get; set; }
        public string IDPremio { get; set; }
        public string IDPremioHomologo { get; set; }
        public string Nombre { get; set; }
        public string NombreCorto { get; set; }
        public string descripcion { get; set; }
        public string ObsGarantia { set; get; }
        public string CodCategoria { get; set; }
        public string Categoria { get; set; }
        public string CODClasePremio { get; set; }
        public string ClasePremio { get; set; }
        public bool EsCombo { get; set; }
        public string imagen { get; set; }
        public string NombreImgExtracto { get; set; }
        public string CodMarca { get; set; }
        public string marca { get; set; }
        public short NumeroPiezas { get; set; }
        public bool PermiteDevolucion { get; set; }
        /// <summary>
        /// Unlike the non-nullable dates elsewhere, Required can fail here: the type is nullable,
        /// so a null start date gives a validation error.
        /// </summary>
        [Required]
        public DateTime? FechaInicioVigencia { get; set; }
        public DateTime? FechaFinVigencia { get; set; }
        public string CodEstado { get; set; }
        public string Estado { get; set; }
        public string Observaciones { get; set; }
        public short IDGenero { get; set; }
        public string EsPlural { get; set; }
        public decimal largo { get; set; }
        public decimal alto { get; set; }
        public decimal ancho { get; set; }
        public decimal peso { get; set; }    
        public bool? SepararProductosXProcesoLogistico { get; set; }

        public int IDpersona { get; set; }
    }

}
