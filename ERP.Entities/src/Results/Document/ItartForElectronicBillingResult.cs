/*
 * Holds one item row of a document for DocumentElectronicBillingResult: identifiers and codes,
 * quantities, prices, tax and discount values, totals and weights. Most amounts are non-nullable,
 * but the Extranjero values, VrValor2, Pdtoe, VrDtoGlobal, VrDtoFin and the packing counts are
 * nullable.
 */
namespace ERP.Entities.Results.Document
{
    public class ItartForElectronicBillingResult
    {
        /// <summary>
        /// The constructor does nothing, so strings start null and numeric members start at 0.
        /// </summary>
        public ItartForElectronicBillingResult()
        {
        }

        public int Id { get; set; }

        public byte TipoIt { get; set; }

        public string TipoArt { get; set; }

        public string ArticuloID { get; set; }

        public string Marca { get; set; }

        public string BodegaID { get; set; }

        public decimal Cantidad { get; set; }
        public decimal CantidadPres { get; set; }

        public string Detalle { get; set; }
        public string CodigoDeBarras { get; set; }
        public string Codigo3 { get; set; }
        public string Codigo2 { get; set; }

        public string Presentacion { get; set; }

        /// <summary>
        /// FactorPresentacion is a decimal here, whereas FactorPres in DocumentContabItartResult is
        /// an int; copying from that type converts implicitly, but the reverse needs a cast.
        /// </summary>
        public decimal FactorPresentacion { get; set; }

        public string NomArticulo { get; set; }

        public bool INCBolsas { get; set; }

        public decimal VrPrecio { get; set; }

        public decimal VrUnit { get; set; }

        public decimal? VrValor2 { get; set; }

        public decimal? VrUnitExtranjero { get; set; }

        public decimal? VrTotalExtranjero { get; set; }

        public decimal VrIva { get; set; }

        public decimal PIva { get; set; }

        public decimal VrReteIva { get; set; }

        public string TarIvaID { get; set; }

        public bool TarIvaEsImpoconsumo { get; set; }

        public int Orden { get; set; }

        public int? OrdenPadre { get; set; }

        public decimal VrIco { get; set; }
        /// <summary>
        /// VrIcoUnit is stored next to VrIco, and nothing here computes one from the other.
        /// </summary>
        public decimal VrIcoUnit { get; set; }

        public decimal Pdto { get; set; }
        public decimal? Pdtoe { get; set; }
        public decimal VrDto { get; set; }
        public bool? EsEspecial { get; set; }
        public decimal? VrDtoGlobal { get; set; }
        public decimal VrTotal { get; set; }

        public decimal VrCostoTotal { get; set; }

        public bool? OtrosCostos { get; set; }
        public decimal? VrDtoFin { get; set; }
        public decimal Peso { get; set; }
        /// <summary>
        /// Empaques and UnidadesSueltas are nullable, so a missing count is null rather than 0.
        /// </summary>
        public decimal? Empaques { get; set; }
        public decimal? UnidadesSueltas { get; set; }
        public string NomArticuloAnexo { get; set; }

    }
}
