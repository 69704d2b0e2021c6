/*
 * Holds one item row: quantities, prices, tax values, tax-rate settings and many account IDs, plus
 * a GrupoCtasResult and a set of ArtGrupoCtasVigenciaResult entries. DocumentContabResult keeps a
 * collection of these in ItartsForContabResults. Apart from the constructor there is no logic, and
 * GrupoCtasVigenciasResults is the only reference-type member that starts non-null.
 */
using ERP.Entities.Results.Accounting;
using System.Collections.Generic;

namespace ERP.Entities.Results.Document
{
    public class DocumentContabItartResult
    {
        /// <summary>
        /// Starting GrupoCtasVigenciasResults as an empty HashSet lets callers enumerate it without
        /// a null check; assigning null to it later removes that guarantee.
        /// </summary>
        public DocumentContabItartResult()
        {
            GrupoCtasVigenciasResults = new HashSet<ArtGrupoCtasVigenciaResult>();
        }
        public int Id { get; set; }
        public byte TipoIt { get; set; }
        /// <summary>
        /// The constructor does not create this, so it is null until a caller assigns it.
        /// </summary>
        public GrupoCtasResult GrupoCtasResult { get; set; }
        /// <summary>
        /// It is typed as IEnumerable, so adding entries means assigning a new collection or
        /// casting the HashSet.
        /// </summary>
        public IEnumerable<ArtGrupoCtasVigenciaResult> GrupoCtasVigenciasResults { get; set; }
        
        public string ItartPadreTarivaID { get; set; }
       
        public string TipoArt { get; set; }

        public string TipoServArt { get; set; }
      
        public string ArticuloID { get; set; }

        public string BodegaID { get; set; }

        /// <summary>
        /// VrCostoTotal is non-nullable here, while ItInventVrCostoTotal further down is decimal?
        /// and can be null.
        /// </summary>
        public decimal VrCostoTotal { get; set; }

        public decimal Cantidad { get; set; }

        public decimal CantidadPres { get; set; }

        public int FactorPres { get; set; }

        public string Detalle { get; set; }

        public string Presentacion { get; set; }

        public string NomArticulo { get; set; } 

        public decimal VrPrecio { get; set; }

        public decimal VrUnit { get; set; }

        public decimal VrIva { get; set; }

        public decimal PIva { get; set; }

        public decimal VrReteIva { get; set; }

        public string TarIvaID { get; set; }

        public string NombreTarIva { get; set; }

        public bool TarIvaEsInc { get; set; }

        public string CtaIvaVentaID { get; set; }

        public string CtaIvaDevVentaID { get; set; }

        public string CtaIvaRedencionID { get; set; }

        public string CtaIvaAsumidoID { get; set; }

        public string CtaIvaCompraID { get; set; }

        public string CtaIvaDevCompraID { get; set; }

        public string TarIvaCtaGastoIvaConsumoID { get; set; }

        public string TarIvaCtaIvaConsumoID { get; set; }

        public string ArtGrupoCtasID { get; set; }

        public int Orden { get; set; }

        /// <summary>
        /// OrdenPadre is nullable while Orden is not, so a row with no value here carries null
        /// rather than 0.
        /// </summary>
        public int? OrdenPadre { get; set; }

        public decimal VrIco { get; set; }

        public decimal Pdto { get; set; }

        public decimal VrDto { get; set; }

        /// <summary>
        /// VrValor1, VrValor2 and VrValor3 are nullable, so sums over them need null handling.
        /// </summary>
        public decimal? VrValor1 { get; set; }

        public decimal? VrValor2 { get; set; }
        public decimal? VrValor3 { get; set; }
        public decimal VrTotal { get; set; }
        public decimal? VrDtoFin { get; set; }
        public string ccostoID { get; set; }
        public string CcostoFinalID { get; set; }
        public string TerceroID1 { get; set; }
        public string CtaInvenArtID { get; set; }
        public string CtaSalidaID { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string Ref3 { get; set; }
        public bool? OtrosCostos { get; set; }
        public string TipoImpExogena { get; set; }
        public bool? Especial { get; set; }        
        public int AreaDatosID { get; set; }
        public int AreadatosEmpresaID { get; set; }
        public bool? Separado { get; set; }
        /// <summary>
        /// CostError is short?, so null is distinct from 0.
        /// </summary>
        public short? CostError { get; set; }
        public string ProductoID { get; set; }
        /// <summary>
        /// Estado and EstadoFactuProg are plain shorts and read 0 until set.
        /// </summary>
        public short Estado { get; set; }

        public short EstadoFactuProg { get; set; }

        public int? ItartRId { get; set; }

        public decimal? ItInventVrCostoTotal { get; set; }
        public int? GrupoImptoID { get; set; }

        public int AreaDatosBodegaID { get; set; }

        public decimal VrIbuaIcui { get; set; }
    }
}
