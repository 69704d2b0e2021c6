/*
 * Exposes one boolean company setting with a false default, using the same CompanySettingsGroup
 * pattern: create the setting in the constructor, call LoadAllSettings, then load on first read.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Core;
using System;
using System.Collections.Generic;

namespace ERP.Core
{

    public class ThirdPartyCompanySettings : CompanySettingsGroup
    {
        #region Private Fields
        private CompanySetting<Boolean> _TerceroCampoEmailRequerido;
        #endregion

        #region Constructor
        public ThirdPartyCompanySettings(IUnitOfWork uow, Dictionary<String, String> serializedCurrentValues = null, Boolean deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // The false default lets the compiler infer CompanySetting<bool>. The key is the
            // property name.
            _TerceroCampoEmailRequerido = CreateSetting(nameof(this.TerceroCampoEmailRequerido), false, UOW, serializedCurrentValues);
            LoadAllSettings();
        }
        #endregion

        #region Getter Setter

        /// <summary>
        /// If the setting is still unloaded when first read, it is loaded here before it is
        /// returned.
        /// </summary>
        public CompanySetting<bool> TerceroCampoEmailRequerido { get { if (!_TerceroCampoEmailRequerido.IsLoaded) _TerceroCampoEmailRequerido.Load(); return _TerceroCampoEmailRequerido; } }

        #endregion
    }
}
