/*
 * Builds one typed setting object per company option, each with a storage key and a default, and
 * exposes them as read-only properties. The constructor passes the unit of work, serialized values
 * and deferredLoad flag to the base group, then creates every setting through CreateSetting with
 * the inherited UOW and the same serializedCurrentValues dictionary. It calls LoadAllSettings only
 * once every field is assigned. Each property returns the setting object itself rather than its
 * value, calling Load first when IsLoaded is still false. The private fields are written only in
 * the constructor, so a property hands back the same instance for the life of the group.
 */
using Fennetix.Common.Data.Core.Repositories;
using System;
using System.Collections.Generic;

namespace ERP.Core
{
    /// <summary>
    /// Company-wide switches for optional modules, integrations and webhook endpoints. Each setting
    /// is created with its default before LoadAllSettings runs, so every field exists even when
    /// storage holds no value for it.
    /// </summary>
    public class SpecialCompanySettings : CompanySettingsGroup
    {
        #region Private Fields
        /// <summary>
        /// Each field holds the setting object its public property returns. The CompanySetting type
        /// argument (Boolean, String, Int32 or DateTime) must match the type inferred from the
        /// default passed in the constructor, or the assignment will not compile.
        /// </summary>
        private CompanySetting<Boolean> _ModuloCRM;
        private CompanySetting<Boolean> _ActualizacionAutomaticaPublicacion;
        /// <summary>
        /// A String setting whose default is string.Empty rather than null.
        /// </summary>
        private CompanySetting<String> _EmpresasAutorizadasActualizacion;
        private CompanySetting<Boolean> _ModuloProyectos;
        private CompanySetting<Boolean> _ActivosFijosActivado;
        private CompanySetting<Boolean> _ModuloWMS;
        private CompanySetting<Boolean> _SeguimientoEstadosDocumentosNivelDetalle;
        private CompanySetting<Boolean> _SolicitudAutorizacionOperacionActivado;
        private CompanySetting<Boolean> _ComunicaPromotoraFoxpro;
        private CompanySetting<Boolean> _IntegracionSiesaUnoEnterprise;
        /// <summary>
        /// Defaults to null, so code reading it gets null until a value has been stored.
        /// </summary>
        private CompanySetting<String> _ConfiguracionIntegracionSiesaUnoEnterprise;
        private CompanySetting<String> _ConfiguracionIntegracionPellarel;
        /// <summary>
        /// One of only two Int32 settings in the group; the other is _VersionCTTriggers.
        /// </summary>
        private CompanySetting<Int32> _BloqueoGeneral;
        private CompanySetting<Boolean> _ModuloCopropiedad;
        private CompanySetting<Boolean> _CruceParcialHabilitado;
        private CompanySetting<Boolean> _AreaDatos;
        private CompanySetting<Boolean> _OcultarItemsMenu;
        private CompanySetting<Boolean> _IntegracionUltimateAffiliatePro;
        /// <summary>
        /// A String setting that defaults to null, like the integration configuration strings above
        /// it.
        /// </summary>
        private CompanySetting<String> _ProcesoCompactacionContabilidad;
        private CompanySetting<Boolean> _DesactivadaConcurrenciaCRUDDocumentos;
        private CompanySetting<Boolean> _SincronizarCarteraDesdeERPExterno;
        private CompanySetting<Boolean> _SincronizarInventariosDesdeERPExterno;
        private CompanySetting<Boolean> _SeguimientoCambiosParaSincronizacionLocalPOSActivado;
        private CompanySetting<Int32> _VersionCTTriggers;
        /// <summary>
        /// The only DateTime setting here; its default is not a constant but is computed from the
        /// clock in the constructor.
        /// </summary>
        private CompanySetting<DateTime> _FechaProcInvContDif;
        private CompanySetting<Boolean> _PermitirCambiarFechaProcInvContDif;
        private CompanySetting<Boolean> _FacturacionElectronicaFennetixEdocuments;
        private CompanySetting<Boolean> _FacturacionElectronicaEkomercio;
        private CompanySetting<Boolean> _RecibirCorreoConCopiaDeLaFacturaElectronica;
        /// <summary>
        /// Holds a .NET numeric format string; its default is "N0" rather than empty or null.
        /// </summary>
        private CompanySetting<String> _NumberFormatPlainExcel;
        private CompanySetting<Boolean> _ModuloFavRecurrente;
        private CompanySetting<String> _GrupoPromoDiaSinIva;
        private CompanySetting<Boolean> _TurnosCajaPOSDesconectado;
        private CompanySetting<Boolean> _VerItemMenuComprobantesLoteCorreoElect;
        private CompanySetting<Boolean> _AlAplicarImpoconValidarDptoBodegaYCliente;
        private CompanySetting<Boolean> _UsaIntegracionSiigo;
        private CompanySetting<Boolean> _TerceroSucursalUsaPropiaDireccion;
        /// <summary>
        /// The property is named with "ExtraContables", but its storage key in the constructor is a
        /// literal spelled "Extracontables".
        /// </summary>
        private CompanySetting<Boolean> _UsaIntegracionSiigoDocsExtraContables;
        /// <summary>
        /// This and the six webhook fields after it all default to null.
        /// </summary>
        private CompanySetting<String> _ProgramasFidelizaReportarWebHookValePro;
        private CompanySetting<String> _URLBaseWebHookValePro;
        private CompanySetting<String> _EndPointNotificacionCRUDProductoServicioWebHook;
        private CompanySetting<String> _EndPointNotificacionEstadoProductosProductoServicioWebHook;
        private CompanySetting<String> _EndPointAutenticacionServicioWebHookValePro;
        private CompanySetting<String> _UsuarioAutenticacionWebHookValePro;
        /// <summary>
        /// The credential settings have the same String type and null default as the endpoint
        /// settings around them.
        /// </summary>
        private CompanySetting<String> _ContrasenaAutenticacionWebHookValePro;
        private CompanySetting<Boolean> _UsaNotificacionSolicitudTrasladoInventario;
        private CompanySetting<Boolean> _ValidarFechaDocumentosElectronicos;
        private CompanySetting<String> _URLNotificaSolicitudTrasladoInvent;
        /// <summary>
        /// One of the two Boolean settings that default to true.
        /// </summary>
        private CompanySetting<Boolean> _PermitirManejoChecksResuCtSalIniFinEnEstadoCaja;
        #endregion

        #region Constructor
        /// <summary>
        /// Each setting is keyed by the nameof of its public property. Renaming a property changes
        /// its storage key, and previously saved values would no longer be found.
        /// </summary>
        public SpecialCompanySettings(IUnitOfWork uow, Dictionary<String, String> serializedCurrentValues = null, Boolean deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // The type argument is inferred from the default: false makes this
            // CompanySetting<Boolean>, matching the field. Passing 0 instead would infer Int32 and
            // the assignment would fail to compile.
            _ModuloCRM = CreateSetting(nameof(this.ModuloCRM), false, UOW, serializedCurrentValues);
            _ActualizacionAutomaticaPublicacion = CreateSetting(nameof(this.ActualizacionAutomaticaPublicacion), false, UOW, serializedCurrentValues);
            // string.Empty infers String, so no explicit type argument is needed here, unlike the
            // null defaults further down.
            _EmpresasAutorizadasActualizacion = CreateSetting(nameof(this.EmpresasAutorizadasActualizacion), string.Empty, UOW, serializedCurrentValues);
            _ModuloProyectos = CreateSetting(nameof(this.ModuloProyectos), false, UOW, serializedCurrentValues);
            _ActivosFijosActivado = CreateSetting(nameof(this.ActivosFijosActivado), false, UOW, serializedCurrentValues);
            _ModuloWMS = CreateSetting(nameof(this.ModuloWMS), false, UOW, serializedCurrentValues);
            _SeguimientoEstadosDocumentosNivelDetalle = CreateSetting(nameof(this.SeguimientoEstadosDocumentosNivelDetalle), false, UOW, serializedCurrentValues);
            _SolicitudAutorizacionOperacionActivado = CreateSetting(nameof(this.SolicitudAutorizacionOperacionActivado), false, UOW, serializedCurrentValues);
            _ComunicaPromotoraFoxpro = CreateSetting(nameof(this.ComunicaPromotoraFoxpro), false, UOW, serializedCurrentValues);
            _IntegracionSiesaUnoEnterprise = CreateSetting(nameof(this.IntegracionSiesaUnoEnterprise), false, UOW, serializedCurrentValues);
            // Integration configuration strings default to null, not empty. Readers must check for
            // null before parsing them.
            _ConfiguracionIntegracionSiesaUnoEnterprise = CreateSetting<String>(nameof(this.ConfiguracionIntegracionSiesaUnoEnterprise), null, UOW, serializedCurrentValues);
            // The explicit <String> is required because a bare null literal gives C# nothing to
            // infer the type argument from; removing it stops this line compiling.
            _ConfiguracionIntegracionPellarel = CreateSetting<String>(nameof(this.ConfiguracionIntegracionPellarel), null, UOW, serializedCurrentValues);
            // Zero is the default for both integer settings here and in VersionCTTriggers below.
            _BloqueoGeneral = CreateSetting(nameof(this.BloqueoGeneral), 0, UOW, serializedCurrentValues);
            // From here to the next comment every setting is a Boolean switch defaulting to false.
            _ModuloCopropiedad = CreateSetting(nameof(this.ModuloCopropiedad), false, UOW, serializedCurrentValues);
            _CruceParcialHabilitado = CreateSetting(nameof(this.CruceParcialHabilitado), false, UOW, serializedCurrentValues);
            _AreaDatos = CreateSetting(nameof(this.AreaDatos), false, UOW, serializedCurrentValues);
            _OcultarItemsMenu = CreateSetting(nameof(this.OcultarItemsMenu), false, UOW, serializedCurrentValues);
            _IntegracionUltimateAffiliatePro = CreateSetting(nameof(this.IntegracionUltimateAffiliatePro), false, UOW, serializedCurrentValues);
            // Null means no compaction progress has been stored for this company.
            _ProcesoCompactacionContabilidad = CreateSetting<String>(nameof(this.ProcesoCompactacionContabilidad), null, UOW, serializedCurrentValues);
            // A false default means a company with no stored value keeps this flag off.
            _DesactivadaConcurrenciaCRUDDocumentos = CreateSetting(nameof(this.DesactivadaConcurrenciaCRUDDocumentos), false, UOW, serializedCurrentValues);
            // These two are created in the opposite order to their field declarations. Each call
            // passes its own property name and assigns its own field, so the swap does not change
            // which key each field gets.
            _SincronizarInventariosDesdeERPExterno = CreateSetting(nameof(this.SincronizarInventariosDesdeERPExterno), false, UOW, serializedCurrentValues);
            _SincronizarCarteraDesdeERPExterno = CreateSetting(nameof(this.SincronizarCarteraDesdeERPExterno), false, UOW, serializedCurrentValues);
            // One of only two switches in this group that default to true. A company with no
            // stored value has this tracking enabled.
            _SeguimientoCambiosParaSincronizacionLocalPOSActivado = CreateSetting(nameof(this.SeguimientoCambiosParaSincronizacionLocalPOSActivado), true, UOW, serializedCurrentValues);
            // The literal 0 infers Int32, matching the field type.
            _VersionCTTriggers = CreateSetting(nameof(this.VersionCTTriggers), 0, UOW, serializedCurrentValues);
            // Created before _FechaProcInvContDif, although declared after it.
            _PermitirCambiarFechaProcInvContDif = CreateSetting(nameof(this.PermitirCambiarFechaProcInvContDif), false, UOW, serializedCurrentValues);
            // The default is computed each time the group is built. A company with no stored date
            // gets January 1 of the current year, so the default moves forward every new year. For
            // example, a group built during 2025 defaults to 2025-01-01.
            _FechaProcInvContDif = CreateSetting(nameof(this.FechaProcInvContDif), new DateTime(DateTime.Today.Year, 1, 1), UOW, serializedCurrentValues);
            // The two electronic invoicing switches are separate Boolean settings, each defaulting
            // to false independently.
            _FacturacionElectronicaFennetixEdocuments = CreateSetting(nameof(this.FacturacionElectronicaFennetixEdocuments), false, UOW, serializedCurrentValues);
            _FacturacionElectronicaEkomercio = CreateSetting(nameof(this.FacturacionElectronicaEkomercio), false, UOW, serializedCurrentValues);
            // Defaults to false, so no copy is requested unless a company has stored true.
            _RecibirCorreoConCopiaDeLaFacturaElectronica = CreateSetting(nameof(this.RecibirCorreoConCopiaDeLaFacturaElectronica), false, UOW, serializedCurrentValues);
            // "N0" is a standard .NET numeric format string: a number with group separators and no
            // decimals, so 1234.5 becomes "1,235" under an invariant culture.
            _NumberFormatPlainExcel = CreateSetting(nameof(this.NumberFormatPlainExcel), "N0", UOW, serializedCurrentValues);
            // Boolean switch defaulting to false.
            _ModuloFavRecurrente = CreateSetting(nameof(this.ModuloFavRecurrente), false, UOW, serializedCurrentValues);
            // Defaults to an empty string, not null, unlike the other string settings in this
            // group apart from EmpresasAutorizadasActualizacion.
            _GrupoPromoDiaSinIva = CreateSetting(nameof(this.GrupoPromoDiaSinIva), string.Empty, UOW, serializedCurrentValues);
            // Boolean switch defaulting to false.
            _TurnosCajaPOSDesconectado = CreateSetting(nameof(this.TurnosCajaPOSDesconectado), false, UOW, serializedCurrentValues);
            // nameof without "this." still yields only the simple member name, so the key is the
            // same as it would be with "this.".
            _AlAplicarImpoconValidarDptoBodegaYCliente = CreateSetting(nameof(AlAplicarImpoconValidarDptoBodegaYCliente), false, UOW, serializedCurrentValues);
            // Created after _AlAplicarImpoconValidarDptoBodegaYCliente, although the fields are
            // declared the other way round; each call still pairs the field with its own key.
            _VerItemMenuComprobantesLoteCorreoElect= CreateSetting(nameof(this.VerItemMenuComprobantesLoteCorreoElect), false, UOW, serializedCurrentValues);
            // Again nameof without "this."; the resulting key is just "UsaIntegracionSiigo".
            _UsaIntegracionSiigo = CreateSetting(nameof(UsaIntegracionSiigo), false, UOW, serializedCurrentValues);
            // This key is a literal rather than nameof, and its casing ("Extracontables") differs
            // from the property name. Values are stored under this literal, so converting it to
            // nameof would change the key and lose saved values.
            _UsaIntegracionSiigoDocsExtraContables = CreateSetting("UsaIntegracionSiigoDocsExtracontables", false, UOW, serializedCurrentValues);
            // Created after the Siigo document switch, unlike the declaration order; its key comes
            // from nameof without "this.".
            _TerceroSucursalUsaPropiaDireccion = CreateSetting(nameof(TerceroSucursalUsaPropiaDireccion), false, UOW, serializedCurrentValues);
            // The webhook settings below all default to null, including the credentials. A caller
            // should treat null as not configured.
            _ProgramasFidelizaReportarWebHookValePro = CreateSetting<String>(nameof(this.ProgramasFidelizaReportarWebHookValePro), null, UOW, serializedCurrentValues);
            // The webhook settings are created in a different order from their field declarations.
            // Each line assigns its own field with its own key, so the order does not affect which
            // key each setting uses.
            _EndPointAutenticacionServicioWebHookValePro = CreateSetting<String>(nameof(this.EndPointAutenticacionServicioWebHookValePro), null, UOW, serializedCurrentValues);
            _UsuarioAutenticacionWebHookValePro = CreateSetting<String>(nameof(this.UsuarioAutenticacionWebHookValePro), null, UOW, serializedCurrentValues);
            _ContrasenaAutenticacionWebHookValePro = CreateSetting<String>(nameof(this.ContrasenaAutenticacionWebHookValePro), null, UOW, serializedCurrentValues);
            _EndPointNotificacionCRUDProductoServicioWebHook = CreateSetting<String>(nameof(this.EndPointNotificacionCRUDProductoServicioWebHook), null, UOW, serializedCurrentValues);
            _EndPointNotificacionEstadoProductosProductoServicioWebHook = CreateSetting<String>(nameof(this.EndPointNotificacionEstadoProductosProductoServicioWebHook), null, UOW, serializedCurrentValues);
            // Created last of the webhook group although declared second among these fields.
            _URLBaseWebHookValePro = CreateSetting<String>(nameof(this.URLBaseWebHookValePro), null, UOW, serializedCurrentValues);
            // Boolean switch defaulting to false, created before the null-default URL setting that
            // follows it.
            _UsaNotificacionSolicitudTrasladoInventario = CreateSetting(nameof(this.UsaNotificacionSolicitudTrasladoInventario), false, UOW, serializedCurrentValues);
            // Boolean switch defaulting to false.
            _ValidarFechaDocumentosElectronicos= CreateSetting(nameof(this.ValidarFechaDocumentosElectronicos), false, UOW, serializedCurrentValues);
            // Like the webhook strings, this needs the explicit <String> because its default is
            // null.
            _URLNotificaSolicitudTrasladoInvent = CreateSetting<String>(nameof(this.URLNotificaSolicitudTrasladoInvent), null, UOW, serializedCurrentValues);
            // Defaults to true, so a company with no stored value has this permission enabled.
            _PermitirManejoChecksResuCtSalIniFinEnEstadoCaja= CreateSetting(nameof(this.PermitirManejoChecksResuCtSalIniFinEnEstadoCaja), true, UOW, serializedCurrentValues);
            // Runs after every field is assigned. Moving it earlier would leave later settings
            // unset when loading happens.
            LoadAllSettings();
        }
        #endregion

        #region Getter Setter

        /// <summary>
        /// Every getter below follows the same lazy pattern: Load runs once when IsLoaded is false,
        /// and later reads return the cached setting.
        /// </summary>
        public CompanySetting<bool> ModuloCRM { get { if (!_ModuloCRM.IsLoaded) _ModuloCRM.Load(); return _ModuloCRM; } }
        /// <summary>
        /// Callers receive the CompanySetting object, not its value, so any reading or changing of
        /// the value goes through that object.
        /// </summary>
        public CompanySetting<bool> ActualizacionAutomaticaPublicacion { get { if (!_ActualizacionAutomaticaPublicacion.IsLoaded) _ActualizacionAutomaticaPublicacion.Load(); return _ActualizacionAutomaticaPublicacion; } }
        /// <summary>
        /// Its default is string.Empty, so the value held at construction is never null.
        /// </summary>
        public CompanySetting<string> EmpresasAutorizadasActualizacion { get { if (!_EmpresasAutorizadasActualizacion.IsLoaded) _EmpresasAutorizadasActualizacion.Load(); return _EmpresasAutorizadasActualizacion; } }
        public CompanySetting<bool> ModuloProyectos { get { if (!_ModuloProyectos.IsLoaded) _ModuloProyectos.Load(); return _ModuloProyectos; } }
        public CompanySetting<bool> ActivosFijosActivado { get { if (!_ActivosFijosActivado.IsLoaded) _ActivosFijosActivado.Load(); return _ActivosFijosActivado; } }
        public CompanySetting<bool> ModuloWMS { get { if (!_ModuloWMS.IsLoaded) _ModuloWMS.Load(); return _ModuloWMS; } }
        public CompanySetting<bool> SeguimientoEstadosDocumentosNivelDetalle { get { if (!_SeguimientoEstadosDocumentosNivelDetalle.IsLoaded) _SeguimientoEstadosDocumentosNivelDetalle.Load(); return _SeguimientoEstadosDocumentosNivelDetalle; } }
        public CompanySetting<bool> SolicitudAutorizacionOperacionActivado { get { if (!_SolicitudAutorizacionOperacionActivado.IsLoaded) _SolicitudAutorizacionOperacionActivado.Load(); return _SolicitudAutorizacionOperacionActivado; } }
        public CompanySetting<bool> ComunicaPromotoraFoxpro { get { if (!_ComunicaPromotoraFoxpro.IsLoaded) _ComunicaPromotoraFoxpro.Load(); return _ComunicaPromotoraFoxpro; } }
        /// <summary>
        /// The Boolean switch and the configuration strings for this integration are separate
        /// settings, each loaded on its own first access.
        /// </summary>
        public CompanySetting<bool> IntegracionSiesaUnoEnterprise { get { if (!_IntegracionSiesaUnoEnterprise.IsLoaded) _IntegracionSiesaUnoEnterprise.Load(); return _IntegracionSiesaUnoEnterprise; } }
        /// <summary>
        /// The default passed at construction is null, so callers need a null check before parsing
        /// the value.
        /// </summary>
        public CompanySetting<string> ConfiguracionIntegracionSiesaUnoEnterprise { get { if (!_ConfiguracionIntegracionSiesaUnoEnterprise.IsLoaded) _ConfiguracionIntegracionSiesaUnoEnterprise.Load(); return _ConfiguracionIntegracionSiesaUnoEnterprise; } }
        public CompanySetting<string> ConfiguracionIntegracionPellarel { get { if (!_ConfiguracionIntegracionPellarel.IsLoaded) _ConfiguracionIntegracionPellarel.Load(); return _ConfiguracionIntegracionPellarel; } }
        /// <summary>
        /// Returns an Int32 setting whose default is 0.
        /// </summary>
        public CompanySetting<int> BloqueoGeneral { get { if (!_BloqueoGeneral.IsLoaded) _BloqueoGeneral.Load(); return _BloqueoGeneral; } }
        public CompanySetting<bool> ModuloCopropiedad { get { if (!_ModuloCopropiedad.IsLoaded) _ModuloCopropiedad.Load(); return _ModuloCopropiedad; } }
        public CompanySetting<bool> CruceParcialHabilitado { get { if (!_CruceParcialHabilitado.IsLoaded) _CruceParcialHabilitado.Load(); return _CruceParcialHabilitado; } }
        public CompanySetting<bool> AreaDatos { get { if (!_AreaDatos.IsLoaded) _AreaDatos.Load(); return _AreaDatos; } }
        public CompanySetting<bool> OcultarItemsMenu { get { if (!_OcultarItemsMenu.IsLoaded) _OcultarItemsMenu.Load(); return _OcultarItemsMenu; } }
        public CompanySetting<bool> IntegracionUltimateAffiliatePro { get { if (!_IntegracionUltimateAffiliatePro.IsLoaded) _IntegracionUltimateAffiliatePro.Load(); return _IntegracionUltimateAffiliatePro; } }
        /// <summary>
        /// Its default is null rather than an empty string.
        /// </summary>
        public CompanySetting<string> ProcesoCompactacionContabilidad { get { if (!_ProcesoCompactacionContabilidad.IsLoaded) _ProcesoCompactacionContabilidad.Load(); return _ProcesoCompactacionContabilidad; } }
        public CompanySetting<bool> DesactivadaConcurrenciaCRUDDocumentos { get { if (!_DesactivadaConcurrenciaCRUDDocumentos.IsLoaded) _DesactivadaConcurrenciaCRUDDocumentos.Load(); return _DesactivadaConcurrenciaCRUDDocumentos; } }
        public CompanySetting<bool> SincronizarCarteraDesdeERPExterno { get { if (!_SincronizarCarteraDesdeERPExterno.IsLoaded) _SincronizarCarteraDesdeERPExterno.Load(); return _SincronizarCarteraDesdeERPExterno; } }
        public CompanySetting<bool> SincronizarInventariosDesdeERPExterno { get { if (!_SincronizarInventariosDesdeERPExterno.IsLoaded) _SincronizarInventariosDesdeERPExterno.Load(); return _SincronizarInventariosDesdeERPExterno; } }
        /// <summary>
        /// Unlike most Boolean properties here, this setting's default is true.
        /// </summary>
        public CompanySetting<bool> SeguimientoCambiosParaSincronizacionLocalPOSActivado { get { if (!_SeguimientoCambiosParaSincronizacionLocalPOSActivado.IsLoaded) _SeguimientoCambiosParaSincronizacionLocalPOSActivado.Load(); return _SeguimientoCambiosParaSincronizacionLocalPOSActivado; } }
        /// <summary>
        /// Int32 setting with a default of 0.
        /// </summary>
        public CompanySetting<int> VersionCTTriggers { get { if (!_VersionCTTriggers.IsLoaded) _VersionCTTriggers.Load(); return _VersionCTTriggers; } }
        /// <summary>
        /// The default was fixed when this group was constructed, not when the getter runs. A group
        /// built on 2025-12-31 still holds 2025-01-01 as its default on 2026-01-01, until a new
        /// group is created.
        /// </summary>
        public CompanySetting<DateTime> FechaProcInvContDif { get { if (!_FechaProcInvContDif.IsLoaded) _FechaProcInvContDif.Load(); return _FechaProcInvContDif; } }
        public CompanySetting<bool> PermitirCambiarFechaProcInvContDif { get { if (!_PermitirCambiarFechaProcInvContDif.IsLoaded) _PermitirCambiarFechaProcInvContDif.Load(); return _PermitirCambiarFechaProcInvContDif; } }
        public CompanySetting<bool> FacturacionElectronicaFennetixEdocuments { get { if (!_FacturacionElectronicaFennetixEdocuments.IsLoaded) _FacturacionElectronicaFennetixEdocuments.Load(); return _FacturacionElectronicaFennetixEdocuments; } }
        public CompanySetting<bool> FacturacionElectronicaEkomercio { get { if (!_FacturacionElectronicaEkomercio.IsLoaded) _FacturacionElectronicaEkomercio.Load(); return _FacturacionElectronicaEkomercio; } }
        public CompanySetting<bool> RecibirCorreoConCopiaDeLaFacturaElectronica { get { if (!_RecibirCorreoConCopiaDeLaFacturaElectronica.IsLoaded) _RecibirCorreoConCopiaDeLaFacturaElectronica.Load(); return _RecibirCorreoConCopiaDeLaFacturaElectronica; } }
        /// <summary>
        /// The default "N0" formats 1234.5 as "1,235" under the invariant culture, so the output
        /// keeps no decimals.
        /// </summary>
        public CompanySetting<string> NumberFormatPlainExcel { get { if (!_NumberFormatPlainExcel.IsLoaded) _NumberFormatPlainExcel.Load(); return _NumberFormatPlainExcel; } }
        public CompanySetting<bool> ModuloFavRecurrente { get { if (!_ModuloFavRecurrente.IsLoaded) _ModuloFavRecurrente.Load(); return _ModuloFavRecurrente; } }
        /// <summary>
        /// Default is string.Empty, not null.
        /// </summary>
        public CompanySetting<string> GrupoPromoDiaSinIva { get { if (!_GrupoPromoDiaSinIva.IsLoaded) _GrupoPromoDiaSinIva.Load(); return _GrupoPromoDiaSinIva; } }
        public CompanySetting<bool> TurnosCajaPOSDesconectado { get { if (!_TurnosCajaPOSDesconectado.IsLoaded) _TurnosCajaPOSDesconectado.Load(); return _TurnosCajaPOSDesconectado; } }
        public CompanySetting<bool> VerItemMenuComprobantesLoteCorreoElect { get { if (!_VerItemMenuComprobantesLoteCorreoElect.IsLoaded) _VerItemMenuComprobantesLoteCorreoElect.Load(); return _VerItemMenuComprobantesLoteCorreoElect; } }
        public CompanySetting<bool> AlAplicarImpoconValidarDptoBodegaYCliente { get { if (!_AlAplicarImpoconValidarDptoBodegaYCliente.IsLoaded) _AlAplicarImpoconValidarDptoBodegaYCliente.Load(); return _AlAplicarImpoconValidarDptoBodegaYCliente; } }
        /// <summary>
        /// Property and key share the same name, "UsaIntegracionSiigo", unlike the
        /// DocsExtraContables setting below.
        /// </summary>
        public CompanySetting<bool> UsaIntegracionSiigo { get { if (!_UsaIntegracionSiigo.IsLoaded) _UsaIntegracionSiigo.Load(); return _UsaIntegracionSiigo; } }
        public CompanySetting<bool> TerceroSucursalUsaPropiaDireccion { get { if (!_TerceroSucursalUsaPropiaDireccion.IsLoaded) _TerceroSucursalUsaPropiaDireccion.Load(); return _TerceroSucursalUsaPropiaDireccion; } }
        /// <summary>
        /// This getter returns the field whose storage key is the literal
        /// "UsaIntegracionSiigoDocsExtracontables", not this property's own name.
        /// </summary>
        public CompanySetting<bool> UsaIntegracionSiigoDocsExtraContables { get { if (!_UsaIntegracionSiigoDocsExtraContables.IsLoaded) _UsaIntegracionSiigoDocsExtraContables.Load(); return _UsaIntegracionSiigoDocsExtraContables; } }
        /// <summary>
        /// This property and the six webhook properties after it return settings whose default is
        /// null.
        /// </summary>
        public CompanySetting<string> ProgramasFidelizaReportarWebHookValePro { get { if (!_ProgramasFidelizaReportarWebHookValePro.IsLoaded) _ProgramasFidelizaReportarWebHookValePro.Load(); return _ProgramasFidelizaReportarWebHookValePro; } }
        public CompanySetting<string> URLBaseWebHookValePro { get { if (!_URLBaseWebHookValePro.IsLoaded) _URLBaseWebHookValePro.Load(); return _URLBaseWebHookValePro; } }
        public CompanySetting<string> EndPointNotificacionCRUDProductoServicioWebHook { get { if (!_EndPointNotificacionCRUDProductoServicioWebHook.IsLoaded) _EndPointNotificacionCRUDProductoServicioWebHook.Load(); return _EndPointNotificacionCRUDProductoServicioWebHook; } }
        public CompanySetting<string> EndPointNotificacionEstadoProductosProductoServicioWebHook { get { if (!_EndPointNotificacionEstadoProductosProductoServicioWebHook.IsLoaded) _EndPointNotificacionEstadoProductosProductoServicioWebHook.Load(); return _EndPointNotificacionEstadoProductosProductoServicioWebHook; } }
        public CompanySetting<string> EndPointAutenticacionServicioWebHookValePro { get { if (!_EndPointAutenticacionServicioWebHookValePro.IsLoaded) _EndPointAutenticacionServicioWebHookValePro.Load(); return _EndPointAutenticacionServicioWebHookValePro; } }
        public CompanySetting<string> UsuarioAutenticacionWebHookValePro { get { if (!_UsuarioAutenticacionWebHookValePro.IsLoaded) _UsuarioAutenticacionWebHookValePro.Load(); return _UsuarioAutenticacionWebHookValePro; } }
        /// <summary>
        /// Returns the credential setting with the same String type and null default as the other
        /// webhook settings.
        /// </summary>
        public CompanySetting<string> ContrasenaAutenticacionWebHookValePro { get { if (!_ContrasenaAutenticacionWebHookValePro.IsLoaded) _ContrasenaAutenticacionWebHookValePro.Load(); return _ContrasenaAutenticacionWebHookValePro; } }
        public CompanySetting<bool> UsaNotificacionSolicitudTrasladoInventario { get { if (!_UsaNotificacionSolicitudTrasladoInventario.IsLoaded) _UsaNotificacionSolicitudTrasladoInventario.Load(); return _UsaNotificacionSolicitudTrasladoInventario; } }
        public CompanySetting<bool> ValidarFechaDocumentosElectronicos { get { if (!_ValidarFechaDocumentosElectronicos.IsLoaded) _ValidarFechaDocumentosElectronicos.Load(); return _ValidarFechaDocumentosElectronicos; } }
        /// <summary>
        /// Default is null, like the webhook strings.
        /// </summary>
        public CompanySetting<string> URLNotificaSolicitudTrasladoInvent { get { if (!_URLNotificaSolicitudTrasladoInvent.IsLoaded) _URLNotificaSolicitudTrasladoInvent.Load(); return _URLNotificaSolicitudTrasladoInvent; } }
        /// <summary>
        /// Its default is true, so a company with no stored value has this enabled.
        /// </summary>
        public CompanySetting<bool> PermitirManejoChecksResuCtSalIniFinEnEstadoCaja { get { if (!_PermitirManejoChecksResuCtSalIniFinEnEstadoCaja.IsLoaded) _PermitirManejoChecksResuCtSalIniFinEnEstadoCaja.Load(); return _PermitirManejoChecksResuCtSalIniFinEnEstadoCaja; } }

        #endregion
    }
}
