/*
 * Holds the point-of-sale company settings as typed CompanySetting objects, each built from a
 * string key, a default value, the unit of work and the optional map of serialized current values.
 * The constructor passes the unit of work, the map and the deferredLoad flag to
 * CompanySettingsGroup, creates every setting field, and only then calls LoadAllSettings. Each
 * public property checks IsLoaded and calls Load if it is false, so a setting that is still
 * unloaded at first read is fetched then. Every read returns the same setting object, so all
 * callers share one instance per key.
 */
using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

namespace ERP.Core
{
    /// <summary>
    /// The state of this group is the private setting fields below, one per key, each paired with a
    /// read-only property.
    /// </summary>
    public class POSCompanySettings : CompanySettingsGroup
    {
        /// <summary>
        /// serializedCurrentValues defaults to null and is forwarded unchanged to the base and to
        /// the CreateSetting calls, so the group and its settings are built from the same map.
        /// </summary>
        public POSCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // The type argument of CreateSetting is inferred from the default, so 40 yields
            // CompanySetting<int> to match the field; a default of another type would stop this
            // assignment from compiling.
            _AnchoCampoDetalleTiquete = CreateSetting("AnchoCampoDetalleTiquete", 40, UOW, serializedCurrentValues);
            _PuedeModificarVrunitEnPOS = CreateSetting("PuedeModificarVrunitEnPOS", false, UOW, serializedCurrentValues);
            // A non-null string default is enough for the compiler to infer string here, unlike
            // the null defaults further down.
            _ClaveParaCandadoPOS = CreateSetting("ClaveParaCandadoPOS", "..", UOW, serializedCurrentValues);
            // This flag defaults to true while most flags in this group default to false.
            _UsarCandadoPOS = CreateSetting("UsarCandadoPOS", true, UOW, serializedCurrentValues);
            _MostrarCostoEnBuscadorArt = CreateSetting("MostrarCostoEnBuscadorArt", false, UOW, serializedCurrentValues);
            _ImputacionHabilitadaPOS = CreateSetting("ImputacionHabilitadaPOS", true, UOW, serializedCurrentValues);
            _MostrarExistenciasEnBuscadorArtPOS = CreateSetting("MostrarExistenciasEnBuscadorArtPOS", false, UOW, serializedCurrentValues);
            _CalcPromosAlGuardar = CreateSetting("CalcPromosAlGuardar", false, UOW, serializedCurrentValues);
            _ImprimeSoftwareEnPos = CreateSetting("ImprimeSoftwareEnPos", false, UOW, serializedCurrentValues);
            _ProcesarBarrasConPeso = CreateSetting("ProcesarBarrasConPeso", false, UOW, serializedCurrentValues);
            // The default format string is stored as written, and nothing in this class checks its
            // length or characters, so code that reads it must cope with any saved value.
            _FormatoBarrasConPeso = CreateSetting("FormatoBarrasConPeso", "20CCCCCPPPPP", UOW, serializedCurrentValues);
            _ActivarPromosEnPOS = CreateSetting("ActivarPromosEnPOS", false, UOW, serializedCurrentValues);
            _PermitirDtoPromosYDtoManualEnPOS = CreateSetting("PermitirDtoPromosYDtoManualEnPOS", false, UOW, serializedCurrentValues);
            // A null literal carries no type, so the type argument must be written out for
            // CajaPOSDePrueba and ClaveCajonMonedero; code that reads them must handle a null
            // default.
            _CajaPOSDePrueba = CreateSetting<string>("CajaPOSDePrueba",null, UOW, serializedCurrentValues);
            _ClaveCajonMonedero = CreateSetting<string>("ClaveCajonMonedero", null, UOW, serializedCurrentValues);
            _SoloArtsActivosEnBuscadorPOS = CreateSetting("SoloArtsActivosEnBuscadorPOS", false, UOW, serializedCurrentValues);
            // Defaults to true, while the pause flag on the next line defaults to false.
            _ProcesarDocumentosAlEnviarAlServidorCentral = CreateSetting("ProcesarDocumentosAlEnviarAlServidorCentral", true, UOW, serializedCurrentValues);
            _PausarEnvioDocumentosAlServidorEnPOS = CreateSetting("PausarEnvioDocumentosAlServidorEnPOS", false, UOW, serializedCurrentValues);
            // The key passed here is ImpPesoTotalPOS, which matches the property name and not the
            // field name; keep this string as it is if the field is renamed.
            _ImpPesoTotalEnPOS = CreateSetting("ImpPesoTotalPOS", false, UOW, serializedCurrentValues);
            // The m suffix makes the literal decimal, so T is inferred as decimal; a plain 1 would
            // infer int and would not match the CompanySetting<decimal> field.
            _CantDefectoPOS = CreateSetting("CantDefectoPOS", 1m, UOW, serializedCurrentValues);
            _PuedeBuscarPorCodigo = CreateSetting("PuedeBuscarPorCodigo", true, UOW, serializedCurrentValues);
            _PermitirAdicionarCantidades = CreateSetting("PermitirAdicionarCantidades", true, UOW, serializedCurrentValues);
            _PermitirCambiarPresentacion = CreateSetting("PermitirCambiarPresentacion", true, UOW, serializedCurrentValues);
            _MostrarSeccionTiqueteIngresarDatosClientePromoSorteo = CreateSetting("MostrarSeccionTiqueteIngresarDatosClientePromoSorteo", false, UOW, serializedCurrentValues);
            // The three electronic-emission flags default to false, false and true in that order.
            _emitirDocumentosPOSComoElectronicos = CreateSetting("EmitirDocumentosPOSComoElectronicos", false, UOW, serializedCurrentValues);
            _emitirFacturasPOSElectronicasAutomaticamente = CreateSetting("EmitirFacturasPOSElectronicasAutomaticamente", false, UOW, SerializedCurrentValues);
            _emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs = CreateSetting("EmitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs", true, UOW, SerializedCurrentValues);
            // Called last, once every setting field has been assigned; the getters below
            // dereference their fields without a null check, so a field that this constructor does
            // not assign makes its property throw NullReferenceException.
            LoadAllSettings();
        }
        #region Group settings
        /// <summary>
        /// Holds an int setting with a default of 40.
        /// </summary>
        CompanySetting<int> _AnchoCampoDetalleTiquete;
        public CompanySetting<int> AnchoCampoDetalleTiquete
        {
            get
            {
                // Calls Load only while IsLoaded is false, and returns the setting object itself
                // rather than its value, so callers read the value through that object.
                if (!_AnchoCampoDetalleTiquete.IsLoaded) _AnchoCampoDetalleTiquete.Load();
                return _AnchoCampoDetalleTiquete;
            }
        }

        /// <summary>
        /// Holds a bool setting with a default of false.
        /// </summary>
        CompanySetting<bool> _PuedeModificarVrunitEnPOS;
        public CompanySetting<bool> PuedeModificarVrunitEnPOS
        {
            get
            {
                if (!_PuedeModificarVrunitEnPOS.IsLoaded) _PuedeModificarVrunitEnPOS.Load();
                return _PuedeModificarVrunitEnPOS;
            }
        }

        /// <summary>
        /// Holds a string setting whose default is a non-null literal.
        /// </summary>
        CompanySetting<string> _ClaveParaCandadoPOS;
        public CompanySetting<string> ClaveParaCandadoPOS
        {
            get
            {
                if (!_ClaveParaCandadoPOS.IsLoaded) _ClaveParaCandadoPOS.Load();
                return _ClaveParaCandadoPOS;
            }
        }

        /// <summary>
        /// Holds a bool setting with a default of true.
        /// </summary>
        CompanySetting<bool> _UsarCandadoPOS;
        public CompanySetting<bool> UsarCandadoPOS
        {
            get
            {
                if (!_UsarCandadoPOS.IsLoaded) _UsarCandadoPOS.Load();
                return _UsarCandadoPOS;
            }
        }

        CompanySetting<bool> _MostrarCostoEnBuscadorArt;
        public CompanySetting<bool> MostrarCostoEnBuscadorArt
        {
            get
            {
                if (!_MostrarCostoEnBuscadorArt.IsLoaded) _MostrarCostoEnBuscadorArt.Load();
                return _MostrarCostoEnBuscadorArt;
            }
        }

        CompanySetting<bool> _ImputacionHabilitadaPOS;
        public CompanySetting<bool> ImputacionHabilitadaPOS
        {
            get
            {
                if (!_ImputacionHabilitadaPOS.IsLoaded) _ImputacionHabilitadaPOS.Load();
                return _ImputacionHabilitadaPOS;
            }
        }

        CompanySetting<bool> _MostrarExistenciasEnBuscadorArtPOS;
        public CompanySetting<bool> MostrarExistenciasEnBuscadorArtPOS
        {
            get
            {
                if (!_MostrarExistenciasEnBuscadorArtPOS.IsLoaded) _MostrarExistenciasEnBuscadorArtPOS.Load();
                return _MostrarExistenciasEnBuscadorArtPOS;
            }
        }

        /// <summary>
        /// Holds a bool setting with a default of false.
        /// </summary>
        CompanySetting<bool> _CalcPromosAlGuardar;
        public CompanySetting<bool> CalcPromosAlGuardar
        {
            get
            {
                if (!_CalcPromosAlGuardar.IsLoaded) _CalcPromosAlGuardar.Load();
                return _CalcPromosAlGuardar;
            }
        }

        CompanySetting<bool> _ImprimeSoftwareEnPos;
        public CompanySetting<bool> ImprimeSoftwareEnPos
        {
            get
            {
                if (!_ImprimeSoftwareEnPos.IsLoaded) _ImprimeSoftwareEnPos.Load();
                return _ImprimeSoftwareEnPos;
            }
        }

        /// <summary>
        /// Holds a bool setting with a default of false; FormatoBarrasConPeso is a separate string
        /// setting with its own key.
        /// </summary>
        CompanySetting<bool> _ProcesarBarrasConPeso;
        public CompanySetting<bool> ProcesarBarrasConPeso
        {
            get
            {
                if (!_ProcesarBarrasConPeso.IsLoaded) _ProcesarBarrasConPeso.Load();
                return _ProcesarBarrasConPeso;
            }
        }

        /// <summary>
        /// Holds a string setting with a non-null default format.
        /// </summary>
        CompanySetting<string> _FormatoBarrasConPeso;
        public CompanySetting<string> FormatoBarrasConPeso
        {
            get
            {
                if (!_FormatoBarrasConPeso.IsLoaded) _FormatoBarrasConPeso.Load();
                return _FormatoBarrasConPeso;
            }
        }
        /// <summary>
        /// Holds a bool setting with a default of true.
        /// </summary>
        CompanySetting<bool> _ProcesarDocumentosAlEnviarAlServidorCentral;
        public CompanySetting<bool> ProcesarDocumentosAlEnviarAlServidorCentral
        {
            get
            {
                if (!_ProcesarDocumentosAlEnviarAlServidorCentral.IsLoaded) _ProcesarDocumentosAlEnviarAlServidorCentral.Load();
                return _ProcesarDocumentosAlEnviarAlServidorCentral;
            }
        }
        CompanySetting<bool> _PausarEnvioDocumentosAlServidorEnPOS;
        public CompanySetting<bool> PausarEnvioDocumentosAlServidorEnPOS
        {
            get
            {
                if (!_PausarEnvioDocumentosAlServidorEnPOS.IsLoaded) _PausarEnvioDocumentosAlServidorEnPOS.Load();
                return _PausarEnvioDocumentosAlServidorEnPOS;
            }
        }

        /// <summary>
        /// The field name differs from the property ImpPesoTotalPOS that exposes it.
        /// </summary>
        CompanySetting<bool> _ImpPesoTotalEnPOS;
        public CompanySetting<bool> ImpPesoTotalPOS
        {
            get
            {
                // Like the other getters, this checks IsLoaded before calling Load, so repeated
                // reads skip Load once the setting reports itself loaded.
                if (!_ImpPesoTotalEnPOS.IsLoaded) _ImpPesoTotalEnPOS.Load();
                return _ImpPesoTotalEnPOS;
            }
        }

        /// <summary>
        /// Holds a decimal setting with a default of 1.
        /// </summary>
        CompanySetting<decimal> _CantDefectoPOS;
        public CompanySetting<decimal> CantDefectoPOS
        {
            get
            {
                if (!_CantDefectoPOS.IsLoaded) _CantDefectoPOS.Load();
                return _CantDefectoPOS;
            }
        }

        CompanySetting<bool> _PuedeBuscarPorCodigo;
        public CompanySetting<bool> PuedeBuscarPorCodigo
        {
            get
            {
                if (!_PuedeBuscarPorCodigo.IsLoaded) _PuedeBuscarPorCodigo.Load();
                return _PuedeBuscarPorCodigo;
            }
        }

        CompanySetting<bool> _PermitirAdicionarCantidades;
        public CompanySetting<bool> PermitirAdicionarCantidades
        {
            get
            {
                if (!_PermitirAdicionarCantidades.IsLoaded) _PermitirAdicionarCantidades.Load();
                return _PermitirAdicionarCantidades;
            }
        }

        CompanySetting<bool> _PermitirCambiarPresentacion;
        public CompanySetting<bool> PermitirCambiarPresentacion
        {
            get
            {
                if (!_PermitirCambiarPresentacion.IsLoaded) _PermitirCambiarPresentacion.Load();
                return _PermitirCambiarPresentacion;
            }
        }

        /// <summary>
        /// The field starts with a lowercase letter, unlike most fields here, but the property and
        /// the key both use EmitirDocumentosPOSComoElectronicos.
        /// </summary>
        CompanySetting<bool> _emitirDocumentosPOSComoElectronicos;
        public CompanySetting<bool> EmitirDocumentosPOSComoElectronicos
        {
            get
            {
                if (!_emitirDocumentosPOSComoElectronicos.IsLoaded) _emitirDocumentosPOSComoElectronicos.Load();
                return _emitirDocumentosPOSComoElectronicos;
            }
        }

        CompanySetting<bool> _MostrarSeccionTiqueteIngresarDatosClientePromoSorteo;
        public CompanySetting<bool> MostrarSeccionTiqueteIngresarDatosClientePromoSorteo
        {
            get
            {
                if (!_MostrarSeccionTiqueteIngresarDatosClientePromoSorteo.IsLoaded) _MostrarSeccionTiqueteIngresarDatosClientePromoSorteo.Load();
                return _MostrarSeccionTiqueteIngresarDatosClientePromoSorteo;
            }
        }

        CompanySetting<bool> _emitirFacturasPOSElectronicasAutomaticamente;
        public CompanySetting<bool> EmitirFacturasPOSElectronicasAutomaticamente
        {
            get
            {
                if (!_emitirFacturasPOSElectronicasAutomaticamente.IsLoaded) _emitirFacturasPOSElectronicasAutomaticamente.Load();
                return _emitirFacturasPOSElectronicasAutomaticamente;
            }
        }

        /// <summary>
        /// Holds a bool setting with a default of true, unlike the setting declared just before it,
        /// which defaults to false.
        /// </summary>
        CompanySetting<bool> _emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs;
        public CompanySetting<bool> EmitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs
        {
            get
            {
                if (!_emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs.IsLoaded) _emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs.Load();
                return _emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs;
            }
        }

        CompanySetting<bool> _ActivarPromosEnPOS;
        public CompanySetting<bool> ActivarPromosEnPOS
        {
            get
            {
                if (!_ActivarPromosEnPOS.IsLoaded) _ActivarPromosEnPOS.Load();
                return _ActivarPromosEnPOS;
            }
        }

        CompanySetting<bool> _PermitirDtoPromosYDtoManualEnPOS;
        public CompanySetting<bool> PermitirDtoPromosYDtoManualEnPOS
        {
            get
            {
                if (!_PermitirDtoPromosYDtoManualEnPOS.IsLoaded) _PermitirDtoPromosYDtoManualEnPOS.Load();
                return _PermitirDtoPromosYDtoManualEnPOS;
            }
        }

        /// <summary>
        /// Holds a string setting with a null default.
        /// </summary>
        CompanySetting<string> _CajaPOSDePrueba;
        public CompanySetting<string> CajaPOSDePrueba
        {
            // This getter follows the same load-if-needed pattern as the others, written in
            // compact form.
            get { if (!_CajaPOSDePrueba.IsLoaded) _CajaPOSDePrueba.Load(); 
            return _CajaPOSDePrueba; }
        }

        /// <summary>
        /// Holds a string setting with a null default.
        /// </summary>
        CompanySetting<string> _ClaveCajonMonedero;
        public CompanySetting<string> ClaveCajonMonedero
        {
            get { if (!_ClaveCajonMonedero.IsLoaded) _ClaveCajonMonedero.Load(); 
            return _ClaveCajonMonedero; }
        }

        /// <summary>
        /// Holds a bool setting with a default of false; it is the last of the settings created in
        /// the constructor.
        /// </summary>
        CompanySetting<bool> _SoloArtsActivosEnBuscadorPOS;
        public CompanySetting<bool> SoloArtsActivosEnBuscadorPOS
        {
            get
            {
                // Calls Load only when IsLoaded is false, then returns the shared setting object.
                if (!_SoloArtsActivosEnBuscadorPOS.IsLoaded) _SoloArtsActivosEnBuscadorPOS.Load();
                return _SoloArtsActivosEnBuscadorPOS;
            }
        }
        #endregion

    }
}
