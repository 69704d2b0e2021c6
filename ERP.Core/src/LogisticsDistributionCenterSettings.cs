/*
 * Holds a company's distribution-centre options as typed CompanySetting objects, each tied to a
 * stored key and a default value. The constructor passes the unit of work, the optional map of
 * serialized current values and the deferred-load flag to the base class. It then creates every
 * setting from that same map, and only after all of them exist does it call LoadAllSettings. Each
 * public property returns its private setting, first calling Load on it when IsLoaded is false.
 * The properties hand out the setting objects rather than their values, so every caller shares the
 * instance this group holds.
 */
using System.Collections.Generic;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Core.Extensions;

namespace ERP.Core
{
    /// <summary>
    /// Groups the distribution centre options: default document types for each flow step, flags for
    /// the order approval flow, picking and dispatch options, and a few numeric defaults. It
    /// follows the same create-then-load pattern as the inventory settings group.
    /// </summary>
    public class LogisticsDistributionCenterSettings : CompanySettingsGroup
    {
        /// <summary>
        /// Private backing fields for each option. Callers reach them only through the loading
        /// getters below.
        /// </summary>
        private CompanySetting<string> _NitOperadorLogistico { get; set; }
        /// <summary>
        /// These seven document-type strings are created in the constructor with a null default, as
        /// are the other string settings except NitOperadorLogistico. Code reading them must
        /// therefore allow for null when nothing is stored.
        /// </summary>
        private CompanySetting<string> _Tipodocpredetpediafactura { get; set; }
        private CompanySetting<string> _TipodocPedidoARemisionParaDespachoPedido { get; set; }
        private CompanySetting<string> _TipodocpredetpediaTraslado { get; set; }
        private CompanySetting<string> _TipodocpredetlegalizaDV { get; set; }
        private CompanySetting<string> _TipodocpredetRemisionDespachoADevolucionDR { get; set; }
        private CompanySetting<string> _TipodocpredetlegalizaRC { get; set; }
        private CompanySetting<string> _Tipodocpredetcotizaafactura { get; set; }
        /// <summary>
        /// Bool flags hold a non-nullable bool, so unlike the int? vehicle there is no unset state
        /// distinct from the default passed to CreateSetting.
        /// </summary>
        private CompanySetting<bool> _FaseChequeoEnSeparacion { get; set; }
        private CompanySetting<bool> _UsarCampoDespachadorPlanilla { get; set; }
        private CompanySetting<bool> _GenerarRemisionParaDespachoPedidoDeVenta { get; set; }
        /// <summary>
        /// Nullable int, so "no default vehicle" is represented as null rather than 0.
        /// </summary>
        private CompanySetting<int?> _VehiculoPredet { get; set; }
        /// <summary>
        /// Stored as free text with a null default; nothing in this class checks its contents
        /// against any other record.
        /// </summary>
        private CompanySetting<string> _BodegaDevolucionesVentaCEDI { get; set; }
        private CompanySetting<string> _TipodocPredetSegmentaPedidos { get; set; }
        private CompanySetting<bool> _FaseSegmentacionPedidos { get; set; }
        /// <summary>
        /// Decimal option whose default is zero.
        /// </summary>
        private CompanySetting<decimal> _ValorMinimoVenta { get; set; }
        private CompanySetting<bool> _AprobarYCompletarSeparacionDePedidosSinValidaciones { get; set; }
        private CompanySetting<bool> _CEDICyrivik { get; set; }
        private CompanySetting<bool> _SepararSoloCantidadCompletaEnItartPedido { get; set; }
        private CompanySetting<bool> _RequerirCompraParaPedidosSinDisponibilidadDeInventario { get; set; }
        /// <summary>
        /// The four approval-flow flags each have their own key and their own getter, so each one
        /// is loaded on its own and callers can see any combination of values.
        /// </summary>
        private CompanySetting<bool> _FlujoAprobacionPedidoEjecutarAprobacionComercial { get; set; }
        private CompanySetting<bool> _FlujoAprobacionPedidoEjecutarAprobacionCartera { get; set; }
        private CompanySetting<bool> _FlujoAprobacionPedidoEjecutarSeparacionInventario { get; set; }
        private CompanySetting<bool> _FlujoAprobacionPedidoAprobarSinEjecutarFlujo { get; set; }
        /// <summary>
        /// The property name is in English, but the stored key is
        /// "ConfiguracionFlujoAprobacionPedidos". Keep the key as it is so existing stored values
        /// are still found.
        /// </summary>
        private CompanySetting<string> _SalesOrderApprovalFlowSetting { get; set; }
        /// <summary>
        /// Adding a setting needs three pieces that agree: this field, a CreateSetting call in the
        /// constructor, and a getter. If the field is never assigned, its getter throws
        /// NullReferenceException at the IsLoaded check.
        /// </summary>
        private CompanySetting<bool> _VistaPickingConfirmadoPermiteAgruparPedido { get; set; }

        /// <summary>
        /// Same contract as the inventory group: the arguments go to the base class, and each
        /// setting is created with serializedCurrentValues before any of them is loaded.
        /// </summary>
        public LogisticsDistributionCenterSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // Inicializar las propiedades con los settings correctos
            _NitOperadorLogistico = CreateSetting<string>("NitOperadorLogistico", string.Empty, UOW, serializedCurrentValues);
            // Every key literal except ConfiguracionFlujoAprobacionPedidos matches its field name
            // without the leading underscore. The literal, not the C# name, ties the setting to
            // its stored value, so renaming a field or property is harmless but editing a literal
            // is not.
            _Tipodocpredetpediafactura = CreateSetting<string>("Tipodocpredetpediafactura", null, UOW, serializedCurrentValues);
            _TipodocPedidoARemisionParaDespachoPedido = CreateSetting<string>("TipodocPedidoARemisionParaDespachoPedido", null, UOW, serializedCurrentValues);
            _TipodocpredetpediaTraslado = CreateSetting<string>("TipodocpredetpediaTraslado", null, UOW, serializedCurrentValues);
            _TipodocpredetlegalizaDV = CreateSetting<string>("TipodocpredetlegalizaDV", null, UOW, serializedCurrentValues);
            _TipodocpredetRemisionDespachoADevolucionDR = CreateSetting<string>("TipodocpredetRemisionDespachoADevolucionDR", null, UOW, serializedCurrentValues);
            _TipodocpredetlegalizaRC = CreateSetting<string>("TipodocpredetlegalizaRC", null, UOW, serializedCurrentValues);
            _Tipodocpredetcotizaafactura = CreateSetting<string>("Tipodocpredetcotizaafactura", null, UOW, serializedCurrentValues);
            // The generic argument must equal the field's type, or the assignment will not
            // compile. The default is typed to match: false for the flags and null for the
            // strings.
            _FaseChequeoEnSeparacion = CreateSetting<bool>("FaseChequeoEnSeparacion", false, UOW, serializedCurrentValues);
            // Defaults to true, unlike the other flags in this group.
            _UsarCampoDespachadorPlanilla = CreateSetting<bool>("UsarCampoDespachadorPlanilla", true, UOW, serializedCurrentValues);
            // Every call receives the same serializedCurrentValues dictionary, which is null when
            // the caller omits it, since null is the constructor's default.
            _GenerarRemisionParaDespachoPedidoDeVenta = CreateSetting<bool>("GenerarRemisionParaDespachoPedidoDeVenta", false, UOW, serializedCurrentValues);
            // A null default means no vehicle is preselected until one is stored.
            _VehiculoPredet = CreateSetting<int?>("VehiculoPredet", null, UOW, serializedCurrentValues);
            // UOW here is the member inherited from the base class, and it is read after the base
            // constructor has already run with the uow argument. The uow parameter itself is used
            // only in that base call.
            _BodegaDevolucionesVentaCEDI = CreateSetting<string>("BodegaDevolucionesVentaCEDI", null, UOW, serializedCurrentValues);
            _TipodocPredetSegmentaPedidos = CreateSetting<string>("TipodocPredetSegmentaPedidos", null, UOW, serializedCurrentValues);
            _FaseSegmentacionPedidos = CreateSetting<bool>("FaseSegmentacionPedidos", false, UOW, serializedCurrentValues);
            // decimal.Zero is the default, so with nothing stored the minimum sale value is 0.
            _ValorMinimoVenta = CreateSetting<decimal>("ValorMinimoVenta", decimal.Zero, UOW, serializedCurrentValues);
            // This flag has a false default like its neighbours. Whether approval skips
            // validations is decided wherever the value is read, not here.
            _AprobarYCompletarSeparacionDePedidosSinValidaciones = CreateSetting<bool>("AprobarYCompletarSeparacionDePedidosSinValidaciones", false, UOW, serializedCurrentValues);
            _CEDICyrivik = CreateSetting<bool>("CEDICyrivik", false, UOW, serializedCurrentValues);
            _SepararSoloCantidadCompletaEnItartPedido = CreateSetting<bool>("SepararSoloCantidadCompletaEnItartPedido", false, UOW, serializedCurrentValues);
            _RequerirCompraParaPedidosSinDisponibilidadDeInventario = CreateSetting<bool>("RequerirCompraParaPedidosSinDisponibilidadDeInventario", false, UOW, serializedCurrentValues);
            // The four FlujoAprobacionPedido flags all default to false. The code shown does not
            // enforce any rule linking them to each other or to the approval flow setting below.
            _FlujoAprobacionPedidoEjecutarAprobacionComercial = CreateSetting<bool>("FlujoAprobacionPedidoEjecutarAprobacionComercial", false, UOW, serializedCurrentValues);
            _FlujoAprobacionPedidoEjecutarAprobacionCartera = CreateSetting<bool>("FlujoAprobacionPedidoEjecutarAprobacionCartera", false, UOW, serializedCurrentValues);
            _FlujoAprobacionPedidoEjecutarSeparacionInventario = CreateSetting<bool>("FlujoAprobacionPedidoEjecutarSeparacionInventario", false, UOW, serializedCurrentValues);
            _FlujoAprobacionPedidoAprobarSinEjecutarFlujo = CreateSetting<bool>("FlujoAprobacionPedidoAprobarSinEjecutarFlujo", false, UOW, serializedCurrentValues);
            // The CreateSetting key and the property name differ here, so search for
            // "ConfiguracionFlujoAprobacionPedidos" when tracing where this value is stored.
            _SalesOrderApprovalFlowSetting = CreateSetting<string>("ConfiguracionFlujoAprobacionPedidos", null, UOW, serializedCurrentValues);
            // Keep every creation above the LoadAllSettings call that follows. That call runs
            // whether deferredLoad is true or false, since this constructor only forwards
            // deferredLoad to the base class.
            _VistaPickingConfirmadoPermiteAgruparPedido = CreateSetting<bool>("VistaPickingConfirmadoPermiteAgruparPedido", false, UOW, serializedCurrentValues);

            // Load all settings automatically
            LoadAllSettings();
        }

        #region Properties with automatic load

        /// <summary>
        /// The getters follow the pattern of the inventory group: load on the first read if needed,
        /// then return the shared setting instance.
        /// </summary>
        public CompanySetting<string> NitOperadorLogistico
        {
            // Each getter touches only its own field, so reading one setting never triggers Load
            // on another.
            get
            {
                // When the setting already reports IsLoaded as true, Load is skipped and the read
                // costs only this check.
                if (!_NitOperadorLogistico.IsLoaded)
                {
                    // Load is called on the shared instance itself, so whatever it loads is
                    // visible to every holder of the reference returned below.
                    _NitOperadorLogistico.Load();
                }
                // Returns the setting object, not its value. Because the field is assigned only in
                // the constructor, two reads of this property yield the same instance.
                return _NitOperadorLogistico;
            }
        }

        /// <summary>
        /// Trace: a group built with serializedCurrentValues left null still creates this setting
        /// with a null default. A read that finds IsLoaded false calls Load and then returns the
        /// field; a read that finds it true returns the field directly.
        /// </summary>
        public CompanySetting<string> Tipodocpredetpediafactura
        {
            get
            {
                if (!_Tipodocpredetpediafactura.IsLoaded)
                {
                    _Tipodocpredetpediafactura.Load();
                }
                return _Tipodocpredetpediafactura;
            }
        }

        /// <summary>
        /// This document type and the GenerarRemisionParaDespachoPedidoDeVenta flag are independent
        /// settings. This class does not require the type to be set when the flag is true.
        /// </summary>
        public CompanySetting<string> TipodocPedidoARemisionParaDespachoPedido
        {
            get
            {
                if (!_TipodocPedidoARemisionParaDespachoPedido.IsLoaded)
                {
                    _TipodocPedidoARemisionParaDespachoPedido.Load();
                }
                return _TipodocPedidoARemisionParaDespachoPedido;
            }
        }

        public CompanySetting<string> TipodocpredetpediaTraslado
        {
            get
            {
                if (!_TipodocpredetpediaTraslado.IsLoaded)
                {
                    _TipodocpredetpediaTraslado.Load();
                }
                return _TipodocpredetpediaTraslado;
            }
        }

        /// <summary>
        /// Same load-then-return shape as the other getters. The only difference between getters is
        /// the field they guard and return.
        /// </summary>
        public CompanySetting<string> TipodocpredetlegalizaDV
        {
            get
            {
                if (!_TipodocpredetlegalizaDV.IsLoaded)
                {
                    _TipodocpredetlegalizaDV.Load();
                }
                return _TipodocpredetlegalizaDV;
            }
        }

        public CompanySetting<string> TipodocpredetRemisionDespachoADevolucionDR
        {
            get
            {
                if (!_TipodocpredetRemisionDespachoADevolucionDR.IsLoaded)
                {
                    _TipodocpredetRemisionDespachoADevolucionDR.Load();
                }
                return _TipodocpredetRemisionDespachoADevolucionDR;
            }
        }

        public CompanySetting<string> TipodocpredetlegalizaRC
        {
            get
            {
                if (!_TipodocpredetlegalizaRC.IsLoaded)
                {
                    _TipodocpredetlegalizaRC.Load();
                }
                return _TipodocpredetlegalizaRC;
            }
        }

        public CompanySetting<string> Tipodocpredetcotizaafactura
        {
            get
            {
                if (!_Tipodocpredetcotizaafactura.IsLoaded)
                {
                    _Tipodocpredetcotizaafactura.Load();
                }
                return _Tipodocpredetcotizaafactura;
            }
        }

        /// <summary>
        /// The returned object is never null after construction, even when it carries the false
        /// default. Callers must test its value, not the reference.
        /// </summary>
        public CompanySetting<bool> FaseChequeoEnSeparacion
        {
            get
            {
                if (!_FaseChequeoEnSeparacion.IsLoaded)
                {
                    _FaseChequeoEnSeparacion.Load();
                }
                return _FaseChequeoEnSeparacion;
            }
        }

        public CompanySetting<bool> UsarCampoDespachadorPlanilla
        {
            get
            {
                if (!_UsarCampoDespachadorPlanilla.IsLoaded)
                {
                    _UsarCampoDespachadorPlanilla.Load();
                }
                return _UsarCampoDespachadorPlanilla;
            }
        }

        /// <summary>
        /// Returned as is; nothing here checks this flag against the document type used for
        /// dispatch remissions.
        /// </summary>
        public CompanySetting<bool> GenerarRemisionParaDespachoPedidoDeVenta
        {
            get
            {
                if (!_GenerarRemisionParaDespachoPedidoDeVenta.IsLoaded)
                {
                    _GenerarRemisionParaDespachoPedidoDeVenta.Load();
                }
                return _GenerarRemisionParaDespachoPedidoDeVenta;
            }
        }

        /// <summary>
        /// The returned setting holds int?, so callers must handle null when no vehicle is
        /// configured.
        /// </summary>
        public CompanySetting<int?> VehiculoPredet
        {
            get
            {
                if (!_VehiculoPredet.IsLoaded)
                {
                    _VehiculoPredet.Load();
                }
                return _VehiculoPredet;
            }
        }

        /// <summary>
        /// Null by default, so code that needs a returns location must handle the case where this
        /// setting holds no value.
        /// </summary>
        public CompanySetting<string> BodegaDevolucionesVentaCEDI
        {
            get
            {
                if (!_BodegaDevolucionesVentaCEDI.IsLoaded)
                {
                    _BodegaDevolucionesVentaCEDI.Load();
                }
                return _BodegaDevolucionesVentaCEDI;
            }
        }

        public CompanySetting<string> TipodocPredetSegmentaPedidos
        {
            get
            {
                if (!_TipodocPredetSegmentaPedidos.IsLoaded)
                {
                    _TipodocPredetSegmentaPedidos.Load();
                }
                return _TipodocPredetSegmentaPedidos;
            }
        }

        /// <summary>
        /// Shares a naming pattern with TipodocPredetSegmentaPedidos, but this class lets either
        /// one be set without the other.
        /// </summary>
        public CompanySetting<bool> FaseSegmentacionPedidos
        {
            get
            {
                if (!_FaseSegmentacionPedidos.IsLoaded)
                {
                    _FaseSegmentacionPedidos.Load();
                }
                return _FaseSegmentacionPedidos;
            }
        }

        /// <summary>
        /// Callers get the decimal setting instance. Its value is zero when nothing is stored.
        /// </summary>
        public CompanySetting<decimal> ValorMinimoVenta
        {
            // The value type is decimal rather than a nullable type, so there is no null case to
            // handle, only the zero default.
            get
            {
                if (!_ValorMinimoVenta.IsLoaded)
                {
                    _ValorMinimoVenta.Load();
                }
                return _ValorMinimoVenta;
            }
        }

        public CompanySetting<bool> AprobarYCompletarSeparacionDePedidosSinValidaciones
        {
            get
            {
                if (!_AprobarYCompletarSeparacionDePedidosSinValidaciones.IsLoaded)
                {
                    _AprobarYCompletarSeparacionDePedidosSinValidaciones.Load();
                }
                return _AprobarYCompletarSeparacionDePedidosSinValidaciones;
            }
        }

        /// <summary>
        /// A single bool flag with a false default. Its meaning comes only from the code that reads
        /// it.
        /// </summary>
        public CompanySetting<bool> CEDICyrivik
        {
            get
            {
                if (!_CEDICyrivik.IsLoaded)
                {
                    _CEDICyrivik.Load();
                }
                return _CEDICyrivik;
            }
        }

        public CompanySetting<bool> SepararSoloCantidadCompletaEnItartPedido
        {
            get
            {
                if (!_SepararSoloCantidadCompletaEnItartPedido.IsLoaded)
                {
                    _SepararSoloCantidadCompletaEnItartPedido.Load();
                }
                return _SepararSoloCantidadCompletaEnItartPedido;
            }
        }

        /// <summary>
        /// Loaded and returned independently of SepararSoloCantidadCompletaEnItartPedido; the two
        /// flags can be true together.
        /// </summary>
        public CompanySetting<bool> RequerirCompraParaPedidosSinDisponibilidadDeInventario
        {
            get
            {
                if (!_RequerirCompraParaPedidosSinDisponibilidadDeInventario.IsLoaded)
                {
                    _RequerirCompraParaPedidosSinDisponibilidadDeInventario.Load();
                }
                return _RequerirCompraParaPedidosSinDisponibilidadDeInventario;
            }
        }

        /// <summary>
        /// Each approval-flow getter loads only its own flag. Reading all four therefore calls Load
        /// up to four separate times, once for each setting that reports IsLoaded false.
        /// </summary>
        public CompanySetting<bool> FlujoAprobacionPedidoEjecutarAprobacionComercial
        {
            get
            {
                if (!_FlujoAprobacionPedidoEjecutarAprobacionComercial.IsLoaded)
                {
                    _FlujoAprobacionPedidoEjecutarAprobacionComercial.Load();
                }
                return _FlujoAprobacionPedidoEjecutarAprobacionComercial;
            }
        }

        public CompanySetting<bool> FlujoAprobacionPedidoEjecutarAprobacionCartera
        {
            get
            {
                if (!_FlujoAprobacionPedidoEjecutarAprobacionCartera.IsLoaded)
                {
                    _FlujoAprobacionPedidoEjecutarAprobacionCartera.Load();
                }
                return _FlujoAprobacionPedidoEjecutarAprobacionCartera;
            }
        }

        public CompanySetting<bool> FlujoAprobacionPedidoEjecutarSeparacionInventario
        {
            get
            {
                if (!_FlujoAprobacionPedidoEjecutarSeparacionInventario.IsLoaded)
                {
                    _FlujoAprobacionPedidoEjecutarSeparacionInventario.Load();
                }
                return _FlujoAprobacionPedidoEjecutarSeparacionInventario;
            }
        }

        /// <summary>
        /// Returned unchanged even when any of the three execute flags are also true. This class
        /// applies no precedence between them.
        /// </summary>
        public CompanySetting<bool> FlujoAprobacionPedidoAprobarSinEjecutarFlujo
        {
            get
            {
                if (!_FlujoAprobacionPedidoAprobarSinEjecutarFlujo.IsLoaded)
                {
                    _FlujoAprobacionPedidoAprobarSinEjecutarFlujo.Load();
                }
                return _FlujoAprobacionPedidoAprobarSinEjecutarFlujo;
            }
        }

        /// <summary>
        /// Returns the raw string stored under the "ConfiguracionFlujoAprobacionPedidos" key. Any
        /// parsing of its contents happens outside this class.
        /// </summary>
        public CompanySetting<string> SalesOrderApprovalFlowSetting
        {
            // Reads the field whose key differs from its name; the guard and return work exactly
            // as in the other getters.
            get
            {
                if (!_SalesOrderApprovalFlowSetting.IsLoaded)
                {
                    _SalesOrderApprovalFlowSetting.Load();
                }
                return _SalesOrderApprovalFlowSetting;
            }
        }

        /// <summary>
        /// A new setting needs a getter of this same shape. Returning the field without the
        /// IsLoaded check would hand callers a setting that may not be loaded.
        /// </summary>
        public CompanySetting<bool> VistaPickingConfirmadoPermiteAgruparPedido
        {
            get
            {
                if (!_VistaPickingConfirmadoPermiteAgruparPedido.IsLoaded)
                {
                    _VistaPickingConfirmadoPermiteAgruparPedido.Load();
                }
                return _VistaPickingConfirmadoPermiteAgruparPedido;
            }
        }

        #endregion
    }
}
