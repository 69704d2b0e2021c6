/*
 * Holds five tax-related company settings, three bool flags and two strings, on top of
 * CompanySettingsGroup. The constructor forwards uow, serializedCurrentValues and deferredLoad to
 * the base. It then creates each CompanySetting<T> with CreateSetting, passing the base UOW
 * member, and ends with LoadAllSettings. Each property calls Load on first access when IsLoaded is
 * false, then returns the setting field.
 */
using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

namespace ERP.Core.Mobile
{
    public class FiscalSettings : CompanySettingsGroup
    {
        private CompanySetting<bool> _RegimenSimpleTributacion;
        private CompanySetting<bool> _ExtensionParaCalculoRetencionRentaPorItemActivada;
        private CompanySetting<bool> _AutoRetenerEnVentaRegSimple;
        private CompanySetting<string> _ReteFteAutoAplicadaVenta;
        private CompanySetting<string> _ReteFteAnticipadaAutoAplicadaVenta;
        /// <summary>
        /// Every CreateSetting call here spells out its type argument, even where a false default
        /// would let C# infer bool. The key strings are passed exactly as written, character for
        /// character.
        /// </summary>
        public FiscalSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            _RegimenSimpleTributacion = CreateSetting<bool>("RegimenSimpleTributacion ", false, UOW, serializedCurrentValues);
            _ExtensionParaCalculoRetencionRentaPorItemActivada = CreateSetting<bool>("ExtensionParaCalculoRetencionRentaPorItemActivada ", false, UOW, serializedCurrentValues);
            _AutoRetenerEnVentaRegSimple = CreateSetting<bool>("AutoRetenerEnVentaRegSimple ", false, UOW, serializedCurrentValues);
            // The two string settings start from string.Empty rather than null, unlike the string
            // settings of the cash group, so a null check alone does not match their default.
            _ReteFteAutoAplicadaVenta = CreateSetting<string>("ReteFteAutoAplicadaVenta ", string.Empty, UOW, serializedCurrentValues);
            _ReteFteAnticipadaAutoAplicadaVenta = CreateSetting<string>("ReteFteAnticipadaAutoAplicadaVenta ", string.Empty, UOW, serializedCurrentValues);
            // LoadAllSettings runs after all five fields are assigned, and each getter below still
            // loads its own setting if it is unloaded at the time of reading.
            LoadAllSettings();
        }
        public CompanySetting<bool> RegimenSimpleTributacion
        {
            get
            {
                // IsLoaded is checked on every read of RegimenSimpleTributacion, and Load is
                // called only while it is false.
                if (!_RegimenSimpleTributacion.IsLoaded) _RegimenSimpleTributacion.Load();
                return _RegimenSimpleTributacion;
            }
        }
        public CompanySetting<bool> ExtensionParaCalculoRetencionRentaPorItemActivada
        {
            get
            {
                if (!_ExtensionParaCalculoRetencionRentaPorItemActivada.IsLoaded) _ExtensionParaCalculoRetencionRentaPorItemActivada.Load();
                return _ExtensionParaCalculoRetencionRentaPorItemActivada;
            }
        }
        public CompanySetting<bool> AutoRetenerEnVentaRegSimple
        {
            get
            {
                if (!_AutoRetenerEnVentaRegSimple.IsLoaded) _AutoRetenerEnVentaRegSimple.Load();
                return _AutoRetenerEnVentaRegSimple;
            }
        }
        public CompanySetting<string> ReteFteAutoAplicadaVenta
        {
            get
            {
                if (!_ReteFteAutoAplicadaVenta.IsLoaded) _ReteFteAutoAplicadaVenta.Load();
                return _ReteFteAutoAplicadaVenta;
            }
        }
        public CompanySetting<string> ReteFteAnticipadaAutoAplicadaVenta
        {
            get
            {
                if (!_ReteFteAnticipadaAutoAplicadaVenta.IsLoaded) _ReteFteAnticipadaAutoAplicadaVenta.Load();
                return _ReteFteAnticipadaAutoAplicadaVenta;
            }
        }
    }
}
