/*
 * Models a purchase order header on top of DocumentoBase. It groups process state, external
 * references, currency, header totals, shipping amounts and three child lists: item lines, payment
 * lines and optional tax lines. The header totals and the line amounts are separate values, and
 * nothing in this class keeps vrtotal equal to the sum of DetallesOrden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    public class OrdenCompra : DocumentoBase
    {
        [ReadOnly(true)]
        public bool CrearTerEstablecimiento { get; set; }
        [DefaultValue(null)]
        public string? vendedorID { get; set; }
        [DefaultValue(null)]
        public string? cobradorID { get; set; }
        [Required]
        [DefaultValue(1)]
        public int estadoproceso { get; set; }
        [DefaultValue(null)]
        public string? codigoexterno { get; set; }
        [DefaultValue(null)]
        public string? observacion2 { get; set; }
        [ReadOnly(true)]
        public DateTime fechacreacion { set; get; }
        [DefaultValue("COP")]
        public string? monedaext { get; set; }
        [Required]
        public decimal vrsubtotal { get; set; }
        [DefaultValue(0)]
        public decimal vrdescuento { get; set; }
        [Required]
        public decimal vrtotal { get; set; }
        [DefaultValue(0)]
        public decimal vrimpuesto { get; set; }
        [DefaultValue(0)]
        public decimal? vrenvio { get; set; }
        [DefaultValue(0)]
        public decimal? vrimpuestoenvio { get; set; }
        [DefaultValue(null)]
        public string? datosextra { get; set; }
        [DefaultValue(null)]
        public long? idexterno { get; set; }
        [DefaultValue(null)]
        public string? geocoordenadas { get; set; }
        [DefaultValue(null)]
        public int? FideProgramaID { set; get; } = null!;
        /// <summary>
        /// Required only rejects a null list; an empty list passes validation.
        /// </summary>
        [Required]
        public List<ItartOrdenCompra> DetallesOrden { get; set; }
        [Required]
        public List<ItfpagoOrdenCompra> DetallesPago { get; set; }
        public List<ImpuestoOrdenCompra>? DetallesImpuesto { get; set; }

        /// <summary>
        /// Plain flag with no attributes, so it is false unless set.
        /// </summary>
        public bool OmitirCreacionPorError { get; set; }
    }
}
