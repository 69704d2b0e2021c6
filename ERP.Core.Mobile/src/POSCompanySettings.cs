/*
 * Groups POS company settings into one object built on CompanySettingsGroup. The constructor
 * creates each CompanySetting field with CreateSetting, which gets a key taken from nameof of the
 * matching public property, a typed default, the unit of work and the optional serialized values,
 * and then calls LoadAllSettings. Each public property is a lazy accessor: it calls Load on its
 * field when IsLoaded is false and then returns that field. Callers therefore get loaded setting
 * objects whichever way the base class handled loading at construction.
 */
using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

#nullable disable
namespace ERP.Core.Mobile
{
    /// <summary>
    /// Every public member is a CompanySetting wrapper rather than a raw value, so callers read or
    /// change values through the setting objects this group returns.
    /// </summary>
    public class POSCompanySettings : CompanySettingsGroup
    {
        /// <summary>
        /// Backing fields are assigned only in the constructor and are read only through the
        /// matching property getter, which loads them on demand.
        /// </summary>
        private CompanySetting<int> _AnchoCampoDetalleTiquete;
        private CompanySetting<bool> _PuedeModificarVrunitEnPOS;
        private CompanySetting<string> _ClaveParaCandadoPOS;
        private CompanySetting<bool> _UsarCandadoPOS;
        private CompanySetting<bool> _MostrarCostoEnBuscadorArt;
        private CompanySetting<bool> _ImputacionHabilitadaPOS;
        private CompanySetting<bool> _MostrarExistenciasEnBuscadorArtPOS;
        private CompanySetting<bool> _CalcPromosAlGuardar;
        private CompanySetting<bool> _ImprimeSoftwareEnPos;
        private CompanySetting<bool> _ProcesarBarrasConPeso;
        private CompanySetting<string> _FormatoBarrasConPeso;
        private CompanySetting<bool> _ProcesarDocumentosAlEnviarAlServidorCentral;
        private CompanySetting<bool> _PausarEnvioDocumentosAlServidorEnPOS;
        private CompanySetting<bool> _ImpPesoTotalEnPOS;
        private CompanySetting<decimal> _CantDefectoPOS;
        private CompanySetting<bool> _PuedeBuscarPorCodigo;
        private CompanySetting<bool> _PermitirAdicionarCantidades;
        private CompanySetting<bool> _PermitirCambiarPresentacion;
        private CompanySetting<bool> _emitirDocumentosPOSComoElectronicos;
        private CompanySetting<bool> _MostrarSeccionTiqueteIngresarDatosClientePromoSorteo;
        private CompanySetting<bool> _emitirFacturasPOSElectronicasAutomaticamente;
        private CompanySetting<bool> _emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs;
        private CompanySetting<bool> _ActivarPromosEnPOS;
        private CompanySetting<bool> _PermitirDtoPromosYDtoManualEnPOS;
        private CompanySetting<string> _CajaPOSDePrueba;
        private CompanySetting<string> _ClaveCajonMonedero;
        private CompanySetting<bool> _SoloArtsActivosEnBuscadorPOS;



        #region Propiedades Públicas

        /// <summary>
        /// The base constructor receives uow, serializedCurrentValues and deferredLoad and runs
        /// before this body, so anything it does happens before any setting field below exists.
        /// </summary>
        public POSCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // Each key is nameof the public property, so renaming a property changes the key the
            // setting is created under. The default's type fixes T for CreateSetting: 40 makes
            // this an int setting.
            _AnchoCampoDetalleTiquete = CreateSetting(nameof(AnchoCampoDetalleTiquete),40,UOW, serializedCurrentValues);
            _PuedeModificarVrunitEnPOS = CreateSetting(nameof(PuedeModificarVrunitEnPOS), false, UOW, serializedCurrentValues);
            _ClaveParaCandadoPOS = CreateSetting(nameof(ClaveParaCandadoPOS), "..", UOW, serializedCurrentValues);
            _UsarCandadoPOS = CreateSetting(nameof(UsarCandadoPOS), true, UOW, serializedCurrentValues);
            _MostrarCostoEnBuscadorArt = CreateSetting(nameof(MostrarCostoEnBuscadorArt), false, UOW, serializedCurrentValues);
            _ImputacionHabilitadaPOS = CreateSetting(nameof(ImputacionHabilitadaPOS), true, UOW, serializedCurrentValues);
            _MostrarExistenciasEnBuscadorArtPOS = CreateSetting(nameof(MostrarExistenciasEnBuscadorArtPOS), false, UOW, serializedCurrentValues);
            _CalcPromosAlGuardar = CreateSetting(nameof(CalcPromosAlGuardar), false, UOW, serializedCurrentValues);
            _ImprimeSoftwareEnPos = CreateSetting(nameof(ImprimeSoftwareEnPos), false, UOW, serializedCurrentValues);
            _ProcesarBarrasConPeso = CreateSetting(nameof(ProcesarBarrasConPeso), false, UOW, serializedCurrentValues);
            // The default is the literal pattern string exactly as written; nothing here parses or
            // checks it.
            _FormatoBarrasConPeso = CreateSetting(nameof(FormatoBarrasConPeso), "20CCCCCPPPPP", UOW, serializedCurrentValues);
            _ActivarPromosEnPOS = CreateSetting(nameof(ActivarPromosEnPOS), false, UOW, serializedCurrentValues);
            _PermitirDtoPromosYDtoManualEnPOS = CreateSetting(nameof(PermitirDtoPromosYDtoManualEnPOS), false, UOW, serializedCurrentValues);
            // The explicit string type argument is required because a bare null gives the compiler
            // no type from which to infer T. Under #nullable disable this null default raises no
            // warning.
            _CajaPOSDePrueba = CreateSetting<string>(nameof(CajaPOSDePrueba), null, UOW, serializedCurrentValues);
            _ClaveCajonMonedero = CreateSetting<string>(nameof(ClaveCajonMonedero), null, UOW, serializedCurrentValues);
            _SoloArtsActivosEnBuscadorPOS = CreateSetting(nameof(SoloArtsActivosEnBuscadorPOS), false, UOW, serializedCurrentValues);
            _ProcesarDocumentosAlEnviarAlServidorCentral = CreateSetting(nameof(ProcesarDocumentosAlEnviarAlServidorCentral), true, UOW, serializedCurrentValues);
            _PausarEnvioDocumentosAlServidorEnPOS = CreateSetting(nameof(PausarEnvioDocumentosAlServidorEnPOS), false, UOW, serializedCurrentValues);
            // The key is the property name ImpPesoTotalPOS, which differs from this field's name,
            // _ImpPesoTotalEnPOS.
            _ImpPesoTotalEnPOS = CreateSetting(nameof(ImpPesoTotalPOS), false, UOW, serializedCurrentValues);
            // The m suffix makes the default a decimal, so inference picks decimal for T to match
            // the field. A plain 1 would make T int.
            _CantDefectoPOS = CreateSetting(nameof(CantDefectoPOS), 1m, UOW, serializedCurrentValues);
            _PuedeBuscarPorCodigo = CreateSetting(nameof(PuedeBuscarPorCodigo), true, UOW, serializedCurrentValues);
            _PermitirAdicionarCantidades = CreateSetting(nameof(PermitirAdicionarCantidades), true, UOW, serializedCurrentValues);
            _PermitirCambiarPresentacion = CreateSetting(nameof(PermitirCambiarPresentacion), true, UOW, serializedCurrentValues);
            _MostrarSeccionTiqueteIngresarDatosClientePromoSorteo = CreateSetting(nameof(MostrarSeccionTiqueteIngresarDatosClientePromoSorteo), false, UOW, serializedCurrentValues);
            _emitirDocumentosPOSComoElectronicos = CreateSetting(nameof(EmitirDocumentosPOSComoElectronicos), false, UOW, serializedCurrentValues);
            _emitirFacturasPOSElectronicasAutomaticamente = CreateSetting(nameof(EmitirFacturasPOSElectronicasAutomaticamente), false, UOW, SerializedCurrentValues);
            _emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs = CreateSetting(nameof(EmitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs), true, UOW, SerializedCurrentValues);
            // This runs last, after all 27 fields above have been assigned. The getters still
            // check IsLoaded, so any setting not loaded by the time it is read is loaded on first
            // access.
            LoadAllSettings();
        }

        /// <summary>
        /// This accessor loads the setting on the first read that finds IsLoaded false, then
        /// returns the field; later reads skip Load while IsLoaded stays true. Every property below
        /// has this same check-then-return shape. Default here is 40.
        /// </summary>
        public CompanySetting<int> AnchoCampoDetalleTiquete
        {
            get
            {
                if (!_AnchoCampoDetalleTiquete.IsLoaded)
                {
                    _AnchoCampoDetalleTiquete.Load();
                }

                return _AnchoCampoDetalleTiquete;
            }
        }

        /// <summary>
        /// Bool setting whose constructor default is false, the default used by most bool settings
        /// in this group.
        /// </summary>
        public CompanySetting<bool> PuedeModificarVrunitEnPOS
        {
            get
            {
                if (!_PuedeModificarVrunitEnPOS.IsLoaded)
                {
                    _PuedeModificarVrunitEnPOS.Load();
                }

                return _PuedeModificarVrunitEnPOS;
            }
        }

        /// <summary>
        /// String setting whose constructor default is the two-character literal given in the
        /// constructor.
        /// </summary>
        public CompanySetting<string> ClaveParaCandadoPOS
        {
            get
            {
                if (!_ClaveParaCandadoPOS.IsLoaded)
                {
                    _ClaveParaCandadoPOS.Load();
                }

                return _ClaveParaCandadoPOS;
            }
        }

        /// <summary>
        /// Bool setting that defaults to true, one of the seven bool settings here that start true.
        /// </summary>
        public CompanySetting<bool> UsarCandadoPOS
        {
            get
            {
                if (!_UsarCandadoPOS.IsLoaded)
                {
                    _UsarCandadoPOS.Load();
                }

                return _UsarCandadoPOS;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false.
        /// </summary>
        public CompanySetting<bool> MostrarCostoEnBuscadorArt
        {
            get
            {
                if (!_MostrarCostoEnBuscadorArt.IsLoaded)
                {
                    _MostrarCostoEnBuscadorArt.Load();
                }

                return _MostrarCostoEnBuscadorArt;
            }
        }

        /// <summary>
        /// Bool setting defaulting to true.
        /// </summary>
        public CompanySetting<bool> ImputacionHabilitadaPOS
        {
            get
            {
                if (!_ImputacionHabilitadaPOS.IsLoaded)
                {
                    _ImputacionHabilitadaPOS.Load();
                }

                return _ImputacionHabilitadaPOS;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false.
        /// </summary>
        public CompanySetting<bool> MostrarExistenciasEnBuscadorArtPOS
        {
            get
            {
                if (!_MostrarExistenciasEnBuscadorArtPOS.IsLoaded)
                {
                    _MostrarExistenciasEnBuscadorArtPOS.Load();
                }

                return _MostrarExistenciasEnBuscadorArtPOS;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false.
        /// </summary>
        public CompanySetting<bool> CalcPromosAlGuardar
        {

            get
            {
                if (!_CalcPromosAlGuardar.IsLoaded)
                {
                    _CalcPromosAlGuardar.Load();
                }

                return _CalcPromosAlGuardar;

            }
        }

        /// <summary>
        /// Bool setting defaulting to false. The property name is cased Pos, and that exact
        /// spelling is its key.
        /// </summary>
        public CompanySetting<bool> ImprimeSoftwareEnPos
        {
            get
            {

                if (!_ImprimeSoftwareEnPos.IsLoaded)
                {
                    _ImprimeSoftwareEnPos.Load();
                }

                return _ImprimeSoftwareEnPos;

            }
        }

        /// <summary>
        /// Bool setting defaulting to false. It is created just before FormatoBarrasConPeso, whose
        /// pattern string is a separate setting.
        /// </summary>
        public CompanySetting<bool> ProcesarBarrasConPeso
        {

            get
            {
                if (!_ProcesarBarrasConPeso.IsLoaded)
                {
                    _ProcesarBarrasConPeso.Load();
                }

                return _ProcesarBarrasConPeso;
            }
        }

        /// <summary>
        /// String setting whose default is the literal pattern passed in the constructor. The
        /// getter returns it unchanged, with no format checking.
        /// </summary>
        public CompanySetting<string> FormatoBarrasConPeso
        {


            get
            {
                if (!_FormatoBarrasConPeso.IsLoaded)
                {
                    _FormatoBarrasConPeso.Load();
                }

                return _FormatoBarrasConPeso;

            }
        }

        /// <summary>
        /// Bool setting defaulting to true.
        /// </summary>
        public CompanySetting<bool> ProcesarDocumentosAlEnviarAlServidorCentral
        {
            get
            {
                if (!_ProcesarDocumentosAlEnviarAlServidorCentral.IsLoaded)
                {
                    _ProcesarDocumentosAlEnviarAlServidorCentral.Load();
                }

                return _ProcesarDocumentosAlEnviarAlServidorCentral;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false.
        /// </summary>
        public CompanySetting<bool> PausarEnvioDocumentosAlServidorEnPOS
        {
            get
            {
                if (!_PausarEnvioDocumentosAlServidorEnPOS.IsLoaded)
                {
                    _PausarEnvioDocumentosAlServidorEnPOS.Load();
                }

                return _PausarEnvioDocumentosAlServidorEnPOS;
            }
        }

        /// <summary>
        /// The property is named ImpPesoTotalPOS but reads _ImpPesoTotalEnPOS. Its key follows the
        /// property name, and its default is false.
        /// </summary>
        public CompanySetting<bool> ImpPesoTotalPOS
        {
            get
            {
                if (!_ImpPesoTotalEnPOS.IsLoaded)
                {
                    _ImpPesoTotalEnPOS.Load();
                }

                return _ImpPesoTotalEnPOS;
            }
        }

        /// <summary>
        /// Decimal setting whose default is 1, written as 1m in the constructor so its type is
        /// decimal rather than int.
        /// </summary>
        public CompanySetting<decimal> CantDefectoPOS
        {
            get
            {
                if (!_CantDefectoPOS.IsLoaded)
                {
                    _CantDefectoPOS.Load();
                }

                return _CantDefectoPOS;
            }
        }

        /// <summary>
        /// Bool setting defaulting to true.
        /// </summary>
        public CompanySetting<bool> PuedeBuscarPorCodigo
        {
            get
            {
                if (!_PuedeBuscarPorCodigo.IsLoaded)
                {
                    _PuedeBuscarPorCodigo.Load();
                }

                return _PuedeBuscarPorCodigo;
            }
        }

        /// <summary>
        /// Bool setting defaulting to true.
        /// </summary>
        public CompanySetting<bool> PermitirAdicionarCantidades
        {
            get
            {
                if (!_PermitirAdicionarCantidades.IsLoaded)
                {
                    _PermitirAdicionarCantidades.Load();
                }

                return _PermitirAdicionarCantidades;
            }
        }

        /// <summary>
        /// Bool setting defaulting to true.
        /// </summary>
        public CompanySetting<bool> PermitirCambiarPresentacion
        {
            get
            {
                if (!_PermitirCambiarPresentacion.IsLoaded)
                {
                    _PermitirCambiarPresentacion.Load();
                }

                return _PermitirCambiarPresentacion;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false. Its backing field starts with a lowercase letter, but
        /// the key comes from this property's name.
        /// </summary>
        public CompanySetting<bool> EmitirDocumentosPOSComoElectronicos
        {
            get
            {
                if (!_emitirDocumentosPOSComoElectronicos.IsLoaded)
                {
                    _emitirDocumentosPOSComoElectronicos.Load();
                }

                return _emitirDocumentosPOSComoElectronicos;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false.
        /// </summary>
        public CompanySetting<bool> MostrarSeccionTiqueteIngresarDatosClientePromoSorteo
        {
            get
            {
                if (!_MostrarSeccionTiqueteIngresarDatosClientePromoSorteo.IsLoaded)
                {
                    _MostrarSeccionTiqueteIngresarDatosClientePromoSorteo.Load();
                }

                return _MostrarSeccionTiqueteIngresarDatosClientePromoSorteo;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false, while the related ConMonitorDeDocs setting below
        /// defaults to true.
        /// </summary>
        public CompanySetting<bool> EmitirFacturasPOSElectronicasAutomaticamente
        {
            get
            {
                if (!_emitirFacturasPOSElectronicasAutomaticamente.IsLoaded)
                {
                    _emitirFacturasPOSElectronicasAutomaticamente.Load();
                }

                return _emitirFacturasPOSElectronicasAutomaticamente;
            }
        }

        /// <summary>
        /// Bool setting defaulting to true. Its key is this full property name.
        /// </summary>
        public CompanySetting<bool> EmitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs
        {
            get
            {
                if (!_emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs.IsLoaded)
                {
                    _emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs.Load();
                }

                return _emitirFacturasPOSElectronicasAutomaticamenteConMonitorDeDocs;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false.
        /// </summary>
        public CompanySetting<bool> ActivarPromosEnPOS
        {
            get
            {
                if (!_ActivarPromosEnPOS.IsLoaded)
                {
                    _ActivarPromosEnPOS.Load();
                }

                return _ActivarPromosEnPOS;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false.
        /// </summary>
        public CompanySetting<bool> PermitirDtoPromosYDtoManualEnPOS
        {
            get
            {
                if (!_PermitirDtoPromosYDtoManualEnPOS.IsLoaded)
                {
                    _PermitirDtoPromosYDtoManualEnPOS.Load();
                }

                return _PermitirDtoPromosYDtoManualEnPOS;
            }
        }

        /// <summary>
        /// String setting whose constructor default is null, so code reading its value must allow
        /// for null unless loading supplies another value.
        /// </summary>
        public CompanySetting<string> CajaPOSDePrueba
        {
            get
            {
                if (!_CajaPOSDePrueba.IsLoaded)
                {
                    _CajaPOSDePrueba.Load();
                }

                return _CajaPOSDePrueba;
            }
        }

        /// <summary>
        /// String setting that also defaults to null, so the same null handling applies when its
        /// value is read.
        /// </summary>
        public CompanySetting<string> ClaveCajonMonedero
        {
            get
            {
                if (!_ClaveCajonMonedero.IsLoaded)
                {
                    _ClaveCajonMonedero.Load();
                }

                return _ClaveCajonMonedero;
            }
        }

        /// <summary>
        /// Bool setting defaulting to false. It is the last setting in the group, and its getter
        /// follows the same lazy-load shape as the others.
        /// </summary>
        public CompanySetting<bool> SoloArtsActivosEnBuscadorPOS
        {
            get
            {
                if (!_SoloArtsActivosEnBuscadorPOS.IsLoaded)
                {
                    _SoloArtsActivosEnBuscadorPOS.Load();
                }

                return _SoloArtsActivosEnBuscadorPOS;
            }
        }

        #endregion
    }
}
