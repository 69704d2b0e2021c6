/*
 * Carries one document's data: a large listing region with identity, DocRela1, document-type,
 * company, Tercero and resolution fields, followed by nested tax, item, payment, contact and
 * status members. It derives from BindableUI, but only EstadoDocFE calls OnPropertyChanged; every
 * other property is a plain auto-property, so a bound view sees their new values only when it
 * reads them again. NomEstadoDocumentoFE is computed from EstadoDocFE, and the EstadoDocFE setter
 * notifies for both. The constructor fills four of the five nested members, and
 * ItTerceroContactosBillingResults stays null.
 */
using System.Collections.Generic;
using Fennetix.Common.Core;
using System;
using ERP.Entities.Results.BillingElectronic;
using ERP.Constants;

namespace ERP.Entities.Results.Document
{
    public class DocumentElectronicBillingResult : BindableUI
    {
        /// <summary>
        /// This is the backing field for EstadoDocFE, and writing it directly skips both change
        /// notifications.
        /// </summary>
        private EstadoDocumentoFE _estadoDocFE;

        /// <summary>
        /// Creates the item, payment and status collections empty and one
        /// ImptoForElectronicBillingResult, so all of these can be read without null checks right
        /// after construction.
        /// </summary>
        public DocumentElectronicBillingResult()
        {
            ItartForElectronicBillingResult = new HashSet<ItartForElectronicBillingResult>();
            ImptoForElectronicBillingResult = new ImptoForElectronicBillingResult();
            ItFpagoForElectronicBillingResults = new HashSet<ItFpagoForElectronicBillingResult>();
            ItEstadoFEResults = new List<ItEstadoFEResult>();
        }
        #region Propiedades De Envio del Listado de Comprobantes
        /// <summary>
        /// Seleccionado is a plain settable flag that does not call OnPropertyChanged, so setting
        /// it from code sends no notification.
        /// </summary>
        public bool Seleccionado { get; set; }

        public int Id { get; set; }

        public string Tipo { get; set; }

        public string Numero { get; set; }

        public string Cufe { get; set; }

        public string EbDocumentid { get; set; }

        public int? EbLoteid { get; set; }

        /// <summary>
        /// Fecha is nullable here, unlike the non-nullable Fecha of DocumentContabResult.
        /// </summary>
        public DateTime? Fecha { get; set; }
        public DateTime? FechaPeriodoAfectado { get; set; }

        public DateTime? LogFeCreoDocumento { get; set; }

        public DateTime? FechaEntrega { get; set; }

        /// <summary>
        /// Balanceado is an int, not a bool, so values other than 0 and 1 can be stored.
        /// </summary>
        public int Balanceado { get; set; }

        public bool Imputado { get; set; }

        public bool Inventariado { get; set; }

        public bool? Costeado { get; set; }

        /// <summary>
        /// The setter raises both notifications on every assignment, including when the new value
        /// equals the old one.
        /// </summary>
        public EstadoDocumentoFE EstadoDocFE 
        {
            get
            {
                return _estadoDocFE;
            }
            set
            {
                _estadoDocFE = value;
                OnPropertyChanged();
                // NomEstadoDocumentoFE has no setter, so this call is the only signal that its
                // text changed; without it, bindings would keep showing the old description.
                OnPropertyChanged(nameof(this.NomEstadoDocumentoFE));
            }
        }

        /// <summary>
        /// The value is computed through ConstantsHelper.GetDescription on every read, and nothing
        /// is cached.
        /// </summary>
        public string NomEstadoDocumentoFE => ConstantsHelper.GetDescription(this.EstadoDocFE);

        public byte[] versionfila { get; set; }

        public int? DocRela1ID { get; set; }

        public string DocRela1Num { get; set; }

        public string DocRela1Cufe { get; set; }

        public DateTime? DocRela1Fecha { get; set; }

        public string DocRela1ClaseDoc { get; set; }

        public string DocRela1Tipo { get; set; }

        public DateTime? DocRela1FechaResolDesde { get; set; }

        public DateTime? DocRela1FechaResolHasta { get; set; }

        public string DocRela1TipodocResol { get; set; }

        public string DocRela1ClaveTecResol { get; set; }

        public bool? DocRela1EsElectronica { get; set; }

        public string DocRela1NumResolDesde { get; set; }

        public string DocRela1NumResolHasta { get; set; }
        public string DocRela1PrefixResol { get; set; }

        public string TipodocCodigo { get; set; }

        public string TipodocNombre { get; set; }

        public bool TipodocPreConIva { get; set; }

        public string VendedorID { get; set; }

        public string CreatedBy { get; set; }

        public string PcName { get; set; }

        public int Puntos { get; set; }

        public string Bodega { get; set; }

        public decimal? TotalCajas { get; set; }

        public decimal? TotalVarios { get; set; }

        public string TerceroNomVendedor { get; set; }

        public string TerceroNomVendedorCompleto { get; set; }

        public string TerceroApeVendedor { get; set; }

        public string TerceroID1 { get; set; }

        public string TerceroID1DigVer { get; set; }

        public string TerceroClaseID { get; set; }

        public string TerceroDatoExtra { get; set; }

        public string NomTercero { get; set; }

        public string ActFiscalTercero { get; set; }

        public string EmpresaCodPais { get; set; }

        public string EmpresaCodDpto { get; set; }

        public string EmpresaCodCiudad { get; set; }

        public string EmpresaNomCiudad { get; set; }

        public string EmpresaNomDpto { get; set; }

        public string FirmaElectronica { get; set; }

        public string TerceroNomComercial { get; set; }

        public string TerceroSucursalNomComercial { get; set; }

        public string TerceroEmail { get; set; }

        public string TerceroNombre1 { get; set; }

        public string TerceroNombre2 { get; set; }

        public string TerceroApellido1 { get; set; }

        public string TerceroApellido2 { get; set; }

        public string Tercero1PadreID { get; set; }

        /// <summary>
        /// VrTotal and VrTotalExtranjero are non-nullable and read 0 when unset, while TasaCambioF
        /// below is decimal?.
        /// </summary>
        public decimal VrTotal { get; set; }

        public decimal VrTotalExtranjero { get; set; }

        public string ClaseDoc { get; set; }

        public string TipoDocElectronico { get; set; }

        public string SubTipoDoc { get; set; }

        public decimal VrSubtotal { get; set; }

        public decimal VrDescuento { get; set; }

        public decimal VrDtoGlobal { get; set; }

        public bool EsObsequio { get; set; }

        public int Bolsas { get; set; }

        public string Observac { get; set; }

        public string Encabezado { get; set; }

        public string PieDePagina { get; set; }

        public string CentroDeCosto { get; set; }

        public DateTime? PeriodoFacturado { get; set; }

        public string ReasonForReturn { get; set; }

        public string CodeReasonForReturn { get; set; }

        public int? CodeFiscalReasonForReturn { get; set; } = null;

        public string TerceroNomCiudad { get; set; }

        public string TerceroNomDpto { get; set; }

        public string TerceroCodPais { get; set; }

        public string TerceroNomPais { get; set; }

        public string TerceroCodDpto { get; set; }

        public string TerceroCodCiudad { get; set; }

        public string TerceroDireccion { get; set; }

        public string TerceroDireccion2 { get; set; }

        public string TerceroDireccionSucursal { get; set; }

        public bool TerceroEsSurcursal { get; set; }


        public string TerceroTelefono { get; set; }

        public string TerceroMovil { get; set; }

        /// <summary>
        /// TerceroPerjuridic and the Tercero flags after it, through
        /// TerceroRegimenSimpleTributacion, are plain bools, so an unassigned value reads as false.
        /// </summary>
        public bool TerceroPerjuridic { get; set; }

        public string TerceroRegimen { get; set; }

        public bool TerceroAutoRete { get; set; }

        public bool TerceroGranContr { get; set; }

        public bool TerceroAgenRet { get; set; }

        public bool TerceroRegimenSimpleTributacion { get; set; }

        public string TerceroSitioWeb { get; set; }

        public string TipodocPrefijResol { get; set; }

        public bool TipodocExportacion { get; set; }
        public bool AsumirIvaDtoGlobal { get; set; }
        public decimal VrImpuestoBolsas { get; set; }

        public string TipodocResol { get; set; }

        public DateTime? FechaResolDesde { get; set; }

        public DateTime? FechaResolHasta { get; set; }

        public string NumResolDesde { get; set; }

        public string NumResolHasta { get; set; }

        public string ClaveTecResol { get; set; }

        public bool TipodocContingenciaFE { get; set; }

        public decimal? TasaCambioF { get; set; }

        public bool? TerceroUsaFacturaElectronica { get; set; }

        public short? TerceroTipoNotificacionFacturaElectronica { get; set; }

        public string NumeroOrdenCompra { get; set; }

        public decimal? Peso { get; set; }

        public bool EsFacturaDeObsequio { get; set; }

        public int? DocNomiContratoId { get; set; }

        public int? ContratoID { get; set; }
        public string NomiIndividualConsecutivo { get; set; }

        #endregion
        /// <summary>
        /// FechaValidacionDocElect and the members after it sit outside the listing region.
        /// </summary>
        public DateTime? FechaValidacionDocElect { get; set; }
        public ImptoForElectronicBillingResult ImptoForElectronicBillingResult { get; set; }
        /// <summary>
        /// ProcessException stores an Exception as data and stays null until assigned.
        /// </summary>
        public Exception ProcessException { get; set; }
        /// <summary>
        /// It is typed as IEnumerable over the HashSet made in the constructor, so changing its
        /// contents without a cast means assigning a new collection.
        /// </summary>
        public IEnumerable<ItartForElectronicBillingResult> ItartForElectronicBillingResult { get; set; }
        public IEnumerable<ItFpagoForElectronicBillingResult> ItFpagoForElectronicBillingResults { get; set; }
        /// <summary>
        /// This member is typed with this same class, so results can nest; the constructor does not
        /// create it, so it is null until assigned.
        /// </summary>
        public IEnumerable<DocumentElectronicBillingResult> ItTerceroContactosBillingResults { get; set; }
        /// <summary>
        /// ItEstadoFEResults is a List, so entries can be added in place, unlike the IEnumerable
        /// members above.
        /// </summary>
        public List<ItEstadoFEResult> ItEstadoFEResults { get; set; }
    }
}
