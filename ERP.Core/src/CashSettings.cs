/*
 * Holds eleven company settings as typed CompanySetting fields, each created once in the
 * constructor from a name string, a default value and the optional serializedCurrentValues
 * dictionary. Every public property is a lazy accessor: it checks IsLoaded on its field, calls
 * Load only when that is false, and then returns the same CompanySetting object, so repeated reads
 * reuse one instance. The constructor must assign every field before any property is read, because
 * each getter dereferences its field with no null check.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Serialization;
using ERP.DAL.Repositories;
using System.Collections.Generic;
using ERP.DAL.Core;

namespace ERP.Core
{
    public class CashSettings : CompanySettingsGroup
    {
        /// <summary>
        /// Created in the constructor with default false and read only through the property below,
        /// which loads it on demand.
        /// </summary>
        CompanySetting<bool> _NumExternoReqReciboCaja;
        public CompanySetting<bool> NumExternoReqReciboCaja 
        {
            get 
                {
                    // Load runs only while IsLoaded is false, so only the first read of an
                    // unloaded setting pays for Load, and later reads return the object as is.
                    if (!_NumExternoReqReciboCaja.IsLoaded) _NumExternoReqReciboCaja.Load();
                    return _NumExternoReqReciboCaja;
                }
        }
       

        /// <summary>
        /// Default true, the only boolean in this group whose default is enabled; the other four
        /// booleans default to false.
        /// </summary>
        CompanySetting<bool> _PermitirDescuentoManualReciboCaja;
        public CompanySetting<bool> PermitirDescuentoManualReciboCaja
        {
            get
            {
                if (!_PermitirDescuentoManualReciboCaja.IsLoaded) _PermitirDescuentoManualReciboCaja.Load();
                return _PermitirDescuentoManualReciboCaja;
            }
        }

        CompanySetting<bool> _PermitirAplicarSolamenteLosDescuentosPorEscalas;
        public CompanySetting<bool> PermitirAplicarSolamenteLosDescuentosPorEscalas
        {
            get
            {
                if (!_PermitirAplicarSolamenteLosDescuentosPorEscalas.IsLoaded) _PermitirAplicarSolamenteLosDescuentosPorEscalas.Load();
                return _PermitirAplicarSolamenteLosDescuentosPorEscalas;
            }
        }

        /// <summary>
        /// The 0m literal passed in the constructor is what makes the compiler infer decimal for
        /// this setting's type argument.
        /// </summary>
        CompanySetting<decimal> _MaximoDescuentoManualPermitidoReciboCaja;
        public CompanySetting<decimal> MaximoDescuentoManualPermitidoReciboCaja
        {
            get
            {
                if (!_MaximoDescuentoManualPermitidoReciboCaja.IsLoaded) _MaximoDescuentoManualPermitidoReciboCaja.Load();
                return _MaximoDescuentoManualPermitidoReciboCaja;
            }
        }
        CompanySetting<bool> _SincronizarRecaudosEnElCentroMovilidadConFechaServidor;
        public CompanySetting<bool> SincronizarRecaudosEnElCentroMovilidadConFechaServidor
        {
            get
            {
                if (!_SincronizarRecaudosEnElCentroMovilidadConFechaServidor.IsLoaded) _SincronizarRecaudosEnElCentroMovilidadConFechaServidor.Load();
                return _SincronizarRecaudosEnElCentroMovilidadConFechaServidor;
            }
        }

        /// <summary>
        /// Also a decimal setting with default 0m, built the same way as the one above.
        /// </summary>
        CompanySetting<decimal> _VrRecogidaDinero;
        public CompanySetting<decimal> VrRecogidaDinero
        {
            get
            {
                if (!_VrRecogidaDinero.IsLoaded)
                    _VrRecogidaDinero.Load();
                return _VrRecogidaDinero;
            }
        }

        /// <summary>
        /// The four string settings from here on default to null, so the constructor has to write
        /// CreateSetting&lt;string&gt; explicitly, because a bare null literal gives the compiler
        /// no type to infer.
        /// </summary>
        CompanySetting<string> _CuentaDescuadreSobrante;
        public CompanySetting<string> CuentaDescuadreSobrante
        {
            get
            {
                if (!_CuentaDescuadreSobrante.IsLoaded)
                    _CuentaDescuadreSobrante.Load();
                return _CuentaDescuadreSobrante;
            }
        }

        CompanySetting<string> _CuentaDescuadreFaltante;
        public CompanySetting<string> CuentaDescuadreFaltante
        {
            get
            {
                if (!_CuentaDescuadreFaltante.IsLoaded)
                    _CuentaDescuadreFaltante.Load();
                return _CuentaDescuadreFaltante;
            }
        }

        CompanySetting<string> _TipoDocDescuadreFaltante;
        public CompanySetting<string> TipoDocDescuadreFaltante
        {
            get
            {
                if (!_TipoDocDescuadreFaltante.IsLoaded)
                    _TipoDocDescuadreFaltante.Load();
                return _TipoDocDescuadreFaltante;
            }
        }

        CompanySetting<string> _TipoDocDescuadreSobrante;
        public CompanySetting<string> TipoDocDescuadreSobrante
        {
            get
            {
                if (!_TipoDocDescuadreSobrante.IsLoaded)
                    _TipoDocDescuadreSobrante.Load();
                return _TipoDocDescuadreSobrante;
            }
        }

        /// <summary>
        /// Boolean with default false, loaded on first read like the rest.
        /// </summary>
        CompanySetting<bool> _RealizarArqueoCajaDesdeEmpresarial;
        public CompanySetting<bool> RealizarArqueoCajaDesdeEmpresarial
        {
            get
            {
                if (!_RealizarArqueoCajaDesdeEmpresarial.IsLoaded)
                    _RealizarArqueoCajaDesdeEmpresarial.Load();
                return _RealizarArqueoCajaDesdeEmpresarial;
            }
        }

        /// <summary>
        /// serializedCurrentValues defaults to null and deferredLoad to false; both go to the base
        /// constructor first, and serializedCurrentValues is also passed to every CreateSetting
        /// call below.
        /// </summary>
        public CashSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // The first argument is the setting name, kept separate from the property name, so
            // renaming a property leaves this string and the setting it names unchanged.
            _NumExternoReqReciboCaja = CreateSetting("NumExternoReqReciboCaja", false, uow, serializedCurrentValues);
            _PermitirDescuentoManualReciboCaja = CreateSetting("PermitirDescuentoManualReciboCaja", true, uow, serializedCurrentValues);
            _PermitirAplicarSolamenteLosDescuentosPorEscalas = CreateSetting("PermitirAplicarSolamenteLosDescuentosPorEscalas", false, uow, serializedCurrentValues);
            _MaximoDescuentoManualPermitidoReciboCaja = CreateSetting("MaximoDescuentoManualPermitidoReciboCaja", 0m, uow, serializedCurrentValues);
            _SincronizarRecaudosEnElCentroMovilidadConFechaServidor = CreateSetting("SincronizarRecaudosEnElCentroMovilidadConFechaServidor", false, uow, serializedCurrentValues);
            _VrRecogidaDinero = CreateSetting("VrRecogidaDinero", 0m, UOW, serializedCurrentValues);
            _CuentaDescuadreFaltante = CreateSetting<string>("CuentaDescuadreFaltante", null, UOW, serializedCurrentValues);
            _CuentaDescuadreSobrante = CreateSetting<string>("CuentaDescuadreSobrante", null, UOW, serializedCurrentValues);
            _TipoDocDescuadreFaltante = CreateSetting<string>("TipoDocDescuadreFaltante", null, UOW, serializedCurrentValues);
            _TipoDocDescuadreSobrante = CreateSetting<string>("TipoDocDescuadreSobrante", null, UOW, serializedCurrentValues);
            _RealizarArqueoCajaDesdeEmpresarial = CreateSetting("RealizarArqueoCajaDesdeEmpresarial", false, UOW, serializedCurrentValues);
            // Called last, so all eleven settings created above already exist when it runs;
            // deferredLoad reaches the base class only through the base constructor, not through
            // this call.
            LoadAllSettings();
        }
    }
}
