/*
 * Holds extra values tied to a pedido as plain nullable or string properties, with no logic.
 */
namespace ERP.Entities.Results.Document
{
    public class PedidoCyrivikDatosExtraResult
    {
        public string Programa { get; set; }
        public int? IdPrograma { get; set; }
        public string CodigoEstado { get; set; }
        public string TipoDocEstablecimiento { get; set; }
        public int? IDPunto { get; set; }
        public string Punto { get; set; }                        
        /// <summary>
        /// Being double?, these hold binary floating-point values, so a figure such as 0.1 is not
        /// stored exactly. A null must also be handled before any conversion to decimal.
        /// </summary>
        public double? PuntosRedimidos { get; set; }        
        public double? ValorPunto { get; set; }        
        public string DocumentoPersonaReclama { get; set; }        
        public string NombrePersonaReclama { get; set; }        
        public string IdentifAutorizadoARecibir { get; set; }      
        public string NombresAutorizadoARecibir { get; set; }        
        public string Detalles { get; set; }        
        public string NumeroIDEstablecimiento { get; set; }        
        public string OrigenRedencion { get; set; }        
        public string CodExternoEnOrigenPuntos { get; set; }
    }
}
