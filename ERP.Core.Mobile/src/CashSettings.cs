/*
 * Groups eleven cash-receipt and cash-count company settings into one object built on
 * CompanySettingsGroup. The constructor hands the unit of work, the optional serialized values and
 * the deferredLoad flag to the base constructor. It then creates each CompanySetting<T> through
 * the base CreateSetting, using a key string and a default value, and finally calls
 * LoadAllSettings. Each public property is a lazy accessor: when its setting reports IsLoaded as
 * false, it calls Load first, then returns the CompanySetting<T> field itself rather than a bare
 * value.
 */
using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

namespace ERP.Core.Mobile
{
    public class CashSettings : CompanySettingsGroup
    {
        /// <summary>
        /// Every field here is assigned only in the constructor body, which runs after the base
        /// constructor, so any code that runs inside the base constructor still sees these fields
        /// as null.
        /// </summary>
        private CompanySetting<bool> _NumExternoReqReciboCaja;
        private CompanySetting<bool> _PermitirDescuentoManualReciboCaja;
        private CompanySetting<bool> _PermitirAplicarSolamenteLosDescuentosPorEscalas;
        private CompanySetting<decimal> _MaximoDescuentoManualPermitidoReciboCaja;
        private CompanySetting<bool> _SincronizarRecaudosEnElCentroMovilidadConFechaServidor;
        private CompanySetting<decimal> _VrRecogidaDinero;
        private CompanySetting<string> _CuentaDescuadreSobrante;
        private CompanySetting<string> _CuentaDescuadreFaltante;
        private CompanySetting<string> _TipoDocDescuadreFaltante;
        private CompanySetting<string> _TipoDocDescuadreSobrante;
        private CompanySetting<bool> _RealizarArqueoCajaDesdeEmpresarial;
        /// <summary>
        /// serializedCurrentValues defaults to null. It is passed unchanged to the base and to
        /// every CreateSetting call, so handling a null dictionary or a missing key is left to
        /// CreateSetting and the base class.
        /// </summary>
        public CashSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            _NumExternoReqReciboCaja = CreateSetting("NumExternoReqReciboCaja", false, uow, serializedCurrentValues);
            // This is the only cash setting created with true as its default; every other bool
            // setting in this group starts from false.
            _PermitirDescuentoManualReciboCaja = CreateSetting("PermitirDescuentoManualReciboCaja", true, uow, serializedCurrentValues);
            _PermitirAplicarSolamenteLosDescuentosPorEscalas = CreateSetting("PermitirAplicarSolamenteLosDescuentosPorEscalas", false, uow, serializedCurrentValues);
            // 0M is a decimal literal, so CreateSetting infers T as decimal and the result fits
            // the CompanySetting<decimal> field. A plain 0 would infer int, and the assignment
            // would no longer compile.
            _MaximoDescuentoManualPermitidoReciboCaja = CreateSetting("MaximoDescuentoManualPermitidoReciboCaja", 0M, uow, serializedCurrentValues);
            _SincronizarRecaudosEnElCentroMovilidadConFechaServidor = CreateSetting("SincronizarRecaudosEnElCentroMovilidadConFechaServidor", false, uow, serializedCurrentValues);
            // From this line on, the base UOW member is passed as the unit of work instead of the
            // uow constructor parameter used in the calls above.
            _VrRecogidaDinero = CreateSetting("VrRecogidaDinero", 0M, UOW, serializedCurrentValues);
            // A null default gives C# nothing to infer T from, so the <string> type argument must
            // be written out for these four account and document-type settings.
            _CuentaDescuadreFaltante = CreateSetting<string>("CuentaDescuadreFaltante", null, UOW, serializedCurrentValues);
            _CuentaDescuadreSobrante = CreateSetting<string>("CuentaDescuadreSobrante", null, UOW, serializedCurrentValues);
            _TipoDocDescuadreFaltante = CreateSetting<string>("TipoDocDescuadreFaltante", null, UOW, serializedCurrentValues);
            _TipoDocDescuadreSobrante = CreateSetting<string>("TipoDocDescuadreSobrante", null, UOW, serializedCurrentValues);
            _RealizarArqueoCajaDesdeEmpresarial = CreateSetting("RealizarArqueoCajaDesdeEmpresarial", false, UOW, serializedCurrentValues);
            // LoadAllSettings is called only after every CreateSetting call has run, so each
            // setting created above already exists and is assigned to its field when it runs.
            LoadAllSettings();
        }
        public CompanySetting<bool> NumExternoReqReciboCaja
        {
            // Lazy load: IsLoaded is checked on every read, and Load is called only while it is
            // false. A setting that the constructor's load pass left unloaded is therefore loaded
            // on its first read.
            get
            {
                if (!_NumExternoReqReciboCaja.IsLoaded) _NumExternoReqReciboCaja.Load();
                return _NumExternoReqReciboCaja;
            }
        }
        public CompanySetting<bool> PermitirDescuentoManualReciboCaja
        {
            get
            {
                if (!_PermitirDescuentoManualReciboCaja.IsLoaded) _PermitirDescuentoManualReciboCaja.Load();
                return _PermitirDescuentoManualReciboCaja;
            }
        }
        public CompanySetting<bool> PermitirAplicarSolamenteLosDescuentosPorEscalas
        {
            get
            {
                if (!_PermitirAplicarSolamenteLosDescuentosPorEscalas.IsLoaded) _PermitirAplicarSolamenteLosDescuentosPorEscalas.Load();
                return _PermitirAplicarSolamenteLosDescuentosPorEscalas;
            }
        }
        /// <summary>
        /// This decimal setting starts from 0M when it is created, and it is returned through the
        /// same lazy-load check as the bool settings.
        /// </summary>
        public CompanySetting<decimal> MaximoDescuentoManualPermitidoReciboCaja
        {
            get
            {
                if (!_MaximoDescuentoManualPermitidoReciboCaja.IsLoaded) _MaximoDescuentoManualPermitidoReciboCaja.Load();
                return _MaximoDescuentoManualPermitidoReciboCaja;
            }
        }
        public CompanySetting<bool> SincronizarRecaudosEnElCentroMovilidadConFechaServidor
        {
            get
            {
                if (!_SincronizarRecaudosEnElCentroMovilidadConFechaServidor.IsLoaded) _SincronizarRecaudosEnElCentroMovilidadConFechaServidor.Load();
                return _SincronizarRecaudosEnElCentroMovilidadConFechaServidor;
            }
        }
        public CompanySetting<decimal> VrRecogidaDinero
        {
            get
            {
                if (!_VrRecogidaDinero.IsLoaded) _VrRecogidaDinero.Load();
                return _VrRecogidaDinero;
            }
        }
        /// <summary>
        /// Sobrante and Faltante are declared in one order but created in the other order in the
        /// constructor. Only the key string given to CreateSetting links each field to its setting.
        /// </summary>
        public CompanySetting<string> CuentaDescuadreSobrante
        {
            get
            {
                if (!_CuentaDescuadreSobrante.IsLoaded) _CuentaDescuadreSobrante.Load();
                return _CuentaDescuadreSobrante;
            }
        }
        public CompanySetting<string> CuentaDescuadreFaltante
        {
            get
            {
                if (!_CuentaDescuadreFaltante.IsLoaded) _CuentaDescuadreFaltante.Load();
                return _CuentaDescuadreFaltante;
            }
        }
        public CompanySetting<string> TipoDocDescuadreFaltante
        {
            get
            {
                if (!_TipoDocDescuadreFaltante.IsLoaded) _TipoDocDescuadreFaltante.Load();
                return _TipoDocDescuadreFaltante;
            }
        }
        public CompanySetting<string> TipoDocDescuadreSobrante
        {
            get
            {
                if (!_TipoDocDescuadreSobrante.IsLoaded) _TipoDocDescuadreSobrante.Load();
                return _TipoDocDescuadreSobrante;
            }
        }
        public CompanySetting<bool> RealizarArqueoCajaDesdeEmpresarial
        {
            get
            {
                if (!_RealizarArqueoCajaDesdeEmpresarial.IsLoaded) _RealizarArqueoCajaDesdeEmpresarial.Load();
                return _RealizarArqueoCajaDesdeEmpresarial;
            }
        }
    }
}
