/*
 * Collects twenty-eight inventory, purchasing, variant, report and barcode company settings into
 * one CompanySettingsGroup. The constructor passes the unit of work, the optional serialized
 * values and deferredLoad to the base. It then builds each CompanySetting<T> with CreateSetting
 * from a key string and a default, and ends with LoadAllSettings. Every public property is a lazy
 * accessor: it calls Load when its setting reports IsLoaded as false, then returns the setting
 * field. The setting types are bool, string, int and DateTime, and the DateTime default comes from
 * DateTimeFormats in the imported FormatStrings namespace.
 */
using Fennetix.Common.Core.FormatStrings;
using Fennetix.Common.Data.Core.Repositories;
using System;
using System.Collections.Generic;

namespace ERP.Core.Mobile
{
    public class InventoryCompanySettings : CompanySettingsGroup
    {
        /// <summary>
        /// This setting is created under the key "BodegaPrincipal", without the ID suffix.
        /// CreateSetting receives the key string, not the field or property name, so renaming these
        /// members does not change which setting they hold.
        /// </summary>
        private CompanySetting<string> _BodegaPrincipalID;
        /// <summary>
        /// This is the only field whose name starts in lower case. Its public property is
        /// ControlExistenciasActivado, and its key has the same spelling as that property.
        /// </summary>
        private CompanySetting<bool> _controlExistenciasActivado;
        private CompanySetting<bool> _CostoVentaConUltCostoCompra;
        private CompanySetting<bool> _CostoPromedioSoloFCSINL;
        private CompanySetting<bool> _ImpedirArticuloEnNotaContable;
        private CompanySetting<bool> _SeparaEvaluExistPorCaja;
        private CompanySetting<bool> _SeparaInvenPediven;
        private CompanySetting<bool> _ObligaPesoArticulo;
        private CompanySetting<bool> _ConteoFisicoEmbalaje;
        /// <summary>
        /// The four Tipodoc settings are created with a null default, which is why the constructor
        /// writes the &lt;string&gt; type argument explicitly for each of them.
        /// </summary>
        private CompanySetting<string> _TipodocOrdenCompraAprovisionaPedidoVenta;
        private CompanySetting<string> _TipodocOrdenCompraDirectaAprovisionaPedidoVenta;
        private CompanySetting<string> _TipodocCompraParaRecepcionOrdenCompra;
        private CompanySetting<string> _TipodocRemisionParaRecepcionOrdenCompra;
        /// <summary>
        /// These four variant-related flags are all created with false as their default.
        /// </summary>
        private CompanySetting<bool> _CrearVariantesComoArticulos;
        private CompanySetting<bool> _CrearNombreVarianteSoloConCombinacion;
        private CompanySetting<bool> _PermitirVariacionesConCombinacionesIncompletas;
        private CompanySetting<bool> _NombreCombinacionCompuestaConNombreAtributo;
        private CompanySetting<string> _OcultarInformesDeInventarios;
        private CompanySetting<bool> _VerNombreComercialEnInformeRecordDeVentas;
        /// <summary>
        /// This is the only DateTime setting in the group. Its default is
        /// DateTimeFormats.DateFromMinimum rather than default(DateTime).
        /// </summary>
        private CompanySetting<DateTime> _RegistrarInventariosConItcontabHasta;
        private CompanySetting<string> _ProcesoInicializacionTablaCostosArticulo;
        private CompanySetting<bool> _ValorizarInventariosACostoPromedio;
        /// <summary>
        /// This is the only int setting. Its literal 0 default makes CreateSetting infer int, which
        /// matches this field's type.
        /// </summary>
        private CompanySetting<int> _FormatoInventario;
        private CompanySetting<bool> _UsaAsistenteCodBar;
        private CompanySetting<string> _FormatoCodigoBarra;
        /// <summary>
        /// The key for this field is "ValidarPermisosBodSolicitudTrasladoBodega", shorter than the
        /// member name. Its default is true, the only true default in this group.
        /// </summary>
        private CompanySetting<bool> _ValidarPermisosBodegaSolicitudTrasladoBodegas;
        /// <summary>
        /// The key for this field is "UsaControlExistenciaPedidoCotizacion"; the member names drop
        /// the Cotizacion part.
        /// </summary>
        private CompanySetting<bool> _UsaControlExistenciaPedido;
        private CompanySetting<bool> _SeleccionBodegaEtiquetas;
        /// <summary>
        /// The unit of work passed to CreateSetting is the uow parameter for the first group of
        /// settings and the base UOW member for the others. Bool, int and DateTime defaults let C#
        /// infer T, while null defaults need &lt;string&gt; written out.
        /// </summary>
        public InventoryCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            // Here the default is string.Empty, while every other string setting in this group
            // starts from null, so code that compares the main-warehouse value against null does
            // not match this default.
            _BodegaPrincipalID = CreateSetting("BodegaPrincipal", string.Empty, UOW, serializedCurrentValues);
            _controlExistenciasActivado = CreateSetting("ControlExistenciasActivado", false, uow, serializedCurrentValues);
            _CostoVentaConUltCostoCompra = CreateSetting("CostoVentaConUltCostoCompra", false, uow, serializedCurrentValues);
            _CostoPromedioSoloFCSINL = CreateSetting("CostoPromedioSoloFCSINL", false, uow, serializedCurrentValues);
            _ImpedirArticuloEnNotaContable = CreateSetting("ImpedirArticuloEnNotaContable", false, uow, serializedCurrentValues);
            _SeparaEvaluExistPorCaja = CreateSetting("SeparaEvaluExistPorCaja", false, uow, serializedCurrentValues);
            _SeparaInvenPediven = CreateSetting("SeparaInvenPediven", false, uow, serializedCurrentValues);
            _ObligaPesoArticulo = CreateSetting("ObligaPesoArticulo", false, uow, serializedCurrentValues);
            _ConteoFisicoEmbalaje = CreateSetting("ConteoFisicoEmbalaje", false, uow, serializedCurrentValues);
            _TipodocOrdenCompraAprovisionaPedidoVenta = CreateSetting<string>("TipodocOrdenCompraAprovisionaPedidoVenta", null, uow, serializedCurrentValues);
            _TipodocOrdenCompraDirectaAprovisionaPedidoVenta = CreateSetting<string>("TipodocOrdenCompraDirectaAprovisionaPedidoVenta", null, uow, serializedCurrentValues);
            _TipodocCompraParaRecepcionOrdenCompra = CreateSetting<string>("TipodocCompraParaRecepcionOrdenCompra", null, uow, serializedCurrentValues);
            _TipodocRemisionParaRecepcionOrdenCompra = CreateSetting<string>("TipodocRemisionParaRecepcionOrdenCompra", null, uow, serializedCurrentValues);
            _CrearVariantesComoArticulos = CreateSetting("CrearVariantesComoArticulos", false, uow, serializedCurrentValues);
            _CrearNombreVarianteSoloConCombinacion = CreateSetting("CrearNombreVarianteSoloConCombinacion", false, uow, serializedCurrentValues);
            _PermitirVariacionesConCombinacionesIncompletas = CreateSetting("PermitirVariacionesConCombinacionesIncompletas", false, uow, serializedCurrentValues);
            _NombreCombinacionCompuestaConNombreAtributo = CreateSetting("NombreCombinacionCompuestaConNombreAtributo", false, uow, serializedCurrentValues);
            _OcultarInformesDeInventarios = CreateSetting<string>("OcultarInformesDeInventarios", null, uow, serializedCurrentValues);
            _VerNombreComercialEnInformeRecordDeVentas = CreateSetting("VerNombreComercialEnInformeRecordDeVentas", false, uow, serializedCurrentValues);
            // The default comes from DateTimeFormats.DateFromMinimum, and its type sets T to
            // DateTime for this CreateSetting call.
            _RegistrarInventariosConItcontabHasta = CreateSetting("RegistrarInventariosConItcontabHasta", DateTimeFormats.DateFromMinimum, uow, serializedCurrentValues);
            _ProcesoInicializacionTablaCostosArticulo = CreateSetting<string>("ProcesoInicializacionTablaCostosArticulo", null, UOW, serializedCurrentValues);
            _ValorizarInventariosACostoPromedio = CreateSetting("ValorizarInventariosACostoPromedio", false, UOW, serializedCurrentValues);
            // The default is a plain 0, so T is int here. Writing 0M would make the result a
            // CompanySetting<decimal> that no longer fits the field.
            _FormatoInventario = CreateSetting("FormatoInventario", 0, UOW, serializedCurrentValues);
            _UsaAsistenteCodBar = CreateSetting("UsaAsistenteCodBar", false, UOW, serializedCurrentValues);
            _FormatoCodigoBarra = CreateSetting<string>("FormatoCodigoBarra", null, UOW, serializedCurrentValues);
            // Because the key differs from the member name, any search for this setting's stored
            // data has to use "ValidarPermisosBodSolicitudTrasladoBodega".
            _ValidarPermisosBodegaSolicitudTrasladoBodegas = CreateSetting("ValidarPermisosBodSolicitudTrasladoBodega", true, UOW, serializedCurrentValues);
            _UsaControlExistenciaPedido = CreateSetting("UsaControlExistenciaPedidoCotizacion", false, UOW, serializedCurrentValues);
            _SeleccionBodegaEtiquetas = CreateSetting("SeleccionBodegaEtiquetas", false, UOW, serializedCurrentValues);
            // LoadAllSettings runs after all twenty-eight fields are assigned. Any setting it
            // leaves unloaded is still loaded on its first read through its property.
            LoadAllSettings();
        }
        /// <summary>
        /// The same pattern holds for every property below: IsLoaded is checked on each read, Load
        /// runs only while it is false, and the backing field is then returned.
        /// </summary>
        public CompanySetting<string> BodegaPrincipalID
        {
            get
            {
                if (!_BodegaPrincipalID.IsLoaded) _BodegaPrincipalID.Load();
                return _BodegaPrincipalID;
            }
        }
        /// <summary>
        /// This property reads the lower-case field _controlExistenciasActivado, which was created
        /// under the key "ControlExistenciasActivado" with false as its default.
        /// </summary>
        public CompanySetting<bool> ControlExistenciasActivado
        {
            get
            {
                if (!_controlExistenciasActivado.IsLoaded) _controlExistenciasActivado.Load();
                return _controlExistenciasActivado;
            }
        }
        public CompanySetting<bool> CostoVentaConUltCostoCompra
        {
            get
            {
                if (!_CostoVentaConUltCostoCompra.IsLoaded) _CostoVentaConUltCostoCompra.Load();
                return _CostoVentaConUltCostoCompra;
            }
        }
        public CompanySetting<bool> CostoPromedioSoloFCSINL
        {
            get
            {
                if (!_CostoPromedioSoloFCSINL.IsLoaded) _CostoPromedioSoloFCSINL.Load();
                return _CostoPromedioSoloFCSINL;
            }
        }
        public CompanySetting<bool> ImpedirArticuloEnNotaContable
        {
            get
            {
                if (!_ImpedirArticuloEnNotaContable.IsLoaded) _ImpedirArticuloEnNotaContable.Load();
                return _ImpedirArticuloEnNotaContable;
            }
        }
        public CompanySetting<bool> SeparaEvaluExistPorCaja
        {
            get
            {
                if (!_SeparaEvaluExistPorCaja.IsLoaded) _SeparaEvaluExistPorCaja.Load();
                return _SeparaEvaluExistPorCaja;
            }
        }
        public CompanySetting<bool> SeparaInvenPediven
        {
            get
            {
                if (!_SeparaInvenPediven.IsLoaded) _SeparaInvenPediven.Load();
                return _SeparaInvenPediven;
            }
        }
        public CompanySetting<bool> ObligaPesoArticulo
        {
            get
            {
                if (!_ObligaPesoArticulo.IsLoaded) _ObligaPesoArticulo.Load();
                return _ObligaPesoArticulo;
            }
        }
        public CompanySetting<bool> ConteoFisicoEmbalaje
        {
            get
            {
                if (!_ConteoFisicoEmbalaje.IsLoaded) _ConteoFisicoEmbalaje.Load();
                return _ConteoFisicoEmbalaje;
            }
        }
        /// <summary>
        /// This is one of the four Tipodoc properties; each returns a string setting created with a
        /// null default.
        /// </summary>
        public CompanySetting<string> TipodocOrdenCompraAprovisionaPedidoVenta
        {
            get
            {
                if (!_TipodocOrdenCompraAprovisionaPedidoVenta.IsLoaded) _TipodocOrdenCompraAprovisionaPedidoVenta.Load();
                return _TipodocOrdenCompraAprovisionaPedidoVenta;
            }
        }
        public CompanySetting<string> TipodocOrdenCompraDirectaAprovisionaPedidoVenta
        {
            get
            {
                if (!_TipodocOrdenCompraDirectaAprovisionaPedidoVenta.IsLoaded) _TipodocOrdenCompraDirectaAprovisionaPedidoVenta.Load();
                return _TipodocOrdenCompraDirectaAprovisionaPedidoVenta;
            }
        }
        public CompanySetting<string> TipodocCompraParaRecepcionOrdenCompra
        {
            get
            {
                if (!_TipodocCompraParaRecepcionOrdenCompra.IsLoaded) _TipodocCompraParaRecepcionOrdenCompra.Load();
                return _TipodocCompraParaRecepcionOrdenCompra;
            }
        }
        public CompanySetting<string> TipodocRemisionParaRecepcionOrdenCompra
        {
            get
            {
                if (!_TipodocRemisionParaRecepcionOrdenCompra.IsLoaded) _TipodocRemisionParaRecepcionOrdenCompra.Load();
                return _TipodocRemisionParaRecepcionOrdenCompra;
            }
        }
        /// <summary>
        /// This is the first of the four variant properties; each returns a bool setting created
        /// with false as its default.
        /// </summary>
        public CompanySetting<bool> CrearVariantesComoArticulos
        {
            get
            {
                if (!_CrearVariantesComoArticulos.IsLoaded) _CrearVariantesComoArticulos.Load();
                return _CrearVariantesComoArticulos;
            }
        }
        public CompanySetting<bool> CrearNombreVarianteSoloConCombinacion
        {
            get
            {
                if (!_CrearNombreVarianteSoloConCombinacion.IsLoaded) _CrearNombreVarianteSoloConCombinacion.Load();
                return _CrearNombreVarianteSoloConCombinacion;
            }
        }
        public CompanySetting<bool> PermitirVariacionesConCombinacionesIncompletas
        {
            get
            {
                if (!_PermitirVariacionesConCombinacionesIncompletas.IsLoaded) _PermitirVariacionesConCombinacionesIncompletas.Load();
                return _PermitirVariacionesConCombinacionesIncompletas;
            }
        }
        public CompanySetting<bool> NombreCombinacionCompuestaConNombreAtributo
        {
            get
            {
                if (!_NombreCombinacionCompuestaConNombreAtributo.IsLoaded) _NombreCombinacionCompuestaConNombreAtributo.Load();
                return _NombreCombinacionCompuestaConNombreAtributo;
            }
        }
        /// <summary>
        /// Despite its report-hiding name, this is a string setting, not a bool, and it starts from
        /// a null default.
        /// </summary>
        public CompanySetting<string> OcultarInformesDeInventarios
        {
            get
            {
                if (!_OcultarInformesDeInventarios.IsLoaded) _OcultarInformesDeInventarios.Load();
                return _OcultarInformesDeInventarios;
            }
        }
        public CompanySetting<bool> VerNombreComercialEnInformeRecordDeVentas
        {
            get
            {
                if (!_VerNombreComercialEnInformeRecordDeVentas.IsLoaded) _VerNombreComercialEnInformeRecordDeVentas.Load();
                return _VerNombreComercialEnInformeRecordDeVentas;
            }
        }
        /// <summary>
        /// This property returns the DateTime setting created with DateTimeFormats.DateFromMinimum
        /// as its default.
        /// </summary>
        public CompanySetting<DateTime> RegistrarInventariosConItcontabHasta
        {
            get
            {
                if (!_RegistrarInventariosConItcontabHasta.IsLoaded) _RegistrarInventariosConItcontabHasta.Load();
                return _RegistrarInventariosConItcontabHasta;
            }
        }
        public CompanySetting<string> ProcesoInicializacionTablaCostosArticulo
        {
            get
            {
                if (!_ProcesoInicializacionTablaCostosArticulo.IsLoaded) _ProcesoInicializacionTablaCostosArticulo.Load();
                return _ProcesoInicializacionTablaCostosArticulo;
            }
        }
        public CompanySetting<bool> ValorizarInventariosACostoPromedio
        {
            get
            {
                if (!_ValorizarInventariosACostoPromedio.IsLoaded) _ValorizarInventariosACostoPromedio.Load();
                return _ValorizarInventariosACostoPromedio;
            }
        }
        /// <summary>
        /// This property returns the int setting created with 0 as its default.
        /// </summary>
        public CompanySetting<int> FormatoInventario
        {
            get
            {
                if (!_FormatoInventario.IsLoaded) _FormatoInventario.Load();
                return _FormatoInventario;
            }
        }
        public CompanySetting<bool> UsaAsistenteCodBar
        {
            get
            {
                if (!_UsaAsistenteCodBar.IsLoaded) _UsaAsistenteCodBar.Load();
                return _UsaAsistenteCodBar;
            }
        }
        /// <summary>
        /// The barcode format is a string setting with a null default, kept separate from the
        /// UsaAsistenteCodBar bool flag above.
        /// </summary>
        public CompanySetting<string> FormatoCodigoBarra
        {
            get
            {
                if (!_FormatoCodigoBarra.IsLoaded) _FormatoCodigoBarra.Load();
                return _FormatoCodigoBarra;
            }
        }
        /// <summary>
        /// This property is backed by the key "ValidarPermisosBodSolicitudTrasladoBodega" and by
        /// the only true default among the inventory settings.
        /// </summary>
        public CompanySetting<bool> ValidarPermisosBodegaSolicitudTrasladoBodegas
        {
            get
            {
                if (!_ValidarPermisosBodegaSolicitudTrasladoBodegas.IsLoaded) _ValidarPermisosBodegaSolicitudTrasladoBodegas.Load();
                return _ValidarPermisosBodegaSolicitudTrasladoBodegas;
            }
        }
        /// <summary>
        /// This property is backed by the key "UsaControlExistenciaPedidoCotizacion" rather than a
        /// key spelled like the property name.
        /// </summary>
        public CompanySetting<bool> UsaControlExistenciaPedido
        {
            get
            {
                if (!_UsaControlExistenciaPedido.IsLoaded) _UsaControlExistenciaPedido.Load();
                return _UsaControlExistenciaPedido;
            }
        }
        /// <summary>
        /// The last lazy accessor follows the same rule as the others: it calls Load only when the
        /// setting is not yet loaded.
        /// </summary>
        public CompanySetting<bool> SeleccionBodegaEtiquetas
        {
            get
            {
                if (!_SeleccionBodegaEtiquetas.IsLoaded) _SeleccionBodegaEtiquetas.Load();
                return _SeleccionBodegaEtiquetas;
            }
        }
    }
}
