/*
 * Defines settings groups on CompanySettingsGroup for two integrations, plus
 * ConfiguracionWoocommerce, a holder of string identifiers. Each setting lives in a private
 * CompanySetting field that the constructor fills with CreateSetting from a key, a default value,
 * the inherited UOW and the optional serialized values. LoadAllSettings is then called. Each
 * public property loads on first read: it calls Load only while IsLoaded is false, then returns
 * that same field.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Core;
using ERP.Entities;
using System.Collections.Generic;

namespace ERP.Core
{
	/// <summary>
	/// Settings group for Pellarel redemption orders; the base is always built with deferredLoad set
	/// to true, so callers cannot choose eager loading here.
	/// </summary>
	public class PellarelSettings : CompanySettingsGroup
	{
		/// <summary>
		/// Public so other code can refer to the same key; the other Pellarel setting passes its
		/// key as a literal instead.
		/// </summary>
		public const string IdDatosPedidosRedencionAIntegrar = "DatosPedidosRedencionAIntegrar";

		CompanySetting<string> _DatosPedidosRedencionAIntegrar;
		public CompanySetting<string> DatosPedidosRedencionAIntegrar
		{
			get { if (!_DatosPedidosRedencionAIntegrar.IsLoaded) _DatosPedidosRedencionAIntegrar.Load(); return _DatosPedidosRedencionAIntegrar; }
		}

		CompanySetting<string> _ConfigProgramaNoFacturaCliente;
		public CompanySetting<string> ConfigProgramaNoFacturaCliente
		{
			get { if (!_ConfigProgramaNoFacturaCliente.IsLoaded) _ConfigProgramaNoFacturaCliente.Load(); return _ConfigProgramaNoFacturaCliente; }
		}

		/// <summary>
		/// serializedCurrentValues goes both to the base constructor and to each CreateSetting
		/// call; both settings default to an empty string.
		/// </summary>
		public PellarelSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null) : base(uow, serializedCurrentValues,deferredLoad:true)
		{
			_DatosPedidosRedencionAIntegrar = CreateSetting<string>(IdDatosPedidosRedencionAIntegrar, string.Empty, UOW, serializedCurrentValues);
			_ConfigProgramaNoFacturaCliente = CreateSetting<string>("ConfigProgramaNoFacturaCliente", string.Empty, UOW, serializedCurrentValues);
            LoadAllSettings();
		}
	}

    /// <summary>
    /// Eight plain string properties with no logic; the ConfiguracionWoocommerce setting below
    /// shares the name but is typed string, not this class.
    /// </summary>
    public class ConfiguracionWoocommerce
    {
            public string ArticuloGenericoID { get; set; }
            public string ServicioID { get; set; }
            public string FPagoID { get; set; }
            public string ServicioContraentregaID { get; set; }
            public string TipodocID { get; set; }
            public string BodegaID { get; set; }
            public string TerceroVariosID { get; set; }
            public string VendedorID { get; set; }
    }

	/// <summary>
	/// Sixteen settings: ten bool, five string and one int, each behind the same load-on-first-read
	/// getter.
	/// </summary>
	public class WoocommerceSettings : CompanySettingsGroup
	{
		/// <summary>
		/// ManageStock defaults to true, as do CargarSaldosInicialesDesdeBNetALaTienda,
		/// PrecioYCantidadMayoresACero and SoloCambios; the other bool settings default to false.
		/// </summary>
		CompanySetting<bool> _ManageStock;
		public CompanySetting<bool> ManageStock
		{
			get { if (!_ManageStock.IsLoaded) _ManageStock.Load(); return _ManageStock; }
		}

		CompanySetting<bool> _SincronizarGrupos;
		public CompanySetting<bool> SincronizarGrupos
		{
			get { if (!_SincronizarGrupos.IsLoaded) _SincronizarGrupos.Load(); return _SincronizarGrupos; }
		}

		CompanySetting<bool> _SincronizarIva;
		public CompanySetting<bool> SincronizarIva
		{
			get { if (!_SincronizarIva.IsLoaded) _SincronizarIva.Load(); return _SincronizarIva; }
		}

		CompanySetting<bool> _DescargarDatosInicialesDesdeWC;
		public CompanySetting<bool> DescargarDatosInicialesDesdeWC
		{
			get { if (!_DescargarDatosInicialesDesdeWC.IsLoaded) _DescargarDatosInicialesDesdeWC.Load(); return _DescargarDatosInicialesDesdeWC; }
		}

		CompanySetting<bool> _AccionesEnLote;
		public CompanySetting<bool> AccionesEnLote
		{
			get { if (!_AccionesEnLote.IsLoaded) _AccionesEnLote.Load(); return _AccionesEnLote; }
		}

		CompanySetting<bool> _CargarSaldosInicialesDesdeBNetALaTienda;
		public CompanySetting<bool> CargarSaldosInicialesDesdeBNetALaTienda
		{
			get { if (!_CargarSaldosInicialesDesdeBNetALaTienda.IsLoaded) _CargarSaldosInicialesDesdeBNetALaTienda.Load(); return _CargarSaldosInicialesDesdeBNetALaTienda; }
		}

		/// <summary>
		/// PrecioYCantidadMayoresACero (default true) and PrecioMayorACero (default false) are
		/// separate keys that hold separate values.
		/// </summary>
		CompanySetting<bool> _PrecioYCantidadMayoresACero;
		public CompanySetting<bool> PrecioYCantidadMayoresACero
		{
			get { if (!_PrecioYCantidadMayoresACero.IsLoaded) _PrecioYCantidadMayoresACero.Load(); return _PrecioYCantidadMayoresACero; }
		}

        CompanySetting<bool> _PrecioMayorACero;
        public CompanySetting<bool> PrecioMayorACero
        {
            get { if (!_PrecioMayorACero.IsLoaded) _PrecioMayorACero.Load(); return _PrecioMayorACero; }
        }

        CompanySetting<bool> _SoloCambios;
		public CompanySetting<bool> SoloCambios
		{
			get { if (!_SoloCambios.IsLoaded) _SoloCambios.Load(); return _SoloCambios; }
		}


		/// <summary>
		/// FiltrarSku and FiltrarId are passed to CreateSetting in the constructor, and the
		/// same holds for ArticuloIDServicioEnvio and ArticuloIDGenerico.
		/// </summary>
		CompanySetting<string> _FiltrarSku;
		public CompanySetting<string> FiltrarSku
		{
			get { if (!_FiltrarSku.IsLoaded) _FiltrarSku.Load(); return _FiltrarSku; }
		}

		/// <summary>
		/// The only int setting, created with default(int), which is 0.
		/// </summary>
		CompanySetting<int> _FiltrarId;
		public CompanySetting<int> FiltrarId
		{
			get { if (!_FiltrarId.IsLoaded) _FiltrarId.Load(); return _FiltrarId; }
		}

		CompanySetting<bool> _RepararAtributos;
		public CompanySetting<bool> RepararAtributos
		{
			get { if (!_RepararAtributos.IsLoaded) _RepararAtributos.Load(); return _RepararAtributos; }
		}

		CompanySetting<string> _ArticuloIDServicioEnvio;
		public CompanySetting<string> ArticuloIDServicioEnvio
		{
			get { if (!_ArticuloIDServicioEnvio.IsLoaded) _ArticuloIDServicioEnvio.Load(); return _ArticuloIDServicioEnvio; }
		}

		CompanySetting<string> _ArticuloIDGenerico;
		public CompanySetting<string> ArticuloIDGenerico
		{
			get { if (!_ArticuloIDGenerico.IsLoaded) _ArticuloIDGenerico.Load(); return _ArticuloIDGenerico; }
		}

        /// <summary>
        /// The stored key is "DireccionPedidos", not the property name, so a rename of the property
        /// must leave that key string as it is.
        /// </summary>
        CompanySetting<string> _DireccionPedido;
        public CompanySetting<string> DireccionPedido 
        {
            get { if (!_DireccionPedido.IsLoaded) _DireccionPedido.Load();return _DireccionPedido; }
        }

        /// <summary>
        /// Typed string; its content is whatever value is stored under the
        /// "ConfiguracionWoocommerce" key.
        /// </summary>
        CompanySetting<string> _ConfiguracionWoocommerce;
        public CompanySetting<string> ConfiguracionWoocommerce
        {
            get { if (!_ConfiguracionWoocommerce.IsLoaded) _ConfiguracionWoocommerce.Load(); return _ConfiguracionWoocommerce; }
        }

        /// <summary>
        /// Unlike PellarelSettings, the caller chooses deferredLoad here; it defaults to false and
        /// goes straight to the base.
        /// </summary>
        public WoocommerceSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
		{
			// The first argument is the stored key and the second the default value; keys match
			// property names except for DireccionPedido.
			_ManageStock = CreateSetting<bool>("ManageStock", true, UOW, serializedCurrentValues);
			_SincronizarIva = CreateSetting<bool>("SincronizarIva", false, UOW, serializedCurrentValues);
			_SincronizarGrupos = CreateSetting<bool>("SincronizarGrupos", false, UOW, serializedCurrentValues);
			_DescargarDatosInicialesDesdeWC = CreateSetting<bool>("DescargarDatosInicialesDesdeWC", false, UOW, serializedCurrentValues);
			_AccionesEnLote = CreateSetting<bool>("AccionesEnLote", false, UOW, serializedCurrentValues);
			_CargarSaldosInicialesDesdeBNetALaTienda = CreateSetting<bool>("CargarSaldosInicialesDesdeBNetALaTienda", true, UOW, serializedCurrentValues);
			_PrecioYCantidadMayoresACero = CreateSetting<bool>("PrecioYCantidadMayoresACero", true, UOW, serializedCurrentValues);
			_PrecioMayorACero = CreateSetting<bool>("PrecioMayorACero", false, UOW, serializedCurrentValues);
            _SoloCambios = CreateSetting<bool>("SoloCambios", true, UOW, serializedCurrentValues);
            _RepararAtributos = CreateSetting<bool>("RepararAtributos", false, UOW, serializedCurrentValues);
            _FiltrarSku = CreateSetting<string>("FiltrarSku", string.Empty, UOW, serializedCurrentValues);
            _FiltrarId = CreateSetting<int>("FiltrarId", default(int), UOW, serializedCurrentValues);
            _ArticuloIDServicioEnvio = CreateSetting<string>("ArticuloIDServicioEnvio", string.Empty, UOW, serializedCurrentValues);
            _ArticuloIDGenerico = CreateSetting<string>("ArticuloIDGenerico", string.Empty, UOW, serializedCurrentValues);
            _DireccionPedido = CreateSetting<string>("DireccionPedidos", string.Empty, UOW, serializedCurrentValues);
            _ConfiguracionWoocommerce = CreateSetting<string>("ConfiguracionWoocommerce", string.Empty, UOW, serializedCurrentValues);
            // Called after all sixteen CreateSetting calls, so every field is assigned by then.
            LoadAllSettings();
		}
	}

}
