/*
 * Groups the accounting company settings. The constructor builds one typed CompanySetting per
 * parameter through the base group's CreateSetting, which registers each one in the group's
 * Settings set. LoadAllSettings then fills every still-unloaded setting in one pass, unless the
 * group was created with deferred loading. Each property checks IsLoaded and calls Load before
 * returning its setting. DocsUsanIvaNoDescontableList builds on the DocsUsanIvaNoDescontable
 * property and caches its comma-separated value as a list.
 */
using Fennetix.Common.Data.Core;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.Mobile
{
    public class AccountingCompanySettings : CompanySettingsGroup
    {
        #region <Constantes>

        /// <summary>
        /// These public key names let callers find the settings in the serialized values dictionary
        /// given to the constructor or returned by GetSerializedLoadedValues. The remaining
        /// settings use literal keys.
        /// </summary>
        public const string PermiteContabilizarASubcuentaName = "PermiteContabilizarASubcuenta";
        public const string DocsUsanIvaDescontable = "DocsUsanIvaDescontable";
        public const string ConfiguracionContableProgramaFidelizacionName = "ConfiguracionContableProgramaFidelizacion";

        #endregion </Constantes>

        #region <Constructor>

        public AccountingCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            // The default's type picks T, so true makes this a CompanySetting<bool>. When
            // serializedCurrentValues, or the group's own dictionary, holds the key, the value is
            // deserialized from that string instead of taken from the default.
            _PermiteContabilizarASubcuenta = CreateSetting(PermiteContabilizarASubcuentaName, true, UOW, serializedCurrentValues);
            _DocsUsanIvaNoDescontable = CreateSetting(DocsUsanIvaDescontable, string.Empty, UOW, serializedCurrentValues);
            _ReteCREEOpcional = CreateSetting("ReteCREEOpcional", false, UOW, serializedCurrentValues);
            // An explicit type argument is needed because a null default gives the compiler
            // nothing to infer T from.
            _CtaBalanceoInterad = CreateSetting<string>("CtaBalanceoInterad", null, UOW, serializedCurrentValues);
            _CtaComisionInterad = CreateSetting<string>("CtaComisionInterad", null, UOW, serializedCurrentValues);
            _CtaCostoInterad = CreateSetting<string>("CtaCostoInterad", null, UOW, serializedCurrentValues);
            _CtaDescuentoFinancieroBase = CreateSetting<string>("CtaDescuentoFinancieroBase", null, UOW, serializedCurrentValues);
            _CtaDescuentoFinancieroNIIF = CreateSetting<string>("CtaDescuentoFinancieroNIIF", null, UOW, serializedCurrentValues);
            _ConfiguracionContableProgramaFidelizacion = CreateSetting<string>(ConfiguracionContableProgramaFidelizacionName, null, UOW, serializedCurrentValues);
            // This must run after every CreateSetting call, because it only loads settings already
            // registered in Settings. It does nothing when the group is deferred.
            LoadAllSettings();
        }

        #endregion </Constructor>

        #region <Configuraciones>

        private CompanySetting<bool> _PermiteContabilizarASubcuenta;

        private CompanySetting<string> _DocsUsanIvaNoDescontable;

        /// <summary>
        /// Cache marker for DocsUsanIvaNoDescontableList: it is null until the first call, then
        /// holds the setting whose value was split.
        /// </summary>
        private CompanySetting<string> _DocsUsanIvaNoDescontable0;
        /// <summary>
        /// The same list instance is returned on every call, so a caller that modifies it also
        /// modifies the cache.
        /// </summary>
        List<string> TipdocsID;

        private CompanySetting<bool> _ReteCREEOpcional;

        private CompanySetting<string> _CtaBalanceoInterad;

        private CompanySetting<string> _CtaComisionInterad;

        private CompanySetting<string> _CtaCostoInterad;

        private CompanySetting<string> _CtaDescuentoFinancieroBase;

        private CompanySetting<string> _CtaDescuentoFinancieroNIIF;

        private CompanySetting<string> _ConfiguracionContableProgramaFidelizacion;

        #endregion </Configuraciones>

        #region <Properties>

        /// <summary>
        /// Every property below follows the same pattern. A setting not yet loaded is loaded on
        /// access, so a deferred setting is read from the paramconfig repository the first time;
        /// otherwise Load falls back to the default value.
        /// </summary>
        public CompanySetting<bool> PermiteContabilizarASubcuenta
        {
            get
            {
                if (!_PermiteContabilizarASubcuenta.IsLoaded)
                {
                    _PermiteContabilizarASubcuenta.Load();
                }
                return _PermiteContabilizarASubcuenta;
            }
        }

        public CompanySetting<string> DocsUsanIvaNoDescontable
        {
            get
            {
                if (!_DocsUsanIvaNoDescontable.IsLoaded)
                {
                    _DocsUsanIvaNoDescontable.Load();
                }
                return _DocsUsanIvaNoDescontable;
            }
        }

        /// <summary>
        /// Splits the value on commas: "01,02" gives ["01","02"]. Entries are not trimmed, so "01,
        /// 02" gives " 02" as the second entry. Pass recargar as true to re-read the value after it
        /// changes; otherwise the list from the first call is returned.
        /// </summary>
        public List<string> DocsUsanIvaNoDescontableList(bool recargar = false)
        {
            if (_DocsUsanIvaNoDescontable0 == null | recargar)
            {
                _DocsUsanIvaNoDescontable0 = DocsUsanIvaNoDescontable;
                // An empty or null value yields an empty list, not the single empty string that
                // Split would produce.
                TipdocsID = !string.IsNullOrEmpty(_DocsUsanIvaNoDescontable0.Value) ? _DocsUsanIvaNoDescontable0.Value.Split(',').ToList() : new List<string>();

                if (string.IsNullOrEmpty(_DocsUsanIvaNoDescontable0.Value) & TipdocsID.Any())
                {
                    TipdocsID.RemoveAt(0);
                }
            }

            return TipdocsID;
        }

        public CompanySetting<bool> ReteCREEOpcional
        {
            get
            {
                if (!_ReteCREEOpcional.IsLoaded)
                {
                    _ReteCREEOpcional.Load();
                }
                return _ReteCREEOpcional;
            }
        }

        public CompanySetting<string> CtaBalanceoInterad
        {
            get
            {
                if (!_CtaBalanceoInterad.IsLoaded)
                {
                    _CtaBalanceoInterad.Load();
                }
                return _CtaBalanceoInterad;
            }
        }

        public CompanySetting<string> CtaComisionInterad
        {
            get
            {
                if (!_CtaComisionInterad.IsLoaded)
                {
                    _CtaComisionInterad.Load();
                }
                return _CtaComisionInterad;
            }
        }

        public CompanySetting<string> CtaCostoInterad
        {
            get
            {
                if (!_CtaCostoInterad.IsLoaded)
                {
                    _CtaCostoInterad.Load();
                }
                return _CtaCostoInterad;
            }
        }

        public CompanySetting<string> CtaDescuentoFinancieroBase
        {
            get
            {
                if (!_CtaDescuentoFinancieroBase.IsLoaded)
                {
                    _CtaDescuentoFinancieroBase.Load();
                }
                return _CtaDescuentoFinancieroBase;
            }
        }

        public CompanySetting<string> CtaDescuentoFinancieroNIIF
        {
            get
            {
                if (!_CtaDescuentoFinancieroNIIF.IsLoaded)
                {
                    _CtaDescuentoFinancieroNIIF.Load();
                }
                return _CtaDescuentoFinancieroNIIF;
            }
        }

        public CompanySetting<string> ConfiguracionContableProgramaFidelizacion
        {
            get
            {
                if (!_ConfiguracionContableProgramaFidelizacion.IsLoaded)
                {
                    _ConfiguracionContableProgramaFidelizacion.Load();
                }
                return _ConfiguracionContableProgramaFidelizacion;
            }
        }

        #endregion </Properties>
    }
}
