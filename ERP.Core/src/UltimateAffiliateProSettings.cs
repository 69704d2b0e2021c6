/*
 * Holds one string setting for the integration, keyed by a public constant. The constructor
 * creates it with CreateSetting and an empty default, then calls LoadAllSettings. The property
 * calls Load on first read while IsLoaded is false.
 */
using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

namespace ERP.Core
{
    public class UltimateAffiliateProSettings : CompanySettingsGroup
    {
        /// <summary>
        /// The key is spelled only here, so code that needs it should use this constant.
        /// </summary>
        public const string IConfiguracionIntegracionUltimateAffiliatePro = "ConfiguracionIntegracionUltimateAffiliatePro";
        CompanySetting<string> _ConfiguracionIntegracionUltimateAffiliatePro;

        public UltimateAffiliateProSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            _ConfiguracionIntegracionUltimateAffiliatePro = CreateSetting<string>(IConfiguracionIntegracionUltimateAffiliatePro, string.Empty, this.UOW, serializedCurrentValues);
            this.LoadAllSettings();
        }

        public CompanySetting<string> ConfiguracionIntegracionUltimateAffiliatePro
        {
            get
            {
                if (!_ConfiguracionIntegracionUltimateAffiliatePro.IsLoaded)
                    _ConfiguracionIntegracionUltimateAffiliatePro.Load();
                return _ConfiguracionIntegracionUltimateAffiliatePro;
            }
        }
    }
}
