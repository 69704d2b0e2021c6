/*
 * Defines a flat row of article data for spreadsheet integration, with one property per column.
 * Each property carries a Description label, and some carry ExcelFileIntegration attributes that
 * mark a required column or attach a note for the person filling the sheet. The article fields
 * come first. The provart-prefixed fields hold supplier-article cost data, and the precio-prefixed
 * fields hold a price-list entry. The class has no logic, so any reading, writing or validation
 * happens in the code that uses these attributes.
 */
using System;
using System.ComponentModel;
using Fennetix.Common.DataIO.Excel.Attributes;
using ERP.Integration.Dtos;
using ERP.Constants;
using ERP.Entities;

namespace ERP.Core
{
    public class ArticuloExcel
    {
        /// <summary>
        /// Codigo is the only column marked with ExcelFileIntegrationNotNull, so every other column
        /// can be left empty in a row.
        /// </summary>
        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Identificador único del artículo")]
        public string codigo { get; set; }

        [Description("Articulo padre")]
        public string articuloPadre { get; set; }

        /// <summary>
        /// The plain value types (int, decimal, bool) always hold a value and default to 0 or false
        /// when a cell sets nothing, unlike the nullable supplier and price fields further down.
        /// </summary>
        [Description("Cantidad componentes")]
        public int cantidadComponente { get; set; }

        [Description("Nombre")]
        [ExcelFileIntegrationComment("Nombre del artículo")]
        public string detalle { get; set; }

        [Description("Presentacion")]
        public string presentacion { get; set; }

        [Description("Anexo2")]
        public string anexo2 { get; set; }

        [Description("Ref.Proveedor principal")]
        public string refProveedor { get; set; }

        [Description("Modelo contabilización")]
        public string grupoCtasID { get; set; }

        [Description("Linea")]
        public string lineaID { get; set; }

        [Description("Marca")]
        public string marcaID { get; set; }

        [Description("Grupo")]
        public string grupoID { get; set; }

        [Description("Tarifa Iva")]
        public string tarivaID { get; set; }

        [Description("Último costo de compra")]
        public decimal ultimoCosto { get; set; }

        [Description("Peso(Kg)")]
        public decimal peso { get; set; }

        [Description("Profundidad-largo(cm)")]
        public decimal profundidad { get; set; }

        [Description("Alto(cm)")]
        public decimal alto { get; set; }

        [Description("Ancho(cm)")]
        public decimal ancho { get; set; }

        [Description("Documento Valores(Falso/Verdadero)")]
        public bool esBonoValor { get; set; }

        [Description("Alto costo(Falso/Verdadero)")]
        public bool altoCosto { get; set; }

        /// <summary>
        /// The provart fields use nullable types, so a row can leave the whole supplier-cost block
        /// empty and the blank cells stay distinct from zero or false.
        /// </summary>
        [Description("Proveedor")]
        public string provartProveedorID { get; set; }

        [Description("Proveedor despacha directo(Falso/Verdadero)")]
        public bool? provartDespachoDirecto { get; set; }

        [Description("Costo unitario")]
        public decimal? provartCostoUnitario { get; set; }

        [Description("Fecha inicio vigencia")]
        [ExcelFileIntegrationComment("Fecha inicio vigencia del costo. Fecha ilimitada inicio: 1/1/1900")]
        public DateTime? provartFechaInicioVigencia { get; set; }

        [Description("Fecha final vigencia")]
        [ExcelFileIntegrationComment("Fecha final vigencia del costo. Fecha ilimitada final: 31/12/2999")]
        public DateTime? provartFechaFinalVigencia { get; set; }

        [Description("Ref.Proveedor")]
        public string provartRefProveedor { get; set; }

        /// <summary>
        /// An empty city applies the supplier data to the whole country, as the attached note says.
        /// </summary>
        [Description("Ciudad")]
        [ExcelFileIntegrationComment("Para todo el pais(dejar en blanco), para una ciudad en particular, asignar el codigo de ciudad.")]
        public string provartCiudadID { get; set; }

        [Description("ListaPrecio")]
        [ExcelFileIntegrationComment("Lista de precios para los precios de venta")]
        public string precioListprecioID { get; set; }

        /// <summary>
        /// Nullable, so a row without a sale price stays distinguishable from a price of zero.
        /// </summary>
        [Description("Precio venta antes de iva")]
        public decimal? precioValor { get; set; }
    }
}
