/*
 * Exposes two string company settings, both with a null default, built on the CompanySettingsGroup
 * base from a unit of work and optional serialized values. The constructor creates each setting
 * under its property's name and then calls LoadAllSettings. Each property getter loads its setting
 * on first read if it is not loaded yet.
 */
using Fennetix.Common.Data.Core.Repositories;
using System;
using System.Collections.Generic;

namespace ERP.Core
{
    public class SecurityCompanySettings : CompanySettingsGroup
    {
        #region Private Fields
        private CompanySetting<String> _UsuariosAutorizados;
        private CompanySetting<String> _UsuariosExcluidos;
        #endregion

        #region Constructor
        public SecurityCompanySettings(IUnitOfWork uow, Dictionary<String, String> serializedCurrentValues = null, Boolean deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // nameof makes the setting key follow the property name, so renaming the property
            // changes the key that is looked up.
            _UsuariosAutorizados = CreateSetting<String>(nameof(this.UsuariosAutorizados), null, UOW, serializedCurrentValues);
            _UsuariosExcluidos = CreateSetting<String>(nameof(this.UsuariosExcluidos), null, UOW, serializedCurrentValues);
            LoadAllSettings();
        }
        #endregion

        #region Getter Setter

        /// <summary>
        /// The IsLoaded check means each read after the first returns the same instance without
        /// loading again.
        /// </summary>
        public CompanySetting<string> UsuariosAutorizados { get { if (!_UsuariosAutorizados.IsLoaded) _UsuariosAutorizados.Load(); return _UsuariosAutorizados; } }
        public CompanySetting<string> UsuariosExcluidos { get { if (!_UsuariosExcluidos.IsLoaded) _UsuariosExcluidos.Load(); return _UsuariosExcluidos; } }

        #endregion
    }
}
