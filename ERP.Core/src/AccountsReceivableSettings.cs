/*
 * Groups six accounts-receivable company settings on top of CompanySettingsGroup. The constructor
 * registers each setting through CreateSetting, which adds it to the base Settings set. A setting
 * is marked loaded at once when the supplied dictionary already holds its name and the group is
 * not deferred. The closing LoadAllSettings call then fills in the rest with one batched read. A
 * deferred group skips that read, and each property getter loads its own setting on first access.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Settings;
using Fennetix.Common.Serialization;
using ERP.Entities;
using System.Collections.Generic;

namespace ERP.Core
{
    /// <summary>
    /// Same pattern as the accounting settings: defaults here, one batched load in the constructor
    /// unless deferred.
    /// </summary>
    public class AccountsReceivableSettings : CompanySettingsGroup
    {
        /// <summary>
        /// Each field is the same instance that CreateSetting puts in the base Settings set, so a
        /// value loaded by LoadAllSettings is the one the getter later returns.
        /// </summary>
        private CompanySetting<bool> _JustificaPagoAbonado;
        private CompanySetting<bool> _ValidarPagoACarteraConMasEdad;
        private CompanySetting<string> _ConfigDeterioroCartera;
        private CompanySetting<bool> _RecalcularFechaVencimientoConFechaEntrega;
        private CompanySetting<decimal> _CxcRecaudoInteresMoraPorcen;
        private CompanySetting<string> _CxcRecaIngresoInteresMoraCuentaID;

        /// <summary>
        /// The base constructor stores serializedCurrentValues and deferredLoad, and the same
        /// values are passed on to each CreateSetting call below.
        /// </summary>
        public AccountsReceivableSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) 
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            _JustificaPagoAbonado = this.CreateSetting<bool>("JustificaPagoAbonado", false, UOW, serializedCurrentValues);
            // Defaults to true; a name found neither in the preloaded dictionary nor in the
            // database gets this default.
            _ValidarPagoACarteraConMasEdad = this.CreateSetting<bool>("ValidarPagoACarteraConMasEdad", true, UOW, serializedCurrentValues);
            _ConfigDeterioroCartera = this.CreateSetting<string>("ConfigDeterioroCartera", null, UOW, serializedCurrentValues);
            _RecalcularFechaVencimientoConFechaEntrega = this.CreateSetting<bool>("RecalcularFechaVencimientoConFechaEntrega", true, UOW, serializedCurrentValues);
            // Stored as a decimal; the default 0 means no default-interest percentage is
            // configured.
            _CxcRecaudoInteresMoraPorcen = this.CreateSetting<decimal>("CxcRecaudoInteresMoraPorcen", 0, UOW, serializedCurrentValues);
            // Defaults to null, like ConfigDeterioroCartera, so callers get null when nothing is
            // stored for it.
            _CxcRecaIngresoInteresMoraCuentaID = this.CreateSetting<string>("CxcRecaIngresoInteresMoraCuentaID", null, UOW, serializedCurrentValues);

            // Must run after every CreateSetting call, because it only loads settings already in
            // the Settings set. It returns at once when the group is deferred or when every
            // setting came preloaded.
            LoadAllSettings();
        }

        public CompanySetting<bool> JustificaPagoAbonado
        {
            get
            {
                // After an eager construction every setting is already loaded, so this branch only
                // runs in a deferred group.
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
    }

}
