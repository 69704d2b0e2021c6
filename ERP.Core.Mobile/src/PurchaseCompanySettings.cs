/*
 * Holds a company's purchasing settings, each a CompanySetting object with a default value. The
 * constructor passes the unit of work, the optional serialized values and deferredLoad to the base
 * group. It then creates all twelve settings from those same inputs and calls LoadAllSettings
 * last. Each property getter calls Load only while its setting reports IsLoaded false, then
 * returns the field itself, so all callers share one object per setting. Adding a setting takes
 * three steps: a field, a CreateSetting line placed before LoadAllSettings, and a getter in the
 * same pattern.
 */
using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

#nullable disable
namespace ERP.Core.Mobile
{
    /// <summary>
    /// Company-wide purchasing settings. Each is created with a default in the constructor and
    /// loaded either by LoadAllSettings or lazily on first property access.
    /// </summary>
    public class PurchaseCompanySettings : CompanySettingsGroup
    {
        /// <summary>
        /// Each field is assigned once in the constructor and only read afterwards. Its generic
        /// argument must match the type CreateSetting infers from the default passed there; a
        /// mismatch fails to compile.
        /// </summary>
        private CompanySetting<bool> _EmbalajePredetCompra;
        private CompanySetting<bool> _CrearPreciosPendientesPorConfirmar;
        private CompanySetting<bool> _ImpconsumoActivado;
        /// <summary>
        /// The three string settings declared together here, like BodegaRecepcionCompras below, are
        /// the only ones with a null default, so they can stay unset.
        /// </summary>
        private CompanySetting<string> _OrdenCompraPredeterminadaPedidoAProveedor;
        private CompanySetting<string> _TipodocOrdenCompraAprovisionaPedidoVenta;
        private CompanySetting<string> _TipodocOrdenCompraDirectaAprovisionaPedidoVenta;
        /// <summary>
        /// A bool setting like the rest, defaulting to false; keep its CreateSetting line in step
        /// with the property name used in nameof.
        /// </summary>
        private CompanySetting<bool> _ObtenerCostoCompraArticuloDesdeProvartParaCompra;
        private CompanySetting<string> _BodegaRecepcionCompras;
        private CompanySetting<bool> _RecalcularFechaVencimientoConFechaRecibe;
        private CompanySetting<bool> _CalcularReteFuenteOtrosCostos;
        private CompanySetting<bool> _OcultarSaldoInventarioRemision;
        private CompanySetting<bool> _UsaFlujoLegalizarCompras;

        /// <summary>
        /// Every field must be created before LoadAllSettings is called, otherwise the getters
        /// would find null fields.
        /// </summary>
        public PurchaseCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // Each setting's key comes from nameof of its public property. Renaming a property
            // changes the stored key and detaches existing saved values.
            _EmbalajePredetCompra = CreateSetting(nameof(EmbalajePredetCompra), false, UOW, serializedCurrentValues);
            // One of only two bool settings with a true default, the other being
            // RecalcularFechaVencimientoConFechaRecibe. All six other bool settings default to
            // false.
            _CrearPreciosPendientesPorConfirmar = CreateSetting(nameof(CrearPreciosPendientesPorConfirmar), true, UOW, serializedCurrentValues);
            _ImpconsumoActivado = CreateSetting(nameof(ImpconsumoActivado), false, UOW, serializedCurrentValues);
            // These string settings default to null. The explicit type argument is needed because
            // a bare null gives CreateSetting no type to infer.
            _OrdenCompraPredeterminadaPedidoAProveedor = CreateSetting<string>(nameof(OrdenCompraPredeterminadaPedidoAProveedor), null, UOW, serializedCurrentValues);
            // Each of these two settings has its own nameof key, so the direct and non-direct
            // variants are stored and loaded independently. A value saved under one is never read
            // through the other.
            _TipodocOrdenCompraAprovisionaPedidoVenta = CreateSetting<string>(nameof(TipodocOrdenCompraAprovisionaPedidoVenta), null, UOW, serializedCurrentValues);
            _TipodocOrdenCompraDirectaAprovisionaPedidoVenta = CreateSetting<string>(nameof(TipodocOrdenCompraDirectaAprovisionaPedidoVenta), null, UOW, serializedCurrentValues);
            // The false literal makes CreateSetting infer CompanySetting<bool>, matching the field
            // declared above.
            _ObtenerCostoCompraArticuloDesdeProvartParaCompra = CreateSetting(nameof(ObtenerCostoCompraArticuloDesdeProvartParaCompra), false, UOW, serializedCurrentValues);
            _BodegaRecepcionCompras = CreateSetting<string>(nameof(BodegaRecepcionCompras), null, UOW, serializedCurrentValues);
            // The second setting with a true default. A reader who sees no stored value for it
            // will get true, not false.
            _RecalcularFechaVencimientoConFechaRecibe = CreateSetting(nameof(RecalcularFechaVencimientoConFechaRecibe), true, UOW, serializedCurrentValues);
            _CalcularReteFuenteOtrosCostos = CreateSetting(nameof(CalcularReteFuenteOtrosCostos), false, UOW, serializedCurrentValues);
            _OcultarSaldoInventarioRemision = CreateSetting(nameof(OcultarSaldoInventarioRemision), false, UOW, serializedCurrentValues);
            _UsaFlujoLegalizarCompras = CreateSetting(nameof(UsaFlujoLegalizarCompras), false, UOW, serializedCurrentValues);

            // Runs last so that every setting above already exists when loading begins.
            LoadAllSettings();
        }

        /// <summary>
        /// Getters load only while IsLoaded is false and always return the same instance, so
        /// changes made to the returned object are visible to later readers of this group.
        /// </summary>
        public CompanySetting<bool> EmbalajePredetCompra
        {
            get
            {
                // This check is the only thing that calls Load here. After LoadAllSettings or an
                // earlier read has set IsLoaded, repeated reads return the field without calling
                // Load again.
                if (!_EmbalajePredetCompra.IsLoaded)
                {
                    _EmbalajePredetCompra.Load();
                }

                return _EmbalajePredetCompra;
            }
        }

        public CompanySetting<bool> CrearPreciosPendientesPorConfirmar
        {
            get
            {
                // Same lazy pattern as EmbalajePredetCompra. The default this setting starts from
                // is true, set in the constructor.
                if (!_CrearPreciosPendientesPorConfirmar.IsLoaded)
                {
                    _CrearPreciosPendientesPorConfirmar.Load();
                }

                return _CrearPreciosPendientesPorConfirmar;
            }
        }

        public CompanySetting<bool> ImpconsumoActivado
        {
            get
            {
                if (!_ImpconsumoActivado.IsLoaded)
                {
                    _ImpconsumoActivado.Load();
                }

                return _ImpconsumoActivado;
            }
        }

        public CompanySetting<string> OrdenCompraPredeterminadaPedidoAProveedor
        {
            get
            {
                // The constructor default is null, so the value read from this setting may be null
                // when nothing is stored. Check it before using it.
                if (!_OrdenCompraPredeterminadaPedidoAProveedor.IsLoaded)
                {
                    _OrdenCompraPredeterminadaPedidoAProveedor.Load();
                }

                return _OrdenCompraPredeterminadaPedidoAProveedor;
            }
        }

        public CompanySetting<string> TipodocOrdenCompraAprovisionaPedidoVenta
        {
            get
            {
                // The starting default is null, as with the other string settings. Callers need a
                // fallback when no value has been configured.
                if (!_TipodocOrdenCompraAprovisionaPedidoVenta.IsLoaded)
                {
                    _TipodocOrdenCompraAprovisionaPedidoVenta.Load();
                }

                return _TipodocOrdenCompraAprovisionaPedidoVenta;
            }
        }

        public CompanySetting<string> TipodocOrdenCompraDirectaAprovisionaPedidoVenta
        {
            get
            {
                // Loaded separately from the non-direct variant above, so one being loaded says
                // nothing about the other.
                if (!_TipodocOrdenCompraDirectaAprovisionaPedidoVenta.IsLoaded)
                {
                    _TipodocOrdenCompraDirectaAprovisionaPedidoVenta.Load();
                }

                return _TipodocOrdenCompraDirectaAprovisionaPedidoVenta;
            }
        }

        public CompanySetting<bool> ObtenerCostoCompraArticuloDesdeProvartParaCompra
        {
            get
            {
                if (!_ObtenerCostoCompraArticuloDesdeProvartParaCompra.IsLoaded)
                {
                    _ObtenerCostoCompraArticuloDesdeProvartParaCompra.Load();
                }

                return _ObtenerCostoCompraArticuloDesdeProvartParaCompra;
            }
        }

        /// <summary>
        /// The default is null, so callers must handle the case where no receiving warehouse is
        /// configured.
        /// </summary>
        public CompanySetting<string> BodegaRecepcionCompras
        {
            get
            {
                // Like the other getters, this returns the shared field. Changes made through it
                // affect every later reader of this group.
                if (!_BodegaRecepcionCompras.IsLoaded)
                {
                    _BodegaRecepcionCompras.Load();
                }

                return _BodegaRecepcionCompras;
            }
        }

        public CompanySetting<bool> RecalcularFechaVencimientoConFechaRecibe
        {
            get
            {
                // Starting default true, so a fresh group reports this option on until a stored
                // value is loaded.
                if (!_RecalcularFechaVencimientoConFechaRecibe.IsLoaded)
                {
                    _RecalcularFechaVencimientoConFechaRecibe.Load();
                }

                return _RecalcularFechaVencimientoConFechaRecibe;
            }
        }

        public CompanySetting<bool> CalcularReteFuenteOtrosCostos
        {
            get
            {
                // Lazy load on first read, the same as the other getters. The starting default is
                // false.
                if (!_CalcularReteFuenteOtrosCostos.IsLoaded)
                {
                    _CalcularReteFuenteOtrosCostos.Load();
                }

                return _CalcularReteFuenteOtrosCostos;
            }
        }

        public CompanySetting<bool> OcultarSaldoInventarioRemision
        {
            get
            {
                // Lazy load on first read. The starting default is false, set in the constructor.
                if (!_OcultarSaldoInventarioRemision.IsLoaded)
                {
                    _OcultarSaldoInventarioRemision.Load();
                }

                return _OcultarSaldoInventarioRemision;
            }
        }

        public CompanySetting<bool> UsaFlujoLegalizarCompras
        {
            get
            {
                // The last getter in the group, following the same load-once check as all the
                // others.
                if (!_UsaFlujoLegalizarCompras.IsLoaded)
                {
                    _UsaFlujoLegalizarCompras.Load();
                }

                return _UsaFlujoLegalizarCompras;
            }
        }

    }
}
