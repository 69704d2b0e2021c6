/*
 * Holds one company's sales settings as typed CompanySetting objects: decimal limits, on/off
 * flags, text values, one enum value, and several document-type and account IDs. The constructor
 * hands the unit of work, the serialized current values and the deferred-load flag to
 * CompanySettingsGroup. It then builds every setting through CreateSetting from a stored key and a
 * default, and calls LoadAllSettings last. Each public property returns its backing field, calling
 * Load first when IsLoaded is false. Each setting object is created once per instance and shared
 * by every reader of that property.
 */
namespace ERP.Core.Mobile
{
    using Fennetix.Common.Data.Core.Repositories;
    using ERP.Constants;
    using System.Collections.Generic;

    /// <summary>
    /// A settings group for one company's sales options. Each setting is created once in the
    /// constructor with a stored key and a default, and is then exposed through a getter that loads
    /// it the first time it is read.
    /// </summary>
    public class SalesCompanySettings : CompanySettingsGroup
    {
        /// <summary>
        /// Backing field for PDtoMaxCliente. Its stored key is "pDtoMaxCliente", which starts with
        /// a lower-case p while the field and the property start with an upper-case one. Only the
        /// key is matched against stored values, so the casing of the key must stay exactly as
        /// written.
        /// </summary>
        private CompanySetting<decimal> _PDtoMaxCliente;
        /// <summary>
        /// The digits "100" are part of the stored key "ManejarDescuentos100ComoBonificados", so a
        /// saved value matches only while the digits stay in the key.
        /// </summary>
        private CompanySetting<bool> _ManejarDescuentos100ComoBonificados;
        /// <summary>
        /// Flag stored under "BonificacionManual" with a false default. It is kept apart from
        /// _ManejarDescuentos100ComoBonificados: each has its own key, and neither is derived from
        /// the other in this class.
        /// </summary>
        private CompanySetting<bool> _BonificacionManual;
        /// <summary>
        /// Built with a true default, so it is one of the few flags here that reads as on when
        /// nothing is stored.
        /// </summary>
        private CompanySetting<bool> _NOValidarCupoCeroCliente;
        /// <summary>
        /// _Observac1VentaReq, _Observac2VentaReq and _ExigirObservac2 are three separate flags
        /// with three separate keys. This class reads each one on its own and never combines them.
        /// </summary>
        private CompanySetting<bool> _Observac1VentaReq;
        private CompanySetting<bool> _Observac2VentaReq;
        /// <summary>
        /// Flags from here to _CargarTodosVendedoresEnDoc all use their own field name, without the
        /// underscore, as the stored key, and all default to false.
        /// </summary>
        private CompanySetting<bool> _ImprimirVrDtoTotalEnMovil;
        /// <summary>
        /// The only text setting among the early flags. Its default is the text "1", so any
        /// comparison has to be against strings, not numbers.
        /// </summary>
        private CompanySetting<string> _FormatosImpresionMovil;
        private CompanySetting<bool> _ImprimirVrunitAntesIvaEnMovil;
        private CompanySetting<bool> _AsumirIVAVentaProductoBonificado;
        private CompanySetting<bool> _AcumularDescuentoManualConEspecial;
        private CompanySetting<bool> _PermitirVenderSoloASucursales;
        private CompanySetting<bool> _CalcPromosAlGuardarEnMovil;
        private CompanySetting<bool> _CargarTodosVendedoresEnDoc;
        /// <summary>
        /// Second decimal setting in the class, stored under "CuantiaminimaVenta" with a default of
        /// decimal.Zero. Only PDtoMaxCliente and this one are decimal.
        /// </summary>
        private CompanySetting<decimal> _CuantiaminimaVenta;
        private CompanySetting<bool> _ImputarSucursalConTerceroPadre;
        private CompanySetting<bool> _ExigirObservac2;
        private CompanySetting<bool> _RedondeoBaseVentaACero;
        private CompanySetting<bool> _MostrarCostoArticuloBuscadorArt;
        private CompanySetting<bool> _NoFacturarConCarteraVencida;
        /// <summary>
        /// The only enum-typed setting. Its type argument and the property that exposes it share
        /// the name TipoReparaCostoVentaItems.
        /// </summary>
        private CompanySetting<TipoReparaCostoVentaItems> _TipoReparaCostoVentaItems;
        /// <summary>
        /// Flag stored under "ModuloAIU". The three _ServicioIDAIU_ fields below are created
        /// whatever this flag holds, because every CreateSetting call in the constructor runs
        /// unconditionally.
        /// </summary>
        private CompanySetting<bool> _ModuloAIU;
        private CompanySetting<string> _ServicioIDAIU_A;
        private CompanySetting<string> _ServicioIDAIU_I;
        private CompanySetting<string> _ServicioIDAIU_U;
        /// <summary>
        /// Flag stored under "Reqvoucherfpagotarjeta", written in lower case after the first
        /// letter, with a false default.
        /// </summary>
        private CompanySetting<bool> _Reqvoucherfpagotarjeta;
        /// <summary>
        /// Text setting whose default is read from FormulasRedondeo.Redondmult_mas.Codigo when the
        /// constructor runs, not from a literal in this class.
        /// </summary>
        private CompanySetting<string> _FormulaRedondPrecios;
        private CompanySetting<bool> _listpreNULL;
        /// <summary>
        /// Flags _CostoPromBaseCalcPrecio and _InsumoKitAplicaPromo are stored under their own
        /// names and default to false.
        /// </summary>
        private CompanySetting<bool> _CostoPromBaseCalcPrecio;
        private CompanySetting<bool> _InsumoKitAplicaPromo;
        /// <summary>
        /// The getter for this field and several of those below write the field with a this.
        /// prefix. It refers to the same field, and the load-on-read logic is the same as in the
        /// getters without it.
        /// </summary>
        private CompanySetting<bool> _ActivarUtilidadCertificadosRetencionesClientesPorCorreo;
        private CompanySetting<bool> _PermitirEditarDocumentosDesdeDispositivosMoviles;
        private CompanySetting<bool> _NumExternoObligatorio;
        private CompanySetting<bool> _DesencadenarAprobacionPedido;
        private CompanySetting<bool> _ActualizarSaldoArtEnLinea;
        private CompanySetting<bool> _NoEditarVrUnitArt;
        private CompanySetting<bool> _ObligatorioAdjuntarFotoRecaudo;
        private CompanySetting<bool> _PermitirCambiosDevoluciones;
        /// <summary>
        /// The field and its property say PermitirObservacionesPorArticulo, but the constructor
        /// stores the setting under "PermitirComentariosArticulos". A search for the stored key
        /// will not find the property name.
        /// </summary>
        private CompanySetting<bool> _PermitirObservacionesPorArticulo;
        private CompanySetting<bool> _PermitirAplicarDescuentoEnNegativo;
        private CompanySetting<bool> _PermitirValidarCupoCarteraPedido;
        private CompanySetting<bool> _AplicarFormatoPDFPanam;
        private CompanySetting<bool> _PermitirEditarManualReteIcaEnRecaudos;
        /// <summary>
        /// Flag stored under "EmitirFacturasElectronicasDesdeElMovil". It is a different setting,
        /// with a different key, from _emitirFacturasVentaElectronicasAutomaticamente further down,
        /// and each is read on its own.
        /// </summary>
        private CompanySetting<bool> _EmitirFacturasElectronicasDesdeElMovil;
        private CompanySetting<bool> _RetencionesSinDecimales;
        private CompanySetting<bool> _ImprimirNombreTipodoc;
        private CompanySetting<bool> _NoMostrarDecimalesValoresApp;
        private CompanySetting<bool> _NoPermitirEditarFormasPago;
        /// <summary>
        /// Text setting that defaults to "[]". This class passes the text through unchanged and
        /// does not parse it.
        /// </summary>
        private CompanySetting<string> _RecursosExternos;
        /// <summary>
        /// Declared here but created near the end of the constructor. Nothing in this class depends
        /// on creation order matching declaration order, as long as the creation stays before
        /// LoadAllSettings.
        /// </summary>
        private CompanySetting<bool> _PermitirEscogerPresentacionesArticulo;
        private CompanySetting<bool> _EmitirFEConNombreFpagoPersonalizada;
        /// <summary>
        /// From this field through _ModificarKitVentaAlFacturar the fields are public. Outside code
        /// can read them without passing through the IsLoaded check that the matching property
        /// performs, and can assign to them, which would change the object the property returns.
        /// </summary>
        public CompanySetting<string> _TipodocParaFacturarRemisionDespachoObsequio;
        public CompanySetting<string> _TipodocParaFacturarRemisionDespachoValores;
        /// <summary>
        /// A bool among the public text settings. Its default is false, not null like the
        /// document-type strings around it.
        /// </summary>
        public CompanySetting<bool> _FavRecurrUsaPrefactura;
        public CompanySetting<string> _TipodocParaPreFacturarPedidos;
        public CompanySetting<string> _TipodocParaFacturarPrefacturas;
        /// <summary>
        /// The public account-ID settings here and at
        /// _FactuRedePuntosIngresoGeneralPagoDineroCuentaID and
        /// _FactuRedePuntosIvaGeneralPagoDineroCuentaID are text settings with a null default.
        /// </summary>
        public CompanySetting<string> _FactuRedePuntosIngresoCuentaID;
        public CompanySetting<string> _FactuProgCostoVentaEstimadoCuentaID;
        public CompanySetting<string> _FactuProgCostoVentaEstimadoContrapCuentaID;
        /// <summary>
        /// _FavRecurrTipodocParaPreFactura and _FavRecurrTipodocParaFactura are two independent
        /// text settings, each with a null default. This class does not check them against
        /// _FavRecurrUsaPrefactura.
        /// </summary>
        public CompanySetting<string> _FavRecurrTipodocParaPreFactura;
        public CompanySetting<string> _FavRecurrTipodocParaFactura;
        public CompanySetting<bool> _NoPermitirCambiarClienteEnVentas;
        /// <summary>
        /// Public, with a true default. A reader gets true here unless a stored value sets it to
        /// false.
        /// </summary>
        public CompanySetting<bool> _PuedeModificarVrunit;
        public CompanySetting<string> _FactuRedePuntosIngresoGeneralPagoDineroCuentaID;
        public CompanySetting<string> _FactuRedePuntosIvaGeneralPagoDineroCuentaID;
        /// <summary>
        /// Public flag stored under "UsarFormatoImpresionPOSParaDocsDiferentesPOS", default false.
        /// </summary>
        public CompanySetting<bool> _UsarFormatoImpresionPOSParaDocsDiferentesPOS;
        /// <summary>
        /// The last public field. Its stored key begins with an underscore, so the key happens to
        /// equal the field name, underscore included.
        /// </summary>
        public CompanySetting<bool> _ModificarKitVentaAlFacturar;
        /// <summary>
        /// The fields are private again from here to the end of the list.
        /// </summary>
        private CompanySetting<bool> _AplicarProductosBonificadosComoObsequio;
        private CompanySetting<string> _CtaIDCostoProductosObsequios;
        /// <summary>
        /// This field and _emitirFacturasVentaElectronicasAutomaticamente are the only fields that
        /// start with a lower-case letter after the underscore. Their properties start with an
        /// upper-case letter.
        /// </summary>
        private CompanySetting<bool> _calcularImpuestoALaBolsaAsociadoAUnProducto;
        private CompanySetting<bool> _emitirFacturasVentaElectronicasAutomaticamente;
        /// <summary>
        /// Flag stored under "PreguntarPreConIVACotizacion", default false.
        /// </summary>
        private CompanySetting<bool> _PreguntarPreConIVACotizacion;
        /// <summary>
        /// Last field declared. It is also the last setting created before LoadAllSettings runs.
        /// </summary>
        private CompanySetting<bool> _AsignarPesoManual;

        /// <summary>
        /// Each setting is built from its stored key, its default and the serialized values passed
        /// in. The key string, not the field or property name, is what links a setting to its
        /// stored value, so changing a key detaches the setting from values already saved under the
        /// old one.
        /// </summary>
        public SalesCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
          : base(uow, serializedCurrentValues, deferredLoad)
        {
            // Decimal settings default to zero. With no stored value, the limit reads as 0, not as
            // unset.
            _PDtoMaxCliente = CreateSetting<decimal>("pDtoMaxCliente", decimal.Zero, UOW, serializedCurrentValues);
            // Each call passes UOW, the member, rather than the uow parameter. The base
            // constructor call base(uow, serializedCurrentValues, deferredLoad) has already
            // finished when this body runs.
            _ManejarDescuentos100ComoBonificados = CreateSetting<bool>("ManejarDescuentos100ComoBonificados", false, UOW, serializedCurrentValues);
            // Like most flags here, this one is created with false as its default.
            _BonificacionManual = CreateSetting<bool>("BonificacionManual", false, UOW, serializedCurrentValues);
            // This setting and the others set to true below default to on, unlike most flags here.
            // The others that default to true are ImputarSucursalConTerceroPadre,
            // RedondeoBaseVentaACero, MostrarCostoArticuloBuscadorArt and PuedeModificarVrunit.
            _NOValidarCupoCeroCliente = CreateSetting<bool>("NOValidarCupoCeroCliente", true, UOW, serializedCurrentValues);
            // Creation order differs from declaration order here: FormatosImpresionMovil is built
            // between the two Observac flags.
            _Observac1VentaReq = CreateSetting<bool>("Observac1VentaReq", false, UOW, serializedCurrentValues);
            // The default is the string "1", not a number. Callers get the raw text and must read
            // it as text.
            _FormatosImpresionMovil = CreateSetting<string>("FormatosImpresionMovil", "1", UOW, serializedCurrentValues);
            // Observac2VentaReq has its own key and default, separate from Observac1VentaReq above
            // and ExigirObservac2 below.
            _Observac2VentaReq = CreateSetting<bool>("Observac2VentaReq", false, UOW, serializedCurrentValues);
            _ImprimirVrDtoTotalEnMovil = CreateSetting<bool>("ImprimirVrDtoTotalEnMovil", false, UOW, serializedCurrentValues);
            // The two ImprimirVr…EnMovil flags are separate settings with separate keys, both
            // false by default.
            _ImprimirVrunitAntesIvaEnMovil = CreateSetting<bool>("ImprimirVrunitAntesIvaEnMovil", false, UOW, serializedCurrentValues);
            _AsumirIVAVentaProductoBonificado = CreateSetting<bool>("AsumirIVAVentaProductoBonificado", false, UOW, serializedCurrentValues);
            _AcumularDescuentoManualConEspecial = CreateSetting<bool>("AcumularDescuentoManualConEspecial", false, UOW, serializedCurrentValues);
            // Key "PermitirVenderSoloASucursales", default false.
            _PermitirVenderSoloASucursales = CreateSetting<bool>("PermitirVenderSoloASucursales", false, UOW, serializedCurrentValues);
            _CalcPromosAlGuardarEnMovil = CreateSetting<bool>("CalcPromosAlGuardarEnMovil", false, UOW, serializedCurrentValues);
            // Key "CargarTodosVendedoresEnDoc", default false.
            _CargarTodosVendedoresEnDoc = CreateSetting<bool>("CargarTodosVendedoresEnDoc", false, UOW, serializedCurrentValues);
            // The default minimum amount is zero, so with no stored value any amount passes a
            // check against it.
            _CuantiaminimaVenta = CreateSetting<decimal>("CuantiaminimaVenta", decimal.Zero, UOW, serializedCurrentValues);
            // Another setting built with true as its default.
            _ImputarSucursalConTerceroPadre = CreateSetting<bool>("ImputarSucursalConTerceroPadre", true, UOW, serializedCurrentValues);
            // ExigirObservac2 is a third, independent flag alongside Observac1VentaReq and
            // Observac2VentaReq.
            _ExigirObservac2 = CreateSetting<bool>("ExigirObservac2", false, UOW, serializedCurrentValues);
            _RedondeoBaseVentaACero = CreateSetting<bool>("RedondeoBaseVentaACero", true, UOW, serializedCurrentValues);
            _MostrarCostoArticuloBuscadorArt = CreateSetting<bool>("MostrarCostoArticuloBuscadorArt", true, UOW, serializedCurrentValues);
            // Key "NoFacturarConCarteraVencida", default false.
            _NoFacturarConCarteraVencida = CreateSetting<bool>("NoFacturarConCarteraVencida", false, UOW, serializedCurrentValues);
            // ERP.Constants.TipoReparaCostoVentaItems has no "never" member, so the default is the
            // enum's zero value. The type is reached through the full ERP.Constants path because
            // the TipoReparaCostoVentaItems property of this class has the same name and would
            // hide it.
            _TipoReparaCostoVentaItems = CreateSetting<TipoReparaCostoVentaItems>("TipoReparaCostoVentaItems", default(ERP.Constants.TipoReparaCostoVentaItems), UOW, serializedCurrentValues);
            // ModuloAIU is created before the three ServicioAIU text settings. No creation below
            // depends on the value it holds.
            _ModuloAIU = CreateSetting<bool>("ModuloAIU", false, UOW, serializedCurrentValues);
            // The stored key is "ServicioAIU_A", without the "ID" that the field name has. The
            // default is the single letter "A".
            _ServicioIDAIU_A = CreateSetting<string>("ServicioAIU_A", "A", UOW, serializedCurrentValues);
            // The stored key is "ServicioAIU_I", and the default is "I". The property name and the
            // key must be kept apart in the same way as for the A setting.
            _ServicioIDAIU_I = CreateSetting<string>("ServicioAIU_I", "I", UOW, serializedCurrentValues);
            // The stored key is "ServicioAIU_U", and the default is "U".
            _ServicioIDAIU_U = CreateSetting<string>("ServicioAIU_U", "U", UOW, serializedCurrentValues);
            // Key "Reqvoucherfpagotarjeta", default false.
            _Reqvoucherfpagotarjeta = CreateSetting<bool>("Reqvoucherfpagotarjeta", false, UOW, serializedCurrentValues);
            // The default is taken from the Codigo of FormulasRedondeo.Redondmult_mas rather than
            // written as a literal. If that constant changes, the default stored here changes with
            // it.
            _FormulaRedondPrecios = CreateSetting<string>("FormulaRedondPrecios", FormulasRedondeo.Redondmult_mas.Codigo, UOW, serializedCurrentValues);
            // Key "listpreNULL". The word NULL here is part of the key text only. The default is
            // the bool false, not a null value.
            _listpreNULL = CreateSetting<bool>("listpreNULL", false, UOW, serializedCurrentValues);
            // CostoPromBaseCalcPrecio and InsumoKitAplicaPromo are created next, both false by
            // default.
            _CostoPromBaseCalcPrecio = CreateSetting<bool>("CostoPromBaseCalcPrecio", false, UOW, serializedCurrentValues);
            _InsumoKitAplicaPromo = CreateSetting<bool>("InsumoKitAplicaPromo", false, UOW, serializedCurrentValues);
            // The longest key in the group, stored exactly as the field name without its
            // underscore.
            _ActivarUtilidadCertificadosRetencionesClientesPorCorreo = CreateSetting<bool>("ActivarUtilidadCertificadosRetencionesClientesPorCorreo", false, UOW, serializedCurrentValues);
            // Key "PermitirEditarDocumentosDesdeDispositivosMoviles", default false.
            _PermitirEditarDocumentosDesdeDispositivosMoviles = CreateSetting<bool>("PermitirEditarDocumentosDesdeDispositivosMoviles", false, UOW, serializedCurrentValues);
            _NumExternoObligatorio = CreateSetting<bool>("NumExternoObligatorio", false, UOW, serializedCurrentValues);
            // DesencadenarAprobacionPedido and ActualizarSaldoArtEnLinea follow, each with its own
            // key and a false default.
            _DesencadenarAprobacionPedido = CreateSetting<bool>("DesencadenarAprobacionPedido", false, UOW, serializedCurrentValues);
            _ActualizarSaldoArtEnLinea = CreateSetting<bool>("ActualizarSaldoArtEnLinea", false, UOW, serializedCurrentValues);
            _NoEditarVrUnitArt = CreateSetting<bool>("NoEditarVrUnitArt", false, UOW, serializedCurrentValues);
            _ObligatorioAdjuntarFotoRecaudo = CreateSetting<bool>("ObligatorioAdjuntarFotoRecaudo", false, UOW, serializedCurrentValues);
            // Key "PermitirCambiosDevoluciones", default false.
            _PermitirCambiosDevoluciones = CreateSetting<bool>("PermitirCambiosDevoluciones", false, UOW, serializedCurrentValues);
            // The stored key is "PermitirComentariosArticulos", not the property name. Renaming
            // the property must not change this key.
            _PermitirObservacionesPorArticulo = CreateSetting<bool>("PermitirComentariosArticulos", false, UOW, serializedCurrentValues);
            // The flags from here to NoPermitirEditarFormasPago each use their own name as the key
            // and default to false.
            _PermitirAplicarDescuentoEnNegativo = CreateSetting<bool>("PermitirAplicarDescuentoEnNegativo", false, UOW, serializedCurrentValues);
            _PermitirValidarCupoCarteraPedido = CreateSetting<bool>("PermitirValidarCupoCarteraPedido", false, UOW, serializedCurrentValues);
            _AplicarFormatoPDFPanam = CreateSetting<bool>("AplicarFormatoPDFPanam", false, UOW, serializedCurrentValues);
            _PermitirEditarManualReteIcaEnRecaudos = CreateSetting<bool>("PermitirEditarManualReteIcaEnRecaudos", false, UOW, serializedCurrentValues);
            // Stored under "EmitirFacturasElectronicasDesdeElMovil", a different key from
            // "EmitirFacturasVentaElectronicasAutomaticamente" further down.
            _EmitirFacturasElectronicasDesdeElMovil = CreateSetting<bool>("EmitirFacturasElectronicasDesdeElMovil", false, UOW, serializedCurrentValues);
            // Key "RetencionesSinDecimales", default false.
            _RetencionesSinDecimales = CreateSetting<bool>("RetencionesSinDecimales", false, UOW, serializedCurrentValues);
            _ImprimirNombreTipodoc = CreateSetting<bool>("ImprimirNombreTipodoc", false, UOW, serializedCurrentValues);
            // Key "NoMostrarDecimalesValoresApp", default false.
            _NoMostrarDecimalesValoresApp = CreateSetting<bool>("NoMostrarDecimalesValoresApp", false, UOW, serializedCurrentValues);
            _NoPermitirEditarFormasPago = CreateSetting<bool>("NoPermitirEditarFormasPago", false, UOW, serializedCurrentValues);
            // The default is "[]", so an unset value reads as an empty list text rather than null.
            // Code that parses this value should still expect any stored text.
            _RecursosExternos = CreateSetting<string>("RecursosExternos", "[]", UOW, serializedCurrentValues);
            // Key "EmitirFEConNombreFpagoPersonalizada", default false.
            _EmitirFEConNombreFpagoPersonalizada = CreateSetting<bool>("EmitirFEConNombreFpagoPersonalizada", false, UOW, serializedCurrentValues);
            // Document-type and account settings from here on default to null. A reader must treat
            // null as "not configured" before using the value as an ID.
            _TipodocParaFacturarRemisionDespachoObsequio = CreateSetting<string>("TipodocParaFacturarRemisionDespachoObsequio", null, UOW, serializedCurrentValues);
            // The second document-type setting, stored under its own name with a null default,
            // like the one above it.
            _TipodocParaFacturarRemisionDespachoValores = CreateSetting<string>("TipodocParaFacturarRemisionDespachoValores", null, UOW, serializedCurrentValues);
            // From this call the values come from the SerializedCurrentValues member instead of
            // the serializedCurrentValues parameter. Lines further down switch back and forth
            // between the two.
            _FavRecurrUsaPrefactura = CreateSetting<bool>("FavRecurrUsaPrefactura", false, UOW, SerializedCurrentValues);
            // TipodocParaPreFacturarPedidos and TipodocParaFacturarPrefacturas are separate text
            // settings, both null by default.
            _TipodocParaPreFacturarPedidos = CreateSetting<string>("TipodocParaPreFacturarPedidos", null, UOW, SerializedCurrentValues);
            _TipodocParaFacturarPrefacturas = CreateSetting<string>("TipodocParaFacturarPrefacturas", null, UOW, SerializedCurrentValues);
            // The account-ID settings from here on have no default value. An unset account reads
            // as null.
            _FactuRedePuntosIngresoCuentaID = CreateSetting<string>("FactuRedePuntosIngresoCuentaID", null, UOW, SerializedCurrentValues);
            _FactuProgCostoVentaEstimadoCuentaID = CreateSetting<string>("FactuProgCostoVentaEstimadoCuentaID", null, UOW, SerializedCurrentValues);
            // The Contrap account is a separate key from FactuProgCostoVentaEstimadoCuentaID. Each
            // is read on its own.
            _FactuProgCostoVentaEstimadoContrapCuentaID = CreateSetting<string>("FactuProgCostoVentaEstimadoContrapCuentaID", null, UOW, SerializedCurrentValues);
            // FavRecurrTipodocParaPreFactura and FavRecurrTipodocParaFactura are created one after
            // the other, each with a null default.
            _FavRecurrTipodocParaPreFactura = CreateSetting<string>("FavRecurrTipodocParaPreFactura", null, UOW, SerializedCurrentValues);
            _FavRecurrTipodocParaFactura = CreateSetting<string>("FavRecurrTipodocParaFactura", null, UOW, SerializedCurrentValues);
            // This call and the next go back to the serializedCurrentValues parameter.
            _NoPermitirCambiarClienteEnVentas = CreateSetting<bool>("NoPermitirCambiarClienteEnVentas", false, UOW, serializedCurrentValues);
            // Created with true as its default, like the few other true-default flags in the
            // class.
            _PuedeModificarVrunit = CreateSetting<bool>("PuedeModificarVrunit", true, UOW, serializedCurrentValues);
            // Back to the SerializedCurrentValues member for this and the next several settings.
            _FactuRedePuntosIngresoGeneralPagoDineroCuentaID = CreateSetting<string>("FactuRedePuntosIngresoGeneralPagoDineroCuentaID", null, UOW, SerializedCurrentValues);
            _FactuRedePuntosIvaGeneralPagoDineroCuentaID = CreateSetting<string>("FactuRedePuntosIvaGeneralPagoDineroCuentaID", null, UOW, SerializedCurrentValues);
            // Key "UsarFormatoImpresionPOSParaDocsDiferentesPOS", default false.
            _UsarFormatoImpresionPOSParaDocsDiferentesPOS = CreateSetting<bool>("UsarFormatoImpresionPOSParaDocsDiferentesPOS", false, UOW, SerializedCurrentValues);
            // The stored key starts with an underscore, unlike every other key here. It has to
            // stay exactly as written to keep matching the values already saved under it.
            _ModificarKitVentaAlFacturar = CreateSetting<bool>("_ModificarKitVentaAlFacturar", false, UOW, SerializedCurrentValues);
            // Key "AplicarProductosBonificadosComoObsequio", default false.
            _AplicarProductosBonificadosComoObsequio = CreateSetting<bool>("AplicarProductosBonificadosComoObsequio", false, UOW, SerializedCurrentValues);
            // Text account ID with a null default. Read with
            // AplicarProductosBonificadosComoObsequio, it stays null until a value is stored.
            _CtaIDCostoProductosObsequios = CreateSetting<string>("CtaIDCostoProductosObsequios", null, UOW, SerializedCurrentValues);
            // The stored key starts with an upper-case letter, while the field starts with a
            // lower-case one. Only the key takes part in the lookup.
            _calcularImpuestoALaBolsaAsociadoAUnProducto = CreateSetting<bool>("CalcularImpuestoALaBolsaAsociadoAUnProducto", false, UOW, SerializedCurrentValues);
            // The key is upper-case here as well, unlike the field. Keep the key as it is.
            _emitirFacturasVentaElectronicasAutomaticamente = CreateSetting<bool>("EmitirFacturasVentaElectronicasAutomaticamente", false, UOW, SerializedCurrentValues);
            // From here to LoadAllSettings the calls use the serializedCurrentValues parameter
            // again.
            _PreguntarPreConIVACotizacion = CreateSetting<bool>("PreguntarPreConIVACotizacion", false, UOW, serializedCurrentValues);
            // The field for this setting is declared far above, but it is only assigned here. Its
            // getter works either way, because every field is assigned before the constructor
            // returns.
            _PermitirEscogerPresentacionesArticulo = CreateSetting<bool>("PermitirEscogerPresentacionesArticulo", false, UOW, serializedCurrentValues);
            // The last CreateSetting call, so LoadAllSettings sees every field already assigned.
            _AsignarPesoManual = CreateSetting<bool>("AsignarPesoManual", false, UOW, serializedCurrentValues);
            // This runs last, after every CreateSetting call, so every field is assigned before it
            // runs. Any setting added later must be created above this call.
            LoadAllSettings();
        }

        /// <summary>
        /// Every getter in this class follows the same pattern. If the setting is not yet loaded,
        /// it calls Load and then returns the same instance, so repeated reads reuse one object and
        /// never reload once IsLoaded is true.
        /// </summary>
        public CompanySetting<decimal> PDtoMaxCliente
        {
            // The guard and return below are the pattern that every later getter repeats.
            get
            {
                // Load runs only while IsLoaded is false, so the value is read on first access.
                // Later reads skip the load.
                if (!_PDtoMaxCliente.IsLoaded)
                    _PDtoMaxCliente.Load();
                // Returns the field after the optional Load, so callers get the setting object,
                // not its bare decimal value.
                return _PDtoMaxCliente;
            }
        }

        /// <summary>
        /// Stored under "ManejarDescuentos100ComoBonificados". Reads false when no stored value
        /// exists.
        /// </summary>
        public CompanySetting<bool> ManejarDescuentos100ComoBonificados
        {
            get
            {
                // A read made while IsLoaded is false runs Load first. Any later read goes
                // straight to the return.
                if (!_ManejarDescuentos100ComoBonificados.IsLoaded)
                    _ManejarDescuentos100ComoBonificados.Load();
                return _ManejarDescuentos100ComoBonificados;
            }
        }

        /// <summary>
        /// Stored under "BonificacionManual", default false.
        /// </summary>
        public CompanySetting<bool> BonificacionManual
        {
            get
            {
                if (!_BonificacionManual.IsLoaded)
                    _BonificacionManual.Load();
                return _BonificacionManual;
            }
        }

        /// <summary>
        /// This setting defaults to true, unlike most of the flags in this class.
        /// </summary>
        public CompanySetting<bool> NOValidarCupoCeroCliente
        {
            get
            {
                // Same load guard as the others. The true default is fixed in the constructor, not
                // here.
                if (!_NOValidarCupoCeroCliente.IsLoaded)
                    _NOValidarCupoCeroCliente.Load();
                return _NOValidarCupoCeroCliente;
            }
        }

        /// <summary>
        /// Stored under "Observac1VentaReq", default false.
        /// </summary>
        public CompanySetting<bool> Observac1VentaReq
        {
            get
            {
                if (!_Observac1VentaReq.IsLoaded)
                    _Observac1VentaReq.Load();
                return _Observac1VentaReq;
            }
        }

        /// <summary>
        /// Stored under "Observac2VentaReq", default false.
        /// </summary>
        public CompanySetting<bool> Observac2VentaReq
        {
            get
            {
                if (!_Observac2VentaReq.IsLoaded)
                    _Observac2VentaReq.Load();
                return _Observac2VentaReq;
            }
        }

        /// <summary>
        /// Stored under "ImprimirVrDtoTotalEnMovil", default false.
        /// </summary>
        public CompanySetting<bool> ImprimirVrDtoTotalEnMovil
        {
            get
            {
                if (!_ImprimirVrDtoTotalEnMovil.IsLoaded)
                    _ImprimirVrDtoTotalEnMovil.Load();
                return _ImprimirVrDtoTotalEnMovil;
            }
        }

        /// <summary>
        /// A text setting. With nothing stored, the value read is "1".
        /// </summary>
        public CompanySetting<string> FormatosImpresionMovil
        {
            get
            {
                if (!_FormatosImpresionMovil.IsLoaded)
                    _FormatosImpresionMovil.Load();
                return _FormatosImpresionMovil;
            }
        }

        /// <summary>
        /// Stored under "ImprimirVrunitAntesIvaEnMovil", default false.
        /// </summary>
        public CompanySetting<bool> ImprimirVrunitAntesIvaEnMovil
        {
            get
            {
                if (!_ImprimirVrunitAntesIvaEnMovil.IsLoaded)
                    _ImprimirVrunitAntesIvaEnMovil.Load();
                return _ImprimirVrunitAntesIvaEnMovil;
            }
        }

        /// <summary>
        /// Stored under "AsumirIVAVentaProductoBonificado", default false.
        /// </summary>
        public CompanySetting<bool> AsumirIVAVentaProductoBonificado
        {
            get
            {
                if (!_AsumirIVAVentaProductoBonificado.IsLoaded)
                    _AsumirIVAVentaProductoBonificado.Load();
                return _AsumirIVAVentaProductoBonificado;
            }
        }

        /// <summary>
        /// Stored under "AcumularDescuentoManualConEspecial", default false.
        /// </summary>
        public CompanySetting<bool> AcumularDescuentoManualConEspecial
        {
            get
            {
                if (!_AcumularDescuentoManualConEspecial.IsLoaded)
                    _AcumularDescuentoManualConEspecial.Load();
                return _AcumularDescuentoManualConEspecial;
            }
        }

        /// <summary>
        /// Stored under "PermitirVenderSoloASucursales", default false.
        /// </summary>
        public CompanySetting<bool> PermitirVenderSoloASucursales
        {
            get
            {
                if (!_PermitirVenderSoloASucursales.IsLoaded)
                    _PermitirVenderSoloASucursales.Load();
                return _PermitirVenderSoloASucursales;
            }
        }

        /// <summary>
        /// Stored under "CalcPromosAlGuardarEnMovil", default false.
        /// </summary>
        public CompanySetting<bool> CalcPromosAlGuardarEnMovil
        {
            get
            {
                if (!_CalcPromosAlGuardarEnMovil.IsLoaded)
                    _CalcPromosAlGuardarEnMovil.Load();
                return _CalcPromosAlGuardarEnMovil;
            }
        }

        /// <summary>
        /// Stored under "CargarTodosVendedoresEnDoc", default false.
        /// </summary>
        public CompanySetting<bool> CargarTodosVendedoresEnDoc
        {
            get
            {
                if (!_CargarTodosVendedoresEnDoc.IsLoaded)
                    _CargarTodosVendedoresEnDoc.Load();
                return _CargarTodosVendedoresEnDoc;
            }
        }

        /// <summary>
        /// A decimal setting. With nothing stored it reads decimal.Zero, the same default as
        /// PDtoMaxCliente.
        /// </summary>
        public CompanySetting<decimal> CuantiaminimaVenta
        {
            get
            {
                if (!_CuantiaminimaVenta.IsLoaded)
                    _CuantiaminimaVenta.Load();
                return _CuantiaminimaVenta;
            }
        }

        /// <summary>
        /// This setting defaults to true.
        /// </summary>
        public CompanySetting<bool> ImputarSucursalConTerceroPadre
        {
            get
            {
                if (!_ImputarSucursalConTerceroPadre.IsLoaded)
                    _ImputarSucursalConTerceroPadre.Load();
                return _ImputarSucursalConTerceroPadre;
            }
        }

        /// <summary>
        /// Stored under "ExigirObservac2", default false.
        /// </summary>
        public CompanySetting<bool> ExigirObservac2
        {
            get
            {
                if (!_ExigirObservac2.IsLoaded)
                    _ExigirObservac2.Load();
                return _ExigirObservac2;
            }
        }

        /// <summary>
        /// This setting defaults to true.
        /// </summary>
        public CompanySetting<bool> RedondeoBaseVentaACero
        {
            get
            {
                if (!_RedondeoBaseVentaACero.IsLoaded)
                    _RedondeoBaseVentaACero.Load();
                return _RedondeoBaseVentaACero;
            }
        }

        /// <summary>
        /// This setting defaults to true.
        /// </summary>
        public CompanySetting<bool> MostrarCostoArticuloBuscadorArt
        {
            get
            {
                if (!_MostrarCostoArticuloBuscadorArt.IsLoaded)
                    _MostrarCostoArticuloBuscadorArt.Load();
                return _MostrarCostoArticuloBuscadorArt;
            }
        }

        /// <summary>
        /// Stored under "NoFacturarConCarteraVencida", default false.
        /// </summary>
        public CompanySetting<bool> NoFacturarConCarteraVencida
        {
            get
            {
                if (!_NoFacturarConCarteraVencida.IsLoaded)
                    _NoFacturarConCarteraVencida.Load();
                return _NoFacturarConCarteraVencida;
            }
        }

        /// <summary>
        /// The property shares its name with the enum type. Inside this class, the bare name refers
        /// to the property, which is why the constructor reaches the enum through its namespace.
        /// </summary>
        public CompanySetting<TipoReparaCostoVentaItems> TipoReparaCostoVentaItems
        {
            get
            {
                if (!_TipoReparaCostoVentaItems.IsLoaded)
                    _TipoReparaCostoVentaItems.Load();
                return _TipoReparaCostoVentaItems;
            }
        }

        /// <summary>
        /// Stored under "ModuloAIU", default false.
        /// </summary>
        public CompanySetting<bool> ModuloAIU
        {
            get
            {
                if (!_ModuloAIU.IsLoaded)
                    _ModuloAIU.Load();
                return _ModuloAIU;
            }
        }

        /// <summary>
        /// This setting has the default "A" and is stored under the key "ServicioAIU_A".
        /// </summary>
        public CompanySetting<string> ServicioIDAIU_A
        {
            get
            {
                if (!_ServicioIDAIU_A.IsLoaded)
                    _ServicioIDAIU_A.Load();
                return _ServicioIDAIU_A;
            }
        }

        /// <summary>
        /// Stored under "ServicioAIU_I", without the "ID" in the property name, with the default
        /// "I".
        /// </summary>
        public CompanySetting<string> ServicioIDAIU_I
        {
            get
            {
                if (!_ServicioIDAIU_I.IsLoaded)
                    _ServicioIDAIU_I.Load();
                return _ServicioIDAIU_I;
            }
        }

        /// <summary>
        /// Stored under "ServicioAIU_U", with the default "U".
        /// </summary>
        public CompanySetting<string> ServicioIDAIU_U
        {
            get
            {
                if (!_ServicioIDAIU_U.IsLoaded)
                    _ServicioIDAIU_U.Load();
                return _ServicioIDAIU_U;
            }
        }

        /// <summary>
        /// Stored under "Reqvoucherfpagotarjeta", default false.
        /// </summary>
        public CompanySetting<bool> Reqvoucherfpagotarjeta
        {
            get
            {
                if (!_Reqvoucherfpagotarjeta.IsLoaded)
                    _Reqvoucherfpagotarjeta.Load();
                return _Reqvoucherfpagotarjeta;
            }
        }

        /// <summary>
        /// With nothing stored, the value is the Codigo of FormulasRedondeo.Redondmult_mas as it
        /// was when the constructor ran.
        /// </summary>
        public CompanySetting<string> FormulaRedondPrecios
        {
            get
            {
                if (!_FormulaRedondPrecios.IsLoaded)
                    _FormulaRedondPrecios.Load();
                return _FormulaRedondPrecios;
            }
        }

        /// <summary>
        /// The lower-case name is kept as it stands and matches the stored key "listpreNULL".
        /// </summary>
        public CompanySetting<bool> listpreNULL
        {
            get
            {
                if (!_listpreNULL.IsLoaded)
                    _listpreNULL.Load();
                return _listpreNULL;
            }
        }

        /// <summary>
        /// Stored under "CostoPromBaseCalcPrecio", default false.
        /// </summary>
        public CompanySetting<bool> CostoPromBaseCalcPrecio
        {
            get
            {
                if (!_CostoPromBaseCalcPrecio.IsLoaded)
                    _CostoPromBaseCalcPrecio.Load();
                return _CostoPromBaseCalcPrecio;
            }
        }

        /// <summary>
        /// Stored under "InsumoKitAplicaPromo", default false.
        /// </summary>
        public CompanySetting<bool> InsumoKitAplicaPromo
        {
            get
            {
                if (!_InsumoKitAplicaPromo.IsLoaded)
                    _InsumoKitAplicaPromo.Load();
                return _InsumoKitAplicaPromo;
            }
        }

        /// <summary>
        /// The longest property name in the class. Its key is the same text without the leading
        /// underscore of the field.
        /// </summary>
        public CompanySetting<bool> ActivarUtilidadCertificadosRetencionesClientesPorCorreo
        {
            get
            {
                // The this. prefix reads the same field as the unprefixed getters. The load guard
                // is unchanged.
                if (!this._ActivarUtilidadCertificadosRetencionesClientesPorCorreo.IsLoaded)
                    this._ActivarUtilidadCertificadosRetencionesClientesPorCorreo.Load();
                return this._ActivarUtilidadCertificadosRetencionesClientesPorCorreo;
            }
        }

        public CompanySetting<bool> PermitirEditarDocumentosDesdeDispositivosMoviles
        {
            get
            {
                if (!this._PermitirEditarDocumentosDesdeDispositivosMoviles.IsLoaded)
                    this._PermitirEditarDocumentosDesdeDispositivosMoviles.Load();
                return this._PermitirEditarDocumentosDesdeDispositivosMoviles;
            }
        }

        /// <summary>
        /// Stored under "NumExternoObligatorio", default false.
        /// </summary>
        public CompanySetting<bool> NumExternoObligatorio
        {
            get
            {
                if (!_NumExternoObligatorio.IsLoaded)
                    _NumExternoObligatorio.Load();
                return _NumExternoObligatorio;
            }
        }

        /// <summary>
        /// Stored under "DesencadenarAprobacionPedido", default false.
        /// </summary>
        public CompanySetting<bool> DesencadenarAprobacionPedido
        {
            get
            {
                if (!_DesencadenarAprobacionPedido.IsLoaded)
                    _DesencadenarAprobacionPedido.Load();
                return _DesencadenarAprobacionPedido;
            }
        }

        /// <summary>
        /// Stored under "ActualizarSaldoArtEnLinea", default false.
        /// </summary>
        public CompanySetting<bool> ActualizarSaldoArtEnLinea
        {
            get
            {
                if (!_ActualizarSaldoArtEnLinea.IsLoaded)
                    _ActualizarSaldoArtEnLinea.Load();
                return _ActualizarSaldoArtEnLinea;
            }
        }

        /// <summary>
        /// Stored under "NoEditarVrUnitArt", default false. It is independent of
        /// PuedeModificarVrunit, which has its own key and a true default.
        /// </summary>
        public CompanySetting<bool> NoEditarVrUnitArt
        {
            get
            {
                if (!_NoEditarVrUnitArt.IsLoaded)
                    _NoEditarVrUnitArt.Load();
                return _NoEditarVrUnitArt;
            }
        }

        /// <summary>
        /// Stored under "ObligatorioAdjuntarFotoRecaudo", default false.
        /// </summary>
        public CompanySetting<bool> ObligatorioAdjuntarFotoRecaudo
        {
            get
            {
                if (!_ObligatorioAdjuntarFotoRecaudo.IsLoaded)
                    _ObligatorioAdjuntarFotoRecaudo.Load();
                return _ObligatorioAdjuntarFotoRecaudo;
            }
        }

        public CompanySetting<bool> PermitirCambiosDevoluciones
        {
            get
            {
                if (!this._PermitirCambiosDevoluciones.IsLoaded)
                    this._PermitirCambiosDevoluciones.Load();
                return this._PermitirCambiosDevoluciones;
            }
        }

        /// <summary>
        /// This setting is read from the key "PermitirComentariosArticulos".
        /// </summary>
        public CompanySetting<bool> PermitirObservacionesPorArticulo
        {
            get
            {
                if (!this._PermitirObservacionesPorArticulo.IsLoaded)
                    this._PermitirObservacionesPorArticulo.Load();
                return this._PermitirObservacionesPorArticulo;
            }
        }

        /// <summary>
        /// Stored under "PermitirAplicarDescuentoEnNegativo", default false.
        /// </summary>
        public CompanySetting<bool> PermitirAplicarDescuentoEnNegativo
        {
            get
            {
                if (!this._PermitirAplicarDescuentoEnNegativo.IsLoaded)
                    this._PermitirAplicarDescuentoEnNegativo.Load();
                return this._PermitirAplicarDescuentoEnNegativo;
            }
        }

        /// <summary>
        /// Stored under "PermitirValidarCupoCarteraPedido", default false.
        /// </summary>
        public CompanySetting<bool> PermitirValidarCupoCarteraPedido
        {
            get
            {
                if (!this._PermitirValidarCupoCarteraPedido.IsLoaded)
                    this._PermitirValidarCupoCarteraPedido.Load();
                return this._PermitirValidarCupoCarteraPedido;
            }
        }

        /// <summary>
        /// Stored under "AplicarFormatoPDFPanam", default false.
        /// </summary>
        public CompanySetting<bool> AplicarFormatoPDFPanam
        {
            get
            {
                if (!this._AplicarFormatoPDFPanam.IsLoaded)
                    this._AplicarFormatoPDFPanam.Load();
                return this._AplicarFormatoPDFPanam;
            }
        }

        /// <summary>
        /// Stored under "PermitirEditarManualReteIcaEnRecaudos", default false.
        /// </summary>
        public CompanySetting<bool> PermitirEditarManualReteIcaEnRecaudos
        {
            get
            {
                if (!this._PermitirEditarManualReteIcaEnRecaudos.IsLoaded)
                    this._PermitirEditarManualReteIcaEnRecaudos.Load();
                return this._PermitirEditarManualReteIcaEnRecaudos;
            }
        }

        /// <summary>
        /// Separate from EmitirFacturasVentaElectronicasAutomaticamente. Both are false by default
        /// and are stored under different keys.
        /// </summary>
        public CompanySetting<bool> EmitirFacturasElectronicasDesdeElMovil
        {
            get
            {
                if (!this._EmitirFacturasElectronicasDesdeElMovil.IsLoaded)
                    this._EmitirFacturasElectronicasDesdeElMovil.Load();
                return this._EmitirFacturasElectronicasDesdeElMovil;
            }
        }

        /// <summary>
        /// Stored under "RetencionesSinDecimales", default false.
        /// </summary>
        public CompanySetting<bool> RetencionesSinDecimales
        {
            get
            {
                if (!_RetencionesSinDecimales.IsLoaded)
                    _RetencionesSinDecimales.Load();
                return _RetencionesSinDecimales;
            }
        }

        /// <summary>
        /// Stored under "ImprimirNombreTipodoc", default false.
        /// </summary>
        public CompanySetting<bool> ImprimirNombreTipodoc
        {
            get
            {
                if (!this._ImprimirNombreTipodoc.IsLoaded)
                    this._ImprimirNombreTipodoc.Load();
                return this._ImprimirNombreTipodoc;
            }
        }

        /// <summary>
        /// Stored under "NoMostrarDecimalesValoresApp", default false.
        /// </summary>
        public CompanySetting<bool> NoMostrarDecimalesValoresApp
        {
            get
            {
                if (!this._NoMostrarDecimalesValoresApp.IsLoaded)
                    this._NoMostrarDecimalesValoresApp.Load();
                return this._NoMostrarDecimalesValoresApp;
            }
        }

        /// <summary>
        /// Stored under "NoPermitirEditarFormasPago", default false.
        /// </summary>
        public CompanySetting<bool> NoPermitirEditarFormasPago
        {
            get
            {
                if (!_NoPermitirEditarFormasPago.IsLoaded)
                    _NoPermitirEditarFormasPago.Load();
                return _NoPermitirEditarFormasPago;
            }
        }

        /// <summary>
        /// The value is the raw stored text, defaulting to "[]". No parsing happens here.
        /// </summary>
        public CompanySetting<string> RecursosExternos
        { 
            get 
            {
                if (!_RecursosExternos.IsLoaded)
                    _RecursosExternos.Load();
                return _RecursosExternos;
            } 
        }

        /// <summary>
        /// Stored under "PermitirEscogerPresentacionesArticulo", default false.
        /// </summary>
        public CompanySetting<bool> PermitirEscogerPresentacionesArticulo
        {
            get
            {
                if (!_PermitirEscogerPresentacionesArticulo.IsLoaded)
                    _PermitirEscogerPresentacionesArticulo.Load();
                return _PermitirEscogerPresentacionesArticulo;
            }
        }

        /// <summary>
        /// Stored under "EmitirFEConNombreFpagoPersonalizada", default false.
        /// </summary>
        public CompanySetting<bool> EmitirFEConNombreFpagoPersonalizada
        {
            get
            {
                if (!this._EmitirFEConNombreFpagoPersonalizada.IsLoaded)
                    this._EmitirFEConNombreFpagoPersonalizada.Load();
                return this._EmitirFEConNombreFpagoPersonalizada;
            }
        }

        /// <summary>
        /// The value is null until a document type is configured.
        /// </summary>
        public CompanySetting<string> TipodocParaFacturarRemisionDespachoObsequio
        {
            get
            {
                // The backing field is public, so code outside this class can also reach it
                // without this load guard.
                if (!this._TipodocParaFacturarRemisionDespachoObsequio.IsLoaded)
                    this._TipodocParaFacturarRemisionDespachoObsequio.Load();
                return this._TipodocParaFacturarRemisionDespachoObsequio;
            }
        }

        /// <summary>
        /// Text document-type setting with a null default, separate from the Obsequio one above.
        /// </summary>
        public CompanySetting<string> TipodocParaFacturarRemisionDespachoValores
        {
            get
            {
                if (!_TipodocParaFacturarRemisionDespachoValores.IsLoaded)
                    _TipodocParaFacturarRemisionDespachoValores.Load();
                return _TipodocParaFacturarRemisionDespachoValores;
            }
        }

        /// <summary>
        /// Stored under "FavRecurrUsaPrefactura", default false. Its public field was built from
        /// the SerializedCurrentValues member.
        /// </summary>
        public CompanySetting<bool> FavRecurrUsaPrefactura
        {
            get
            {
                if (!_FavRecurrUsaPrefactura.IsLoaded)
                    _FavRecurrUsaPrefactura.Load();
                return _FavRecurrUsaPrefactura;
            }
        }

        /// <summary>
        /// Text document-type setting, null until configured.
        /// </summary>
        public CompanySetting<string> TipodocParaPreFacturarPedidos
        {
            get
            {
                if (!_TipodocParaPreFacturarPedidos.IsLoaded)
                    _TipodocParaPreFacturarPedidos.Load();
                return _TipodocParaPreFacturarPedidos;
            }
        }

        /// <summary>
        /// Text document-type setting, null until configured.
        /// </summary>
        public CompanySetting<string> TipodocParaFacturarPrefacturas
        {
            get
            {
                if (!_TipodocParaFacturarPrefacturas.IsLoaded)
                    _TipodocParaFacturarPrefacturas.Load();
                return _TipodocParaFacturarPrefacturas;
            }
        }

        /// <summary>
        /// The account ID is null by default, so callers need a configured value before posting to
        /// it.
        /// </summary>
        public CompanySetting<string> FactuRedePuntosIngresoCuentaID
        {
            get
            {
                if (!this._FactuRedePuntosIngresoCuentaID.IsLoaded)
                    this._FactuRedePuntosIngresoCuentaID.Load();
                return this._FactuRedePuntosIngresoCuentaID;
            }
        }

        /// <summary>
        /// Account-ID text setting with a null default.
        /// </summary>
        public CompanySetting<string> FactuProgCostoVentaEstimadoCuentaID
        {
            get
            {
                if (!_FactuProgCostoVentaEstimadoCuentaID.IsLoaded)
                    _FactuProgCostoVentaEstimadoCuentaID.Load();
                return _FactuProgCostoVentaEstimadoCuentaID;
            }
        }

        /// <summary>
        /// Account-ID text setting with a null default, kept apart from
        /// FactuProgCostoVentaEstimadoCuentaID.
        /// </summary>
        public CompanySetting<string> FactuProgCostoVentaEstimadoContrapCuentaID
        {
            get
            {
                if (!_FactuProgCostoVentaEstimadoContrapCuentaID.IsLoaded)
                    _FactuProgCostoVentaEstimadoContrapCuentaID.Load();
                return _FactuProgCostoVentaEstimadoContrapCuentaID;
            }
        }

        /// <summary>
        /// Text setting, null by default. Nothing in this class ties it to FavRecurrUsaPrefactura.
        /// </summary>
        public CompanySetting<string> FavRecurrTipodocParaPreFactura
        {
            get
            {
                if (!_FavRecurrTipodocParaPreFactura.IsLoaded)
                    _FavRecurrTipodocParaPreFactura.Load();
                return _FavRecurrTipodocParaPreFactura;
            }
        }

        /// <summary>
        /// Text setting, null by default.
        /// </summary>
        public CompanySetting<string> FavRecurrTipodocParaFactura
        {
            get
            {
                if (!_FavRecurrTipodocParaFactura.IsLoaded)
                    _FavRecurrTipodocParaFactura.Load();
                return _FavRecurrTipodocParaFactura;
            }
        }

        /// <summary>
        /// Stored under "NoPermitirCambiarClienteEnVentas", default false.
        /// </summary>
        public CompanySetting<bool> NoPermitirCambiarClienteEnVentas
        {
            get
            {
                if (!_NoPermitirCambiarClienteEnVentas.IsLoaded)
                    _NoPermitirCambiarClienteEnVentas.Load();
                return _NoPermitirCambiarClienteEnVentas;
            }
        }

        /// <summary>
        /// This setting defaults to true, so unit prices are editable unless the stored value turns
        /// it off.
        /// </summary>
        public CompanySetting<bool> PuedeModificarVrunit
        {
            get
            {
                if (!_PuedeModificarVrunit.IsLoaded)
                    _PuedeModificarVrunit.Load();
                return _PuedeModificarVrunit;
            }
        }

        /// <summary>
        /// Account-ID text setting with a null default.
        /// </summary>
        public CompanySetting<string> FactuRedePuntosIngresoGeneralPagoDineroCuentaID
        {
            get
            {
                if (!_FactuRedePuntosIngresoGeneralPagoDineroCuentaID.IsLoaded)
                    _FactuRedePuntosIngresoGeneralPagoDineroCuentaID.Load();
                return _FactuRedePuntosIngresoGeneralPagoDineroCuentaID;
            }
        }

        /// <summary>
        /// Account-ID text setting with a null default.
        /// </summary>
        public CompanySetting<string> FactuRedePuntosIvaGeneralPagoDineroCuentaID
        {
            get
            {
                if (!this._FactuRedePuntosIvaGeneralPagoDineroCuentaID.IsLoaded)
                    this._FactuRedePuntosIvaGeneralPagoDineroCuentaID.Load();
                return this._FactuRedePuntosIvaGeneralPagoDineroCuentaID;
            }
        }

        /// <summary>
        /// Stored under "UsarFormatoImpresionPOSParaDocsDiferentesPOS", default false.
        /// </summary>
        public CompanySetting<bool> UsarFormatoImpresionPOSParaDocsDiferentesPOS
        {
            get
            {
                if (!_UsarFormatoImpresionPOSParaDocsDiferentesPOS.IsLoaded)
                    _UsarFormatoImpresionPOSParaDocsDiferentesPOS.Load();
                return _UsarFormatoImpresionPOSParaDocsDiferentesPOS;
            }
        }

        /// <summary>
        /// This setting is backed by the stored key that begins with an underscore.
        /// </summary>
        public CompanySetting<bool> ModificarKitVentaAlFacturar
        {
            get
            {
                if (!_ModificarKitVentaAlFacturar.IsLoaded)
                    _ModificarKitVentaAlFacturar.Load();
                return _ModificarKitVentaAlFacturar;
            }
        }

        /// <summary>
        /// Stored under "AplicarProductosBonificadosComoObsequio", default false.
        /// </summary>
        public CompanySetting<bool> AplicarProductosBonificadosComoObsequio
        {
            get
            {
                if (!_AplicarProductosBonificadosComoObsequio.IsLoaded)
                    _AplicarProductosBonificadosComoObsequio.Load();
                return _AplicarProductosBonificadosComoObsequio;
            }
        }

        /// <summary>
        /// The account ID for the cost of gift products is null unless it has been configured.
        /// </summary>
        public CompanySetting<string> CtaIDCostoProductosObsequios
        {
            get
            {
                if (!_CtaIDCostoProductosObsequios.IsLoaded)
                    _CtaIDCostoProductosObsequios.Load();
                return _CtaIDCostoProductosObsequios;
            }
        }

        /// <summary>
        /// The property name starts with an upper-case letter, while the field does not. Both refer
        /// to the same setting.
        /// </summary>
        public CompanySetting<bool> CalcularImpuestoALaBolsaAsociadoAUnProducto
        {
            get
            {
                if (!_calcularImpuestoALaBolsaAsociadoAUnProducto.IsLoaded)
                    _calcularImpuestoALaBolsaAsociadoAUnProducto.Load();
                return _calcularImpuestoALaBolsaAsociadoAUnProducto;
            }
        }

        /// <summary>
        /// This setting is loaded on first read like the rest, and its default is false.
        /// </summary>
        public CompanySetting<bool> EmitirFacturasVentaElectronicasAutomaticamente
        {
            get
            {
                if (!_emitirFacturasVentaElectronicasAutomaticamente.IsLoaded)
                    _emitirFacturasVentaElectronicasAutomaticamente.Load();
                return _emitirFacturasVentaElectronicasAutomaticamente;
            }
        }

        /// <summary>
        /// Stored under "PreguntarPreConIVACotizacion", default false.
        /// </summary>
        public CompanySetting<bool> PreguntarPreConIVACotizacion
        {
            get
            {
                if (!_PreguntarPreConIVACotizacion.IsLoaded)
                    _PreguntarPreConIVACotizacion.Load();
                return _PreguntarPreConIVACotizacion;
            }
        }

        /// <summary>
        /// The last property. Stored under "AsignarPesoManual", default false.
        /// </summary>
        public CompanySetting<bool> AsignarPesoManual
        {
            get
            {
                if (!_AsignarPesoManual.IsLoaded)
                    _AsignarPesoManual.Load();
                return _AsignarPesoManual;
            }
        }
    }
}
