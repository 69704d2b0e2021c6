/*
 * Holds a company's currency settings: one boolean, two decimals, and fifteen strings, each
 * wrapped in a CompanySetting field built in the constructor. Each public property checks IsLoaded
 * on its field, calls Load only when needed, and then returns the same object, so callers always
 * get one shared instance per setting. The constructor has to create all eighteen fields before
 * any property is used, because the getters dereference the fields with no null check. The string
 * settings come in UltimaMonedaext and UltimaTasacambiopar pairs for Compra, Venta, Recibocaja,
 * Egreso and NotaCont, followed by five conceptoAjusDif settings.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Serialization;
using System.Collections.Generic;
using ERP.DAL.Core;
using ERP.DAL.Repositories;

namespace ERP.Core
{
    public class CurrencyCompanySettings : CompanySettingsGroup
    {
        #region Properties

        /// <summary>
        /// The only boolean here; it defaults to false in the constructor.
        /// </summary>
        CompanySetting<bool> _ConversionMonedaHabilitada;
        public CompanySetting<bool> ConversionMonedaHabilitada
        {
            get
            {
                // Load is skipped once IsLoaded is true, so a second read returns the already
                // loaded object without touching storage again.
                if (!_ConversionMonedaHabilitada.IsLoaded)
                    _ConversionMonedaHabilitada.Load();
                return _ConversionMonedaHabilitada;
            }
        }

        /// <summary>
        /// Decimal with default 0m; the literal's type fixes the generic argument to decimal.
        /// </summary>
        CompanySetting<decimal> _USD_COP_Ultima;
        public CompanySetting<decimal> USD_COP_Ultima
        {
            get
            {
                if (!_USD_COP_Ultima.IsLoaded)
                    _USD_COP_Ultima.Load();
                return _USD_COP_Ultima;
            }
        }

        /// <summary>
        /// Same shape as USD_COP_Ultima, with its own name string and default 0m.
        /// </summary>
        CompanySetting<decimal> _COP_USD_Ultima;
        public CompanySetting<decimal> COP_USD_Ultima
        {
            get
            {
                if (!_COP_USD_Ultima.IsLoaded)
                    _COP_USD_Ultima.Load();
                return _COP_USD_Ultima;
            }
        }

        /// <summary>
        /// First of ten string settings arranged as UltimaMonedaext and UltimaTasacambiopar pairs,
        /// one pair each for Compra, Venta, Recibocaja, Egreso and NotaCont.
        /// </summary>
        CompanySetting<string> _UltimaMonedaextCompra;
        public CompanySetting<string> UltimaMonedaextCompra
        {
            get
            {
                if (!_UltimaMonedaextCompra.IsLoaded)
                    _UltimaMonedaextCompra.Load();
                return _UltimaMonedaextCompra;
            }
        }

        /// <summary>
        /// Typed as string rather than decimal, unlike the two decimal settings above, so the
        /// property hands back whatever text the setting holds.
        /// </summary>
        CompanySetting<string> _UltimaTasacambioparCompra;
        public CompanySetting<string> UltimaTasacambioparCompra
        {
            get
            {
                if (!_UltimaTasacambioparCompra.IsLoaded)
                    _UltimaTasacambioparCompra.Load();
                return _UltimaTasacambioparCompra;
            }
        }

        CompanySetting<string> _UltimaMonedaextVenta;
        public CompanySetting<string> UltimaMonedaextVenta
        {
            get
            {
                if (!_UltimaMonedaextVenta.IsLoaded)
                    _UltimaMonedaextVenta.Load();
                return _UltimaMonedaextVenta;
            }
        }

        CompanySetting<string> _UltimaTasacambioparVenta;
        public CompanySetting<string> UltimaTasacambioparVenta
        {
            get
            {
                if (!_UltimaTasacambioparVenta.IsLoaded)
                    _UltimaTasacambioparVenta.Load();
                return _UltimaTasacambioparVenta;
            }
        }

        /// <summary>
        /// Recibocaja pair, built and lazily loaded exactly like the Compra and Venta pairs above.
        /// </summary>
        CompanySetting<string> _UltimaMonedaextRecibocaja;
        public CompanySetting<string> UltimaMonedaextRecibocaja
        {
            get
            {
                if (!_UltimaMonedaextRecibocaja.IsLoaded)
                    _UltimaMonedaextRecibocaja.Load();
                return _UltimaMonedaextRecibocaja;
            }
        }

        CompanySetting<string> _UltimaTasacambioparRecibocaja;
        public CompanySetting<string> UltimaTasacambioparRecibocaja
        {
            get
            {
                if (!_UltimaTasacambioparRecibocaja.IsLoaded)
                    _UltimaTasacambioparRecibocaja.Load();
                return _UltimaTasacambioparRecibocaja;
            }
        }

        /// <summary>
        /// Egreso pair; both members default to null in the constructor.
        /// </summary>
        CompanySetting<string> _UltimaMonedaextEgreso;
        public CompanySetting<string> UltimaMonedaextEgreso
        {
            get
            {
                if (!_UltimaMonedaextEgreso.IsLoaded)
                    _UltimaMonedaextEgreso.Load();
                return _UltimaMonedaextEgreso;
            }
        }

        CompanySetting<string> _UltimaTasacambioparEgreso;
        public CompanySetting<string> UltimaTasacambioparEgreso
        {
            get
            {
                if (!_UltimaTasacambioparEgreso.IsLoaded)
                    _UltimaTasacambioparEgreso.Load();
                return _UltimaTasacambioparEgreso;
            }
        }

        /// <summary>
        /// NotaCont pair, the last of the five UltimaMonedaext and UltimaTasacambiopar pairs.
        /// </summary>
        CompanySetting<string> _UltimaMonedaextNotaCont;
        public CompanySetting<string> UltimaMonedaextNotaCont
        {
            get
            {
                if (!_UltimaMonedaextNotaCont.IsLoaded)
                    _UltimaMonedaextNotaCont.Load();
                return _UltimaMonedaextNotaCont;
            }
        }

        CompanySetting<string> _UltimaTasacambioparNotaCont;
        public CompanySetting<string> UltimaTasacambioparNotaCont
        {
            get
            {
                if (!_UltimaTasacambioparNotaCont.IsLoaded)
                    _UltimaTasacambioparNotaCont.Load();
                return _UltimaTasacambioparNotaCont;
            }
        }

        /// <summary>
        /// First of five conceptoAjusDif settings, for Cxc, Cxp, Banco, Caja and Inversion; these
        /// property names start with a lowercase letter, and callers must use them exactly as
        /// written.
        /// </summary>
        CompanySetting<string> _conceptoAjusDifCxc;
        public CompanySetting<string> conceptoAjusDifCxc
        {
            get
            {
                if (!_conceptoAjusDifCxc.IsLoaded)
                    _conceptoAjusDifCxc.Load();
                return _conceptoAjusDifCxc;
            }
        }

        CompanySetting<string> _conceptoAjusDifCxp;
        public CompanySetting<string> conceptoAjusDifCxp
        {
            get
            {
                if (!_conceptoAjusDifCxp.IsLoaded)
                    _conceptoAjusDifCxp.Load();
                return _conceptoAjusDifCxp;
            }
        }

        CompanySetting<string> _conceptoAjusDifBanco;
        public CompanySetting<string> conceptoAjusDifBanco
        {
            get
            {
                if (!_conceptoAjusDifBanco.IsLoaded)
                    _conceptoAjusDifBanco.Load();
                return _conceptoAjusDifBanco;
            }
        }

        CompanySetting<string> _conceptoAjusDifCaja;
        public CompanySetting<string> conceptoAjusDifCaja
        {
            get
            {
                if (!_conceptoAjusDifCaja.IsLoaded)
                    _conceptoAjusDifCaja.Load();
                return _conceptoAjusDifCaja;
            }
        }
        /// <summary>
        /// Last setting in the group; it defaults to null like the other four conceptoAjusDif
        /// entries.
        /// </summary>
        CompanySetting<string> _conceptoAjusDifInversion;
        public CompanySetting<string> conceptoAjusDifInversion
        {
            get
            {
                if (!_conceptoAjusDifInversion.IsLoaded)
                    _conceptoAjusDifInversion.Load();
                return _conceptoAjusDifInversion;
            }
        }

	#endregion

        #region Constructors

        /// <summary>
        /// serializedCurrentValues may be null; it is forwarded to the base constructor together
        /// with deferredLoad and then to every CreateSetting call.
        /// </summary>
        public CurrencyCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            // Every call passes the inherited UOW member rather than the uow parameter directly.
            _ConversionMonedaHabilitada = CreateSetting("ConversionMonedaHabilitada", false, UOW, serializedCurrentValues);
            // Both decimal settings start at 0m, so a reader gets 0m rather than null when the
            // default applies.
            _USD_COP_Ultima = CreateSetting("USD_COP_Ultima", 0m, UOW, serializedCurrentValues);
            _COP_USD_Ultima = CreateSetting("COP_USD_Ultima", 0m, UOW, serializedCurrentValues);
            // CreateSetting<string> is spelled out because the null default alone would leave the
            // type argument uninferable.
            _UltimaMonedaextCompra = CreateSetting<string>("UltimaMonedaextCompra", null, UOW, serializedCurrentValues);
            _UltimaTasacambioparCompra = CreateSetting<string>("UltimaTasacambioparCompra", null, UOW, serializedCurrentValues);
            _UltimaMonedaextVenta = CreateSetting<string>("UltimaMonedaextVenta", null, UOW, serializedCurrentValues);
            _UltimaTasacambioparVenta = CreateSetting<string>("UltimaTasacambioparVenta", null, UOW, serializedCurrentValues);
            _UltimaMonedaextRecibocaja = CreateSetting<string>("UltimaMonedaextRecibocaja", null, UOW, serializedCurrentValues);
            _UltimaTasacambioparRecibocaja = CreateSetting<string>("UltimaTasacambioparRecibocaja", null, UOW, serializedCurrentValues);
            _UltimaMonedaextEgreso = CreateSetting<string>("UltimaMonedaextEgreso", null, UOW, serializedCurrentValues);
            _UltimaTasacambioparEgreso = CreateSetting<string>("UltimaTasacambioparEgreso", null, UOW, serializedCurrentValues);
            _UltimaMonedaextNotaCont = CreateSetting<string>("UltimaMonedaextNotaCont", null, UOW, serializedCurrentValues);
            _UltimaTasacambioparNotaCont = CreateSetting<string>("UltimaTasacambioparNotaCont", null, UOW, serializedCurrentValues);
            // The name strings keep the lowercase conceptoAjusDif prefix used by the properties.
            _conceptoAjusDifCxc = CreateSetting<string>("conceptoAjusDifCxc",null,UOW, serializedCurrentValues);
            _conceptoAjusDifCxp = CreateSetting<string>("conceptoAjusDifCxp", null, UOW, serializedCurrentValues);
            _conceptoAjusDifBanco = CreateSetting<string>("conceptoAjusDifBanco", null, UOW, serializedCurrentValues);
            _conceptoAjusDifCaja = CreateSetting<string>("conceptoAjusDifCaja", null, UOW, serializedCurrentValues);
            _conceptoAjusDifInversion = CreateSetting<string>("conceptoAjusDifInversion", null, UOW, serializedCurrentValues);
            // Runs only after all eighteen fields above have been assigned.
            LoadAllSettings();
            }

        #endregion Constructors
    }
}
