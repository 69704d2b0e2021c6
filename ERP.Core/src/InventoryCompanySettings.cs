/*
 * Gathers the company-level inventory options (warehouse, stock control, costing, purchase
 * document types, item variants, reports, barcodes and permissions) into one settings group built
 * on CompanySettingsGroup. The constructor first creates each option through CreateSetting, giving
 * it a stored key, a typed default and the optional dictionary of serialized current values. Only
 * after every option exists does it call LoadAllSettings. Each public property returns the
 * CompanySetting held in its private backing member, calling Load on it first whenever IsLoaded is
 * still false. Callers therefore get the setting object rather than a bare value, and must read
 * the value from it.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core.FormatStrings;
using Fennetix.Common.Data.Core.Repositories;

namespace ERP.Core
{
    /// <summary>
    /// Holds one typed CompanySetting per option. The type argument fixes whether the option's
    /// default and value are a string, bool, DateTime or int, so changing an option's type means
    /// changing its member, its CreateSetting call and its getter together.
    /// </summary>
    public class InventoryCompanySettings : CompanySettingsGroup
    {
        /// <summary>
        /// The backing members are private and are only assigned in the constructor below; outside
        /// code reaches them solely through the matching public getters. Adding an option means
        /// adding a member here, a CreateSetting call in the constructor and a getter in the region
        /// below.
        /// </summary>
        private CompanySetting<string> _BodegaPrincipalID { get; set; }
        private CompanySetting<bool> _controlExistenciasActivado { get; set; }
        private CompanySetting<bool> _CostoVentaConUltCostoCompra { get; set; }
        private CompanySetting<bool> _CostoPromedioSoloFCSINL { get; set; }
        private CompanySetting<bool> _ImpedirArticuloEnNotaContable { get; set; }
        private CompanySetting<bool> _SeparaEvaluExistPorCaja { get; set; }
        private CompanySetting<bool> _SeparaInvenPediven { get; set; }
        private CompanySetting<bool> _ObligaPesoArticulo { get; set; }
        private CompanySetting<bool> _ConteoFisicoEmbalaje { get; set; }
        private CompanySetting<string> _TipodocOrdenCompraAprovisionaPedidoVenta { get; set; }
        private CompanySetting<string> _TipodocOrdenCompraDirectaAprovisionaPedidoVenta { get; set; }
        private CompanySetting<string> _TipodocCompraParaRecepcionOrdenCompra { get; set; }
        private CompanySetting<string> _TipodocRemisionParaRecepcionOrdenCompra { get; set; }
        private CompanySetting<bool> _CrearVariantesComoArticulos { get; set; }
        private CompanySetting<bool> _CrearNombreVarianteSoloConCombinacion { get; set; }
        private CompanySetting<bool> _PermitirVariacionesConCombinacionesIncompletas { get; set; }
        private CompanySetting<bool> _NombreCombinacionCompuestaConNombreAtributo { get; set; }
        private CompanySetting<string> _OcultarInformesDeInventarios { get; set; }
        private CompanySetting<bool> _VerNombreComercialEnInformeRecordDeVentas { get; set; }
        private CompanySetting<bool> _ValidarUsuarioArea { get; set; }
        private CompanySetting<DateTime> _RegistrarInventariosConItcontabHasta { get; set; }
        private CompanySetting<string> _ProcesoInicializacionTablaCostosArticulo { get; set; }
        private CompanySetting<bool> _ValorizarInventariosACostoPromedio { get; set; }
        private CompanySetting<int> _FormatoInventario { get; set; }
        private CompanySetting<bool> _UsaAsistenteCodBar { get; set; }
        private CompanySetting<string> _FormatoCodigoBarra { get; set; }
        private CompanySetting<bool> _ValidarPermisosBodegaSolicitudTrasladoBodegas { get; set; }
        private CompanySetting<bool> _UsaControlExistenciaPedido { get; set; }
        private CompanySetting<bool> _SeleccionBodegaEtiquetas { get; set; }

        /// <summary>
        /// serializedCurrentValues defaults to null and deferredLoad to false. Both are handed to
        /// the base constructor, and serializedCurrentValues is also passed to every CreateSetting
        /// call, so all options are built from the same dictionary of strings.
        /// </summary>
        public InventoryCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // Inicializar las propiedades con los settings correctos
            _BodegaPrincipalID = CreateSetting<string>("BodegaPrincipal", string.Empty, UOW, serializedCurrentValues);
            // The first argument of each call is the key handed to CreateSetting, and it does not
            // always match the member name. The keys BodegaPrincipal,
            // ValidarPermisosBodSolicitudTrasladoBodega and UsaControlExistenciaPedidoCotizacion
            // differ from their members, so renaming a member or property should leave its key
            // string exactly as it is.
            _controlExistenciasActivado = CreateSetting<bool>("ControlExistenciasActivado", false, uow, serializedCurrentValues);
            _CostoVentaConUltCostoCompra = CreateSetting<bool>("CostoVentaConUltCostoCompra", false, uow, serializedCurrentValues);
            _CostoPromedioSoloFCSINL = CreateSetting<bool>("CostoPromedioSoloFCSINL", false, uow, serializedCurrentValues);
            _ImpedirArticuloEnNotaContable = CreateSetting<bool>("ImpedirArticuloEnNotaContable", false, uow, serializedCurrentValues);
            _SeparaEvaluExistPorCaja = CreateSetting<bool>("SeparaEvaluExistPorCaja", false, uow, serializedCurrentValues);
            _SeparaInvenPediven = CreateSetting<bool>("SeparaInvenPediven", false, uow, serializedCurrentValues);
            _ObligaPesoArticulo = CreateSetting<bool>("ObligaPesoArticulo", false, uow, serializedCurrentValues);
            _ConteoFisicoEmbalaje = CreateSetting<bool>("ConteoFisicoEmbalaje", false, uow, serializedCurrentValues);
            // These four document-type options, like the other string options below, default to
            // null. The one exception is BodegaPrincipal, which defaults to string.Empty, so code
            // that reads these string options has to cope with a null value.
            _TipodocOrdenCompraAprovisionaPedidoVenta = CreateSetting<string>("TipodocOrdenCompraAprovisionaPedidoVenta", null, uow, serializedCurrentValues);
            _TipodocOrdenCompraDirectaAprovisionaPedidoVenta = CreateSetting<string>("TipodocOrdenCompraDirectaAprovisionaPedidoVenta", null, uow, serializedCurrentValues);
            _TipodocCompraParaRecepcionOrdenCompra = CreateSetting<string>("TipodocCompraParaRecepcionOrdenCompra", null, uow, serializedCurrentValues);
            _TipodocRemisionParaRecepcionOrdenCompra = CreateSetting<string>("TipodocRemisionParaRecepcionOrdenCompra", null, uow, serializedCurrentValues);
            _CrearVariantesComoArticulos = CreateSetting<bool>("CrearVariantesComoArticulos", false, uow, serializedCurrentValues);
            _CrearNombreVarianteSoloConCombinacion = CreateSetting<bool>("CrearNombreVarianteSoloConCombinacion", false, uow, serializedCurrentValues);
            _PermitirVariacionesConCombinacionesIncompletas = CreateSetting<bool>("PermitirVariacionesConCombinacionesIncompletas", false, uow, serializedCurrentValues);
            _NombreCombinacionCompuestaConNombreAtributo = CreateSetting<bool>("NombreCombinacionCompuestaConNombreAtributo", false, uow, serializedCurrentValues);
            _OcultarInformesDeInventarios = CreateSetting<string>("OcultarInformesDeInventarios", null, uow, serializedCurrentValues);
            _VerNombreComercialEnInformeRecordDeVentas = CreateSetting<bool>("VerNombreComercialEnInformeRecordDeVentas", false, uow, serializedCurrentValues);
            _ValidarUsuarioArea = CreateSetting<bool>("ValidarUsuarioArea", false, uow, serializedCurrentValues);
            // A DateTime cannot be null, so the default here is DateTimeFormats.DateFromMinimum
            // rather than null. This is the only DateTime option in the group.
            _RegistrarInventariosConItcontabHasta = CreateSetting<DateTime>("RegistrarInventariosConItcontabHasta", DateTimeFormats.DateFromMinimum, uow, serializedCurrentValues);
            _ProcesoInicializacionTablaCostosArticulo = CreateSetting<string>("ProcesoInicializacionTablaCostosArticulo", null, UOW, serializedCurrentValues);
            _ValorizarInventariosACostoPromedio = CreateSetting<bool>("ValorizarInventariosACostoPromedio", false, UOW, serializedCurrentValues);
            // FormatoInventario is the only int option in the group, and it defaults to 0.
            _FormatoInventario = CreateSetting<int>("FormatoInventario", 0, UOW, serializedCurrentValues);
            _UsaAsistenteCodBar = CreateSetting<bool>("UsaAsistenteCodBar", false, UOW, serializedCurrentValues);
            _FormatoCodigoBarra = CreateSetting<string>("FormatoCodigoBarra", null, UOW, serializedCurrentValues);
            // This is the only bool option whose default is true; every other bool option created
            // in this constructor defaults to false.
            _ValidarPermisosBodegaSolicitudTrasladoBodegas = CreateSetting<bool>("ValidarPermisosBodSolicitudTrasladoBodega", true, UOW, serializedCurrentValues);
            _UsaControlExistenciaPedido = CreateSetting<bool>("UsaControlExistenciaPedidoCotizacion", false, UOW, serializedCurrentValues);
            // This is the last CreateSetting call, and it must stay ahead of the LoadAllSettings
            // call below. That way all 29 backing members have been assigned by the time loading
            // runs, and a new option must also be created above that call.
            _SeleccionBodegaEtiquetas = CreateSetting<bool>("SeleccionBodegaEtiquetas", false, UOW, serializedCurrentValues);


            // Load all settings automatically
            LoadAllSettings();
        }

        #region Properties with automatic load

        /// <summary>
        /// Returns the option created under the key BodegaPrincipal rather than the property name.
        /// Its default is string.Empty, unlike the null default of the other string options.
        /// </summary>
        public CompanySetting<string> BodegaPrincipalID
        {
            get
            {
                // Load is called only while the option reports IsLoaded as false. Once it reports
                // itself loaded, every later call to this getter skips loading and simply returns
                // it. Every getter in this region follows the same check-then-load pattern.
                if (!_BodegaPrincipalID.IsLoaded)
                {
                    _BodegaPrincipalID.Load();
                }
                // Hands back the object held in the backing member rather than its value, so
                // callers read the value from the returned setting.
                return _BodegaPrincipalID;
            }
        }

        /// <summary>
        /// The backing member for this option starts with a lower-case letter, unlike the others.
        /// Its key, ControlExistenciasActivado, matches the property name, and its default is
        /// false.
        /// </summary>
        public CompanySetting<bool> ControlExistenciasActivado
        {
            get
            {
                if (!_controlExistenciasActivado.IsLoaded)
                {
                    _controlExistenciasActivado.Load();
                }
                return _controlExistenciasActivado;
            }
        }

        public CompanySetting<bool> CostoVentaConUltCostoCompra
        {
            get
            {
                if (!_CostoVentaConUltCostoCompra.IsLoaded)
                {
                    _CostoVentaConUltCostoCompra.Load();
                }
                return _CostoVentaConUltCostoCompra;
            }
        }

        /// <summary>
        /// The key CostoPromedioSoloFCSINL is used exactly as the member name spells it. The
        /// default is false.
        /// </summary>
        public CompanySetting<bool> CostoPromedioSoloFCSINL
        {
            get
            {
                if (!_CostoPromedioSoloFCSINL.IsLoaded)
                {
                    _CostoPromedioSoloFCSINL.Load();
                }
                return _CostoPromedioSoloFCSINL;
            }
        }

        public CompanySetting<bool> ImpedirArticuloEnNotaContable
        {
            get
            {
                if (!_ImpedirArticuloEnNotaContable.IsLoaded)
                {
                    _ImpedirArticuloEnNotaContable.Load();
                }
                return _ImpedirArticuloEnNotaContable;
            }
        }

        public CompanySetting<bool> SeparaEvaluExistPorCaja
        {
            get
            {
                if (!_SeparaEvaluExistPorCaja.IsLoaded)
                {
                    _SeparaEvaluExistPorCaja.Load();
                }
                return _SeparaEvaluExistPorCaja;
            }
        }

        public CompanySetting<bool> SeparaInvenPediven
        {
            get
            {
                if (!_SeparaInvenPediven.IsLoaded)
                {
                    _SeparaInvenPediven.Load();
                }
                return _SeparaInvenPediven;
            }
        }

        public CompanySetting<bool> ObligaPesoArticulo
        {
            get
            {
                if (!_ObligaPesoArticulo.IsLoaded)
                {
                    _ObligaPesoArticulo.Load();
                }
                return _ObligaPesoArticulo;
            }
        }

        public CompanySetting<bool> ConteoFisicoEmbalaje
        {
            get
            {
                if (!_ConteoFisicoEmbalaje.IsLoaded)
                {
                    _ConteoFisicoEmbalaje.Load();
                }
                return _ConteoFisicoEmbalaje;
            }
        }

        /// <summary>
        /// This is the first of four getters for the purchase document-type options. All four are
        /// string options whose default is null, so a caller may receive a setting with no document
        /// type.
        /// </summary>
        public CompanySetting<string> TipodocOrdenCompraAprovisionaPedidoVenta
        {
            get
            {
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
                if (!_TipodocOrdenCompraDirectaAprovisionaPedidoVenta.IsLoaded)
                {
                    _TipodocOrdenCompraDirectaAprovisionaPedidoVenta.Load();
                }
                return _TipodocOrdenCompraDirectaAprovisionaPedidoVenta;
            }
        }

        public CompanySetting<string> TipodocCompraParaRecepcionOrdenCompra
        {
            get
            {
                if (!_TipodocCompraParaRecepcionOrdenCompra.IsLoaded)
                {
                    _TipodocCompraParaRecepcionOrdenCompra.Load();
                }
                return _TipodocCompraParaRecepcionOrdenCompra;
            }
        }

        public CompanySetting<string> TipodocRemisionParaRecepcionOrdenCompra
        {
            get
            {
                if (!_TipodocRemisionParaRecepcionOrdenCompra.IsLoaded)
                {
                    _TipodocRemisionParaRecepcionOrdenCompra.Load();
                }
                return _TipodocRemisionParaRecepcionOrdenCompra;
            }
        }

        /// <summary>
        /// This is the first of four bool options about item variants and their names, and each
        /// defaults to false.
        /// </summary>
        public CompanySetting<bool> CrearVariantesComoArticulos
        {
            get
            {
                if (!_CrearVariantesComoArticulos.IsLoaded)
                {
                    _CrearVariantesComoArticulos.Load();
                }
                return _CrearVariantesComoArticulos;
            }
        }

        public CompanySetting<bool> CrearNombreVarianteSoloConCombinacion
        {
            get
            {
                if (!_CrearNombreVarianteSoloConCombinacion.IsLoaded)
                {
                    _CrearNombreVarianteSoloConCombinacion.Load();
                }
                return _CrearNombreVarianteSoloConCombinacion;
            }
        }

        public CompanySetting<bool> PermitirVariacionesConCombinacionesIncompletas
        {
            get
            {
                if (!_PermitirVariacionesConCombinacionesIncompletas.IsLoaded)
                {
                    _PermitirVariacionesConCombinacionesIncompletas.Load();
                }
                return _PermitirVariacionesConCombinacionesIncompletas;
            }
        }

        public CompanySetting<bool> NombreCombinacionCompuestaConNombreAtributo
        {
            get
            {
                if (!_NombreCombinacionCompuestaConNombreAtributo.IsLoaded)
                {
                    _NombreCombinacionCompuestaConNombreAtributo.Load();
                }
                return _NombreCombinacionCompuestaConNombreAtributo;
            }
        }

        /// <summary>
        /// Although it is named like a switch, this option is stored as a string rather than a
        /// bool. Its default is null.
        /// </summary>
        public CompanySetting<string> OcultarInformesDeInventarios
        {
            get
            {
                if (!_OcultarInformesDeInventarios.IsLoaded)
                {
                    _OcultarInformesDeInventarios.Load();
                }
                return _OcultarInformesDeInventarios;
            }
        }

        /// <summary>
        /// When on, users see only the documents of the data areas they are assigned to.
        /// </summary>
        public CompanySetting<bool> ValidarUsuarioArea
        {
            get
            {
                if (!_ValidarUsuarioArea.IsLoaded)
                {
                    _ValidarUsuarioArea.Load();
                }
                return _ValidarUsuarioArea;
            }
        }

        /// <summary>
        /// The getters in this region do not follow the order in which the backing members are
        /// declared; this one is declared before ValidarUsuarioArea but appears after it. Order
        /// makes no difference here, because each getter touches only its own member.
        /// </summary>
        public CompanySetting<bool> VerNombreComercialEnInformeRecordDeVentas
        {
            get
            {
                if (!_VerNombreComercialEnInformeRecordDeVentas.IsLoaded)
                {
                    _VerNombreComercialEnInformeRecordDeVentas.Load();
                }
                return _VerNombreComercialEnInformeRecordDeVentas;
            }
        }

        /// <summary>
        /// The date option returned here was created with DateTimeFormats.DateFromMinimum as its
        /// default, so a caller who compares against a cut-off date should expect that value when
        /// nothing else has been supplied.
        /// </summary>
        public CompanySetting<DateTime> RegistrarInventariosConItcontabHasta
        {
            get
            {
                if (!_RegistrarInventariosConItcontabHasta.IsLoaded)
                {
                    _RegistrarInventariosConItcontabHasta.Load();
                }
                return _RegistrarInventariosConItcontabHasta;
            }
        }

        /// <summary>
        /// This is a string option with a null default, so it has no value unless one is supplied.
        /// </summary>
        public CompanySetting<string> ProcesoInicializacionTablaCostosArticulo
        {
            get
            {
                if (!_ProcesoInicializacionTablaCostosArticulo.IsLoaded)
                {
                    _ProcesoInicializacionTablaCostosArticulo.Load();
                }
                return _ProcesoInicializacionTablaCostosArticulo;
            }
        }

        /// <summary>
        /// This is a bool option with a false default. It is one of three costing-related switches,
        /// along with CostoVentaConUltCostoCompra and CostoPromedioSoloFCSINL.
        /// </summary>
        public CompanySetting<bool> ValorizarInventariosACostoPromedio
        {
            get
            {
                if (!_ValorizarInventariosACostoPromedio.IsLoaded)
                {
                    _ValorizarInventariosACostoPromedio.Load();
                }
                return _ValorizarInventariosACostoPromedio;
            }
        }

        /// <summary>
        /// Returns the group's only int option, which defaults to 0. Callers get the setting
        /// object, not the int itself.
        /// </summary>
        public CompanySetting<int> FormatoInventario
        {
            get
            {
                if (!_FormatoInventario.IsLoaded)
                {
                    _FormatoInventario.Load();
                }
                return _FormatoInventario;
            }
        }

        /// <summary>
        /// This bool option defaults to false. It sits alongside FormatoCodigoBarra, the string
        /// option in the next getter, which defaults to null.
        /// </summary>
        public CompanySetting<bool> UsaAsistenteCodBar
        {
            get
            {
                if (!_UsaAsistenteCodBar.IsLoaded)
                {
                    _UsaAsistenteCodBar.Load();
                }
                return _UsaAsistenteCodBar;
            }
        }

        public CompanySetting<string> FormatoCodigoBarra
        {
            get
            {
                if (!_FormatoCodigoBarra.IsLoaded)
                {
                    _FormatoCodigoBarra.Load();
                }
                return _FormatoCodigoBarra;
            }
        }

        /// <summary>
        /// This option is stored under the shorter key ValidarPermisosBodSolicitudTrasladoBodega.
        /// It is also the only bool option that defaults to true, so it is on unless some other
        /// value is supplied.
        /// </summary>
        public CompanySetting<bool> ValidarPermisosBodegaSolicitudTrasladoBodegas
        {
            get
            {
                if (!_ValidarPermisosBodegaSolicitudTrasladoBodegas.IsLoaded)
                {
                    _ValidarPermisosBodegaSolicitudTrasladoBodegas.Load();
                }
                return _ValidarPermisosBodegaSolicitudTrasladoBodegas;
            }
        }

        /// <summary>
        /// Created under the key UsaControlExistenciaPedidoCotizacion, which is longer than the
        /// property name. Its default is false.
        /// </summary>
        public CompanySetting<bool> UsaControlExistenciaPedido
        {
            get
            {
                if (!_UsaControlExistenciaPedido.IsLoaded)
                {
                    _UsaControlExistenciaPedido.Load();
                }
                return _UsaControlExistenciaPedido;
            }
        }

        /// <summary>
        /// This is the last getter, and its key matches the property name. Its default is false,
        /// and it uses the same check-then-load pattern as every getter above.
        /// </summary>
        public CompanySetting<bool> SeleccionBodegaEtiquetas
        {
            get
            {
                if (!_SeleccionBodegaEtiquetas.IsLoaded)
                {
                    _SeleccionBodegaEtiquetas.Load();
                }
                return _SeleccionBodegaEtiquetas;
            }
        }
        #endregion
    }
}
