/*
 * Groups the accounting settings of a company, each a CompanySetting stored under its own
 * paramconfig id. The constructor registers nine settings through the base CreateSetting and
 * passes each the group's dictionary of serialized values. It then calls LoadAllSettings, so a
 * non-deferred group fills all of them from that dictionary or from one paramconfig query. In a
 * deferred group, each property getter loads its own setting on first access through Load, which
 * then reads that setting's single row. DocsUsanIvaNoDescontableList turns one comma-separated
 * setting into a cached list of ids.
 */
using Fennetix.Common.Core;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Settings;
using Fennetix.Common.Serialization;
using ERP.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core
{
    public class AccountingCompanySettings : CompanySettingsGroup
    {
        #region ConfigurationIds
        /// <summary>
        /// These public ids let other code build serializedCurrentValues entries, or look up these
        /// rows, with the same keys the constructor uses.
        /// </summary>
        public const string PermiteContabilizarASubcuentaName = "PermiteContabilizarASubcuenta";
        /// <summary>
        /// Key under which the _DocsUsanIvaNoDescontable setting is stored and looked up.
        /// </summary>
        public const string DocsUsanIvaDescontable = "DocsUsanIvaDescontable";
        public const string ConfiguracionContableProgramaFidelizacionName = "ConfiguracionContableProgramaFidelizacion";
        #endregion

        private CompanySetting<bool> _PermiteContabilizarASubcuenta;
        private CompanySetting<string> _DocsUsanIvaNoDescontable;
        /// <summary>
        /// Cache marker for DocsUsanIvaNoDescontableList: null until the list is first built, then
        /// the setting it was split from. It is not registered with the group in the constructor.
        /// </summary>
        private CompanySetting<string> _DocsUsanIvaNoDescontable0;
        /// <summary>
        /// Ids split from that setting. Every call returns this same list instance until a reload
        /// is requested.
        /// </summary>
        private List<string> TipdocsID;
        private CompanySetting<bool> _ReteCREEOpcional;
        private CompanySetting<string> _CtaBalanceoInterad;
        private CompanySetting<string> _CtaComisionInterad;
        private CompanySetting<string> _CtaCostoInterad;
        private CompanySetting<string> _CtaDescuentoFinancieroBase;
        private CompanySetting<string> _CtaDescuentoFinancieroNIIF;
        private CompanySetting<string> _ConfiguracionContableProgramaFidelizacion;

        public AccountingCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) 
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            // A default applies when no stored or serialized value exists: true here, false for
            // ReteCREEOpcional, an empty string for the document list and null for the account
            // settings.
            _PermiteContabilizarASubcuenta = this.CreateSetting<bool>(PermiteContabilizarASubcuentaName, true, UOW, serializedCurrentValues);
            _DocsUsanIvaNoDescontable = this.CreateSetting<string>(DocsUsanIvaDescontable, string.Empty, UOW, serializedCurrentValues);
            _ReteCREEOpcional = this.CreateSetting<bool>("ReteCREEOpcional", false, UOW, serializedCurrentValues);
            _CtaBalanceoInterad = this.CreateSetting<string>("CtaBalanceoInterad", null, UOW, serializedCurrentValues);
            _CtaComisionInterad = this.CreateSetting<string>("CtaComisionInterad", null, UOW, serializedCurrentValues);
            _CtaCostoInterad = this.CreateSetting<string>("CtaCostoInterad", null, UOW, serializedCurrentValues);
            _CtaDescuentoFinancieroBase = this.CreateSetting<string>("CtaDescuentoFinancieroBase", null, UOW, serializedCurrentValues);
            _CtaDescuentoFinancieroNIIF = this.CreateSetting<string>("CtaDescuentoFinancieroNIIF", null, UOW, serializedCurrentValues);
            _ConfiguracionContableProgramaFidelizacion = this.CreateSetting<string>(ConfiguracionContableProgramaFidelizacionName, null, UOW, serializedCurrentValues);
            // Must run after every CreateSetting call, because it only loads settings already in
            // the Settings set. Settings still unloaded afterwards, as in a deferred group, are
            // filled by the getters.
            LoadAllSettings();
        }

        /// <summary>
        /// Each getter below follows the same pattern. An unloaded setting calls Load with no
        /// argument, which reads its own paramconfig row if loading was deferred and otherwise
        /// applies the default.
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
        /// Splits the setting on commas without trimming, so "A, B" yields "A" and " B", and an
        /// empty or null value yields an empty list. The list is built once and reused until
        /// recargar is true, so callers that modify it change the cached list.
        /// </summary>
        public List<string> DocsUsanIvaNoDescontableList(bool recargar = false)
        {
            if(_DocsUsanIvaNoDescontable0 == null || recargar)
            {
                // Reading through the property makes sure the setting has loaded before its value
                // is split.
                _DocsUsanIvaNoDescontable0 = DocsUsanIvaNoDescontable;
                TipdocsID = !string.IsNullOrEmpty(_DocsUsanIvaNoDescontable0.Value) ? _DocsUsanIvaNoDescontable0.Value.Split(',').ToList() : new List<string>();
                if (string.IsNullOrEmpty(_DocsUsanIvaNoDescontable0.Value) && TipdocsID.Any()) TipdocsID.RemoveAt(0);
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
    }
}
