/*
 * Holds the company purchasing settings as typed CompanySetting objects, each created from a
 * string key, a default, the unit of work and the optional serialized values map. The constructor
 * passes the unit of work, the map and the deferredLoad flag to CompanySettingsGroup, creates all
 * the setting fields, and then calls LoadAllSettings. Each property calls Load if IsLoaded is
 * false, so a setting still unloaded when it is first read is loaded then. Repeated reads return
 * the same shared setting object.
 */
using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

namespace ERP.Core
{
    public class PurchaseCompanySettings : CompanySettingsGroup
    {
        /// <summary>
        /// serializedCurrentValues may be null, which is its default, and is passed unchanged to
        /// the base and to every CreateSetting call below.
        /// </summary>
        public PurchaseCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            // The type argument is inferred from the default, so false yields
            // CompanySetting<bool>.
            _EmbalajePredetCompra = CreateSetting("EmbalajePredetCompra", false, UOW, serializedCurrentValues);
            // Defaults to true, as does RecalcularFechaVencimientoConFechaRecibe; the other bool
            // settings here default to false.
            _CrearPreciosPendientesPorConfirmar = CreateSetting("CrearPreciosPendientesPorConfirmar", true, UOW, serializedCurrentValues);
            _ImpconsumoActivado = CreateSetting("ImpconsumoActivado", false, UOW, serializedCurrentValues);
            // The three document-type settings and BodegaRecepcionCompras use null defaults, so
            // their type argument is written out and readers must handle null.
            _OrdenCompraPredeterminadaPedidoAProveedor = CreateSetting<string>("OrdenCompraPredeterminadaPedidoAProveedor", null, UOW, serializedCurrentValues);
            _TipodocOrdenCompraAprovisionaPedidoVenta = CreateSetting<string>("TipodocOrdenCompraAprovisionaPedidoVenta", null, UOW, serializedCurrentValues);
            _TipodocOrdenCompraDirectaAprovisionaPedidoVenta = CreateSetting<string>("TipodocOrdenCompraDirectaAprovisionaPedidoVenta", null, UOW, serializedCurrentValues);
            // The explicit bool type argument is not required, since false alone would infer bool,
            // but it does no harm.
            _ObtenerCostoCompraArticuloDesdeProvartParaCompra = CreateSetting<bool>("ObtenerCostoCompraArticuloDesdeProvartParaCompra", false, UOW, serializedCurrentValues);
            _BodegaRecepcionCompras = CreateSetting<string>("BodegaRecepcionCompras", null, UOW, serializedCurrentValues);
            _RecalcularFechaVencimientoConFechaRecibe = CreateSetting("RecalcularFechaVencimientoConFechaRecibe", true, UOW, serializedCurrentValues);
            _CalcularReteFuenteOtrosCostos = CreateSetting("CalcularReteFuenteOtrosCostos", false, UOW, serializedCurrentValues);
            _OcultarSaldoInventarioRemision = CreateSetting("OcultarSaldoInventarioRemision", false, UOW, serializedCurrentValues);
            _UsaFlujoLegalizarCompras = CreateSetting("UsaFlujoLegalizarCompras", false, UOW, serializedCurrentValues);
            // Called only after every field has been assigned, because the getters dereference
            // their fields without a null check.
            LoadAllSettings();
        }
        #region Group settings
        CompanySetting<bool> _EmbalajePredetCompra;
        public CompanySetting<bool> EmbalajePredetCompra
        {
            get
            {
                // Calls Load only while IsLoaded is false and returns the setting object itself
                // rather than its value.
                if (!_EmbalajePredetCompra.IsLoaded) _EmbalajePredetCompra.Load();
                return _EmbalajePredetCompra;
            }
        }

        CompanySetting<bool> _CrearPreciosPendientesPorConfirmar;
        public CompanySetting<bool> CrearPreciosPendientesPorConfirmar
        {
            get
            {
                if (!_CrearPreciosPendientesPorConfirmar.IsLoaded) _CrearPreciosPendientesPorConfirmar.Load();
                return _CrearPreciosPendientesPorConfirmar;
            }
        }

        CompanySetting<bool> _ImpconsumoActivado;
        public CompanySetting<bool> ImpconsumoActivado
        {
            get
            {
                if (!_ImpconsumoActivado.IsLoaded) _ImpconsumoActivado.Load();
                return _ImpconsumoActivado;
            }
        }

        /// <summary>
        /// Holds a string setting with a null default.
        /// </summary>
        CompanySetting<string> _OrdenCompraPredeterminadaPedidoAProveedor;
        public CompanySetting<string> OrdenCompraPredeterminadaPedidoAProveedor
        {
            get
            {
                if (!_OrdenCompraPredeterminadaPedidoAProveedor.IsLoaded) _OrdenCompraPredeterminadaPedidoAProveedor.Load();
                return _OrdenCompraPredeterminadaPedidoAProveedor;
            }
        }

        CompanySetting<string> _TipodocOrdenCompraAprovisionaPedidoVenta;
        public CompanySetting<string> TipodocOrdenCompraAprovisionaPedidoVenta
        {
            get
            {
                if (!_TipodocOrdenCompraAprovisionaPedidoVenta.IsLoaded) _TipodocOrdenCompraAprovisionaPedidoVenta.Load();
                return _TipodocOrdenCompraAprovisionaPedidoVenta;
            }
        }

        CompanySetting<string> _TipodocOrdenCompraDirectaAprovisionaPedidoVenta;
        public CompanySetting<string> TipodocOrdenCompraDirectaAprovisionaPedidoVenta
        {
            get
            {
                if (!_TipodocOrdenCompraDirectaAprovisionaPedidoVenta.IsLoaded) _TipodocOrdenCompraDirectaAprovisionaPedidoVenta.Load();
                return _TipodocOrdenCompraDirectaAprovisionaPedidoVenta;
            }
        }

        /// <summary>
        /// Holds a bool setting with a default of false.
        /// </summary>
        CompanySetting<bool> _ObtenerCostoCompraArticuloDesdeProvartParaCompra;
        public CompanySetting<bool> ObtenerCostoCompraArticuloDesdeProvartParaCompra
        {
            get
            {
                if (!_ObtenerCostoCompraArticuloDesdeProvartParaCompra.IsLoaded) _ObtenerCostoCompraArticuloDesdeProvartParaCompra.Load();
                return _ObtenerCostoCompraArticuloDesdeProvartParaCompra;
            }
        }

        /// <summary>
        /// Holds a string setting with a null default.
        /// </summary>
        CompanySetting<string> _BodegaRecepcionCompras;
        public CompanySetting<string> BodegaRecepcionCompras
        {
            get
            {
                // If deferredLoad left this setting unloaded, this check loads it on its first
                // read.
                if (!_BodegaRecepcionCompras.IsLoaded) _BodegaRecepcionCompras.Load();
                return _BodegaRecepcionCompras;
            }
        }

        CompanySetting<bool> _RecalcularFechaVencimientoConFechaRecibe;
        public CompanySetting<bool> RecalcularFechaVencimientoConFechaRecibe
        {
            get
            {
                if (!_RecalcularFechaVencimientoConFechaRecibe.IsLoaded) _RecalcularFechaVencimientoConFechaRecibe.Load();
                return _RecalcularFechaVencimientoConFechaRecibe;
            }
        }
        /// <summary>
        /// Holds a bool setting with a default of false.
        /// </summary>
        CompanySetting<bool> _CalcularReteFuenteOtrosCostos;
        public CompanySetting<bool> CalcularReteFuenteOtrosCostos
        {
            get
            {
                if (!_CalcularReteFuenteOtrosCostos.IsLoaded) _CalcularReteFuenteOtrosCostos.Load();
                return _CalcularReteFuenteOtrosCostos;
            }
        }

        CompanySetting<bool> _OcultarSaldoInventarioRemision;
        public CompanySetting<bool> OcultarSaldoInventarioRemision
        {
            get
            {
                if (!_OcultarSaldoInventarioRemision.IsLoaded) _OcultarSaldoInventarioRemision.Load();
                return _OcultarSaldoInventarioRemision;
            }
        }

        /// <summary>
        /// Holds a bool setting with a default of false; it is the last setting created in the
        /// constructor.
        /// </summary>
        CompanySetting<bool> _UsaFlujoLegalizarCompras;
        public CompanySetting<bool> UsaFlujoLegalizarCompras
        {
            get
            {
                // Calls Load only while IsLoaded is false, then returns the same shared setting
                // object.
                if (!_UsaFlujoLegalizarCompras.IsLoaded) _UsaFlujoLegalizarCompras.Load();
                return _UsaFlujoLegalizarCompras;
            }
        }
        #endregion
    }
}
