/*
 * Holds the accounts-receivable company settings and follows the same lifecycle as the other
 * settings groups. The constructor registers six typed settings with the base group, then calls
 * LoadAllSettings. Each property loads its setting on first access if it is still unloaded, then
 * returns it.
 */
using Fennetix.Common.Data.Core;
using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

namespace ERP.Core.Mobile
{
    public class AccountsReceivableSettings: CompanySettingsGroup
    {
        #region <Constructor>

        /// <summary>
        /// serializedCurrentValues maps setting names to stored XML or JSON strings. Any name
        /// present is deserialized from that dictionary instead of queried, and deferredLoad set to
        /// true postpones reads until a property is first used.
        /// </summary>
        public AccountsReceivableSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            _JustificaPagoAbonado = CreateSetting("JustificaPagoAbonado", false, UOW, serializedCurrentValues);
            _ValidarPagoACarteraConMasEdad = CreateSetting("ValidarPagoACarteraConMasEdad", true, UOW, serializedCurrentValues);
            _ConfigDeterioroCartera = CreateSetting<string>("ConfigDeterioroCartera", null, UOW, serializedCurrentValues);
            _RecalcularFechaVencimientoConFechaEntrega = CreateSetting("RecalcularFechaVencimientoConFechaEntrega", true, UOW, serializedCurrentValues);
            // The 0m literal makes T decimal to match the field. A plain 0 would infer int and
            // would not compile against CompanySetting<decimal>.
            _CxcRecaudoInteresMoraPorcen = CreateSetting("CxcRecaudoInteresMoraPorcen", 0m, UOW, serializedCurrentValues);
            _CxcRecaIngresoInteresMoraCuentaID = CreateSetting<string>("CxcRecaIngresoInteresMoraCuentaID", null, UOW, serializedCurrentValues);

            // This is called last so that every setting above is already in Settings. When no
            // serialized dictionary was given, the missing values are fetched with one paramconfig
            // query covering all names.
            LoadAllSettings();
        }

        #endregion </Constructor>

        #region <Configuraciones>

        private CompanySetting<bool> _JustificaPagoAbonado;

        private CompanySetting<bool> _ValidarPagoACarteraConMasEdad;

        private CompanySetting<string> _ConfigDeterioroCartera;

        private CompanySetting<bool> _RecalcularFechaVencimientoConFechaEntrega;

        private CompanySetting<decimal> _CxcRecaudoInteresMoraPorcen;

        private CompanySetting<string> _CxcRecaIngresoInteresMoraCuentaID;

        #endregion </Configuraciones>

        #region <Properties>

        /// <summary>
        /// Returning the setting object rather than its Value lets callers read, change, Save or
        /// Reset it. Load runs here only while IsLoaded is false.
        /// </summary>
        public CompanySetting<bool> JustificaPagoAbonado
        {
            get
            {
                if (!_JustificaPagoAbonado.IsLoaded)
                {
                    _JustificaPagoAbonado.Load();
                }
                return _JustificaPagoAbonado;
            }
        }

        public CompanySetting<bool> ValidarPagoACarteraConMasEdad
        {
            get
            {
                if (!_ValidarPagoACarteraConMasEdad.IsLoaded)
                {
                    _ValidarPagoACarteraConMasEdad.Load();
                }
                return _ValidarPagoACarteraConMasEdad;
            }
        }

        public CompanySetting<string> ConfigDeterioroCartera
        {
            get
            {
                if (!_ConfigDeterioroCartera.IsLoaded)
                {
                    _ConfigDeterioroCartera.Load();
                }
                return _ConfigDeterioroCartera;
            }
        }

        public CompanySetting<bool> RecalcularFechaVencimientoConFechaEntrega
        {
            get
            {
                if (!_RecalcularFechaVencimientoConFechaEntrega.IsLoaded)
                {
                    _RecalcularFechaVencimientoConFechaEntrega.Load();
                }
                return _RecalcularFechaVencimientoConFechaEntrega;
            }
        }

        /// <summary>
        /// With no stored row, the value is the 0m default.
        /// </summary>
        public CompanySetting<decimal> CxcRecaudoInteresMoraPorcen
        {
            get
            {
                if (!_CxcRecaudoInteresMoraPorcen.IsLoaded)
                {
                    _CxcRecaudoInteresMoraPorcen.Load();
                }
                return _CxcRecaudoInteresMoraPorcen;
            }
        }

        public CompanySetting<string> CxcRecaIngresoInteresMoraCuentaID
        {
            get
            {
                if (!_CxcRecaIngresoInteresMoraCuentaID.IsLoaded)
                {
                    _CxcRecaIngresoInteresMoraCuentaID.Load();
                }
                return _CxcRecaIngresoInteresMoraCuentaID;
            }
        }
        #endregion </Properties>
    }
}
