/*
 * Holds eight company tax settings, four booleans and four strings, as CompanySetting fields built
 * in the constructor. Each property loads its field on first read when IsLoaded is false, then
 * returns that same object, so all callers share one instance per setting. The constructor assigns
 * every field before LoadAllSettings runs, and no getter may be used before construction finishes,
 * because the getters do not check for null.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using System.Collections.Generic;

namespace ERP.Core
{
    public class FiscalSettings : CompanySettingsGroup
    {
        #region Properties

        /// <summary>
        /// First of three booleans created with an explicit &lt;bool&gt; type argument and default
        /// false.
        /// </summary>
        CompanySetting<bool> _RegimenSimpleTributacion;
        public CompanySetting<bool> RegimenSimpleTributacion
        {
            get
            {
                if (!_RegimenSimpleTributacion.IsLoaded)
                    _RegimenSimpleTributacion.Load();
                return _RegimenSimpleTributacion;
            }
        }

        CompanySetting<bool> _ExtensionParaCalculoRetencionRentaPorItemActivada;
        public CompanySetting<bool> ExtensionParaCalculoRetencionRentaPorItemActivada
        {
            get
            {
                if (!_ExtensionParaCalculoRetencionRentaPorItemActivada.IsLoaded)
                    _ExtensionParaCalculoRetencionRentaPorItemActivada.Load();
                return _ExtensionParaCalculoRetencionRentaPorItemActivada;
            }
        }

        CompanySetting<bool> _AutoRetenerEnVentaRegSimple;
        public CompanySetting<bool> AutoRetenerEnVentaRegSimple
        {
            get
            {
                if (!_AutoRetenerEnVentaRegSimple.IsLoaded)
                    _AutoRetenerEnVentaRegSimple.Load();
                return _AutoRetenerEnVentaRegSimple;
            }
        }

        /// <summary>
        /// Defaults to string.Empty rather than null, unlike string settings in the other groups,
        /// so the default reads as an empty string.
        /// </summary>
        CompanySetting<string> _ReteFteAutoAplicadaVenta;
        public CompanySetting<string> ReteFteAutoAplicadaVenta
        {
            get
            {
                if (!_ReteFteAutoAplicadaVenta.IsLoaded)
                    _ReteFteAutoAplicadaVenta.Load();
                return _ReteFteAutoAplicadaVenta;
            }
        }

        CompanySetting<string> _ReteFteAnticipadaAutoAplicadaVenta;
        public CompanySetting<string> ReteFteAnticipadaAutoAplicadaVenta
        {
            get
            {
                if (!_ReteFteAnticipadaAutoAplicadaVenta.IsLoaded)
                    _ReteFteAnticipadaAutoAplicadaVenta.Load();
                return _ReteFteAnticipadaAutoAplicadaVenta;
            }
        }

        /// <summary>
        /// Boolean with default false, built without an explicit type argument because the false
        /// literal lets the compiler infer bool.
        /// </summary>
        CompanySetting<bool> _UsaAutoICA;
        public CompanySetting<bool> UsaAutoICA
        {
            get
            {
                if (!_UsaAutoICA.IsLoaded)
                    _UsaAutoICA.Load();
                return _UsaAutoICA;
            }
        }

        CompanySetting<string> _AutoReteICA;
        public CompanySetting<string> AutoReteICA
        {
            get
            {
                if (!_AutoReteICA.IsLoaded)
                    _AutoReteICA.Load();
                return _AutoReteICA;
            }
        }

        CompanySetting<string> _AutoReteICAInversa;
        public CompanySetting<string> AutoReteICAInversa
        {
            get
            {
                if (!_AutoReteICAInversa.IsLoaded)
                    _AutoReteICAInversa.Load();
                return _AutoReteICAInversa;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// serializedCurrentValues and deferredLoad are optional; both are forwarded to the base
        /// constructor, and serializedCurrentValues also goes to every CreateSetting call.
        /// </summary>
        public FiscalSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            _RegimenSimpleTributacion = CreateSetting<bool>("RegimenSimpleTributacion ", false, UOW, serializedCurrentValues);
            _ExtensionParaCalculoRetencionRentaPorItemActivada = CreateSetting<bool>("ExtensionParaCalculoRetencionRentaPorItemActivada ", false, UOW, serializedCurrentValues);
            _AutoRetenerEnVentaRegSimple = CreateSetting<bool>("AutoRetenerEnVentaRegSimple ", false, UOW, serializedCurrentValues);

            //Configuraciones para Centralizar la Tarifa (Auto Retención)
            _ReteFteAutoAplicadaVenta = CreateSetting("ReteFteAutoAplicadaVenta ", string.Empty, UOW, serializedCurrentValues);
            // Same string.Empty default as the setting created just before it.
            _ReteFteAnticipadaAutoAplicadaVenta = CreateSetting("ReteFteAnticipadaAutoAplicadaVenta ", string.Empty, UOW, serializedCurrentValues);

            // Configuraciones para la Auto Retención de Ica y ICA Inversa
            _UsaAutoICA = CreateSetting("UsaAutoICA ", false, UOW, serializedCurrentValues);
            // The two ICA strings default to string.Empty, matching the retention strings above.
            _AutoReteICA = CreateSetting("AutoReteICA ", string.Empty, UOW, serializedCurrentValues);
            _AutoReteICAInversa = CreateSetting("AutoReteICAInversa ", string.Empty, UOW, serializedCurrentValues);

            // Runs after all eight settings have been created.
            LoadAllSettings();
        }

        #endregion Constructors
    }
}
