/*
 * Holds one empresa record as a BindableBase object. It carries a long run of scalar settings and
 * identifiers, and every scalar setter raises a change notification. Related records are reached
 * through navigation properties that defer their reads to a delegate stored in LazyLoader, and
 * those getters hand the delegate and their backing field by reference to a Load extension method.
 * The parameterless constructor seeds the listed collection navigations with empty HashSet
 * instances, and the second constructor chains to it before it stores the delegate. Single-record
 * navigations that have a key property first ask the inherited ShoudLoadNavigationProperty whether
 * to reload. Only then do they call Load.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

#nullable disable
namespace ERP.Entities
{
    /// <summary>
    /// Scalar properties all share one shape: a private backing field, a getter that returns it,
    /// and a setter that writes the field before it calls OnPropertyChanged with the property name
    /// as a string literal. Navigation setters are different: they write their field and raise
    /// nothing, and their getters defer to LazyLoader. OnPropertyChanged and
    /// ShoudLoadNavigationProperty are called without qualification and are not declared in this
    /// class, so C# resolves both as members inherited through BindableBase.
    /// </summary>
    public class empresa : BindableBase
    {
        /// <summary>
        /// Gives the collection navigations empty HashSet instances through their setters, which
        /// only write the backing fields, so a new empresa can take added children before any read
        /// reaches Load. The setters are used here because a getter would pass LazyLoader to Load,
        /// and LazyLoader is still null at this point even when the lazyLoader overload is running.
        /// Reference navigations such as ciudad, empresapadre, depend and tipodocp are not touched,
        /// so they start as null.
        /// </summary>
        public empresa()
        {
            // A HashSet keeps at most one entry per item, judged by the element type's Equals and
            // GetHashCode, so adding the same actiecon instance twice leaves Count at 1. That rule
            // holds only while this HashSet stays in place: if another ICollection, such as a
            // List, is later assigned through the setter, duplicates are allowed for that
            // property.
            this.actiecones = new HashSet<actiecon>();
            // amordif is both the property name and its element type. Inside new HashSet<amordif>,
            // C# looks the name up only among types, so the property does not hide the type.
            this.amordif = new HashSet<amordif>();
            this.amortizas = new HashSet<amortiza>();
            this.archivos = new HashSet<archivo>();
            this.areacostos = new HashSet<areacosto>();
            this.areadatos = new HashSet<areadatos>();
            this.artatributos = new HashSet<artatributo>();
            this.artcolores = new HashSet<artcolor>();
            this.artconfiguraciones = new HashSet<artconfiguracion>();
            this.artcostoarticulos = new HashSet<artcostoarticulo>();
            this.artestilos = new HashSet<artestilo>();
            this.artgrupodimalmacenamientos = new HashSet<artgrupodimalmacenamiento>();
            this.artgrupodimalmacenamientoarticulos = new HashSet<artgrupodimalmacenamientoarticulo>();
            this.artgrupodimarticulos = new HashSet<artgrupodimarticulo>();
            this.artgrupodimarticuloarticulos = new HashSet<artgrupodimarticuloarticulo>();
            this.artgrupodimseguimientos = new HashSet<artgrupodimseguimiento>();
            this.artgrupodimseguimientoarticulos = new HashSet<artgrupodimseguimientoarticulo>();
            this.arthistocompras = new HashSet<arthistocompra>();
            // articulos and the other collections seeded here are non-null from the start. Callers
            // can enumerate them or Add to them without a null check, as long as nothing later
            // assigns null through the setter.
            this.articulos = new HashSet<articulo>();
            this.articuloarttags = new HashSet<articuloarttag>();
            this.articulobases = new HashSet<articulobase>();
            this.articulorelaciones = new HashSet<articulorelacion>();
            this.articulotiporelaciones = new HashSet<articulotiporelacion>();
            this.artkits = new HashSet<artkit>();
            this.artopcionesvalortipoatributos = new HashSet<artopcionesvalortipoatributo>();
            this.artsfavoritovend = new HashSet<artsfavoritovend>();
            this.artspromos = new HashSet<artspromo>();
            this.arttags = new HashSet<arttag>();
            this.arttamanos = new HashSet<arttamano>();
            this.arttipoatributos = new HashSet<arttipoatributo>();
            this.artvalores = new HashSet<artvalor>();
            this.artvaloratributoarticulobases = new HashSet<artvaloratributoarticulobase>();
            this.artvaloratributoarticulomaestros = new HashSet<artvaloratributoarticulomaestro>();
            this.artvalortextos = new HashSet<artvalortexto>();
            this.artvariantecombinaciones = new HashSet<artvariantecombinacion>();
            // The atf-prefixed collections seeded from here to atfubicacionactivos are separate
            // HashSets. Filling one leaves the others empty.
            this.atfaccesorioactivos = new HashSet<atfaccesorioactivo>();
            this.atfactivos = new HashSet<atfactivo>();
            this.atfctasperfilcontab = new HashSet<atfctasperfilcontab>();
            this.atffactorconsumos = new HashSet<atffactorconsumo>();
            this.atfgrupoactivos = new HashSet<atfgrupoactivo>();
            this.atfitfactorconsumos = new HashSet<atfitfactorconsumo>();
            this.atflibrodeprecias = new HashSet<atflibrodeprecia>();
            this.atflibrodepreciaactivos = new HashSet<atflibrodepreciaactivo>();
            this.atfperfilcontab = new HashSet<atfperfilcontab>();
            this.atfubicacionactivos = new HashSet<atfubicacionactivo>();
            this.barrios = new HashSet<barrio>();
            this.baseivadocs = new HashSet<baseivadoc>();
            this.bodegas = new HashSet<bodega>();
            this.cajamenores = new HashSet<cajamenor>();
            this.cajapos = new HashSet<cajapos>();
            this.cambiosapps = new HashSet<cambiosapp>();
            this.canalventas = new HashSet<canalventa>();
            this.cargos = new HashSet<cargo>();
            this.categorias = new HashSet<categoria>();
            this.categoriagastos = new HashSet<categoriagasto>();
            this.categoriaproyectos = new HashSet<categoriaproyecto>();
            this.causperdioportus = new HashSet<causperdioportu>();
            this.ccostos = new HashSet<ccosto>();
            this.cheques = new HashSet<cheque>();
            this.chequecausaldev = new HashSet<chequecausaldev>();
            this.ciudades = new HashSet<ciudad>();
            this.clasifidocs = new HashSet<clasifidoc>();
            this.clientes = new HashSet<cliente>();
            this.clientemarcavend = new HashSet<clientemarcavend>();
            this.cntactivireles = new HashSet<cntactivirel>();
            this.codbares = new HashSet<codbar>();
            this.coddianes = new HashSet<coddian>();
            this.coddiancatalogonombrevalores = new HashSet<coddiancatalogonombrevalor>();
            this.coddianvalores = new HashSet<coddianvalor>();
            this.codeudores = new HashSet<codeudor>();
            this.codigos = new HashSet<codigos>();
            this.colores = new HashSet<color>();
            this.conceptos = new HashSet<concepto>();
            this.conceptofijos = new HashSet<conceptofijo>();
            this.conceptonominas = new HashSet<conceptonomina>();
            this.conceptonov = new HashSet<conceptonov>();
            this.conciliabancos = new HashSet<conciliabanco>();
            this.condicionpromos = new HashSet<condicionpromo>();
            this.condipagos = new HashSet<condipago>();
            this.consservicios = new HashSet<consservicio>();
            this.contratos = new HashSet<contrato>();
            this.contratocops = new HashSet<contratocop>();
            this.copropiedades = new HashSet<copropiedad>();
            this.costeo_artstmps = new HashSet<costeo_artstmp>();
            this.costeo_seguimientos = new HashSet<costeo_seguimiento>();
            // The element type is spelled costeoTmp with a capital T, while the property is all
            // lower case. C# names are case-sensitive, so both spellings must be kept exactly as
            // written.
            this.costeotmps = new HashSet<costeoTmp>();
            this.costoarts = new HashSet<costoart>();
            this.crmactivireles = new HashSet<crmactivirel>();
            this.crmentidades = new HashSet<crmentidad>();
            this.ctaimpuestos = new HashSet<ctaimpuesto>();
            this.ctas = new HashSet<ctas>();
            this.ctasconceptonomis = new HashSet<ctasconceptonomi>();
            this.ctasflus = new HashSet<ctasflu>();
            this.ctasingredev = new HashSet<ctasingredev>();
            this.cuentas = new HashSet<cuenta>();
            this.cuentatipocuentas = new HashSet<cuentatipocuenta>();
            this.deprecias = new HashSet<deprecia>();
            this.devolcausales = new HashSet<devolcausal>();
            this.distriactividades = new HashSet<distriactividad>();
            this.distriseparas = new HashSet<distrisepara>();
            this.distriseparavalores = new HashSet<distriseparavalor>();
            this.documentos = new HashSet<documento>();
            // documento_aux is seeded right after documentos, but the property declarations list
            // documento_aux first. Declaration order means nothing to C#, so this list and the
            // property list do not have to line up.
            this.documento_aux = new HashSet<documento_aux>();
            this.docuref = new HashSet<docuref>();
            this.dptos = new HashSet<dpto>();
            this.empleados = new HashSet<empleado>();
            // empresashijas holds other empresa instances, so one empresa can reach other empresa
            // records through this set and also through the single empresapadre navigation, which
            // is keyed by empresapadreID. A child built with this constructor seeds its own
            // empresashijas as well, but nothing recurses, because each new HashSet starts empty.
            this.empresashijas = new HashSet<empresa>();
            this.estadocontactos = new HashSet<estadocontacto>();
            this.estadofludocs = new HashSet<estadofludoc>();
            this.etiquetabares = new HashSet<etiquetabar>();
            this.extractob = new HashSet<extractob>();
            this.fideprogramas = new HashSet<fideprograma>();
            this.flujocheques = new HashSet<flujocheque>();
            this.flujodocs = new HashSet<flujodoc>();
            this.fondoempleados = new HashSet<fondoempleado>();
            this.formatodianes = new HashSet<formatodian>();
            this.formdiandets = new HashSet<formdiandet>();
            this.formulas = new HashSet<formula>();
            this.fototerceros = new HashSet<fototercero>();
            this.fpagos = new HashSet<fpago>();
            this.grupos = new HashSet<grupo>();
            this.grupoctas = new HashSet<grupoctas>();
            this.grupoctasfideprogramas = new HashSet<grupoctasfideprograma>();
            this.grupoinvenfis = new HashSet<grupoinvenfis>();
            this.grupopromos = new HashSet<grupopromo>();
            this.gruporeglas = new HashSet<gruporegla>();
            this.gruporestricvend = new HashSet<gruporestricvend>();
            this.grupoteres = new HashSet<grupoter>();
            // The gs-prefixed collections from here to gstareaservicios each get their own empty
            // set. None is derived from another, and none is filled by the constructor.
            this.gsareadiagnosticos = new HashSet<gsareadiagnostico>();
            this.gsareasintomas = new HashSet<gsareasintoma>();
            this.gscondiciones = new HashSet<gscondicion>();
            this.gsdiagnosticos = new HashSet<gsdiagnostico>();
            this.gsetapareparaciones = new HashSet<gsetapareparacion>();
            this.gsgrupoobjetoservicios = new HashSet<gsgrupoobjetoservicio>();
            this.gsitpedidoservicios = new HashSet<gsitpedidoservicio>();
            this.gsitreparapedidoservicios = new HashSet<gsitreparapedidoservicio>();
            this.gsobjetoservicios = new HashSet<gsobjetoservicio>();
            this.gspedidoservicios = new HashSet<gspedidoservicio>();
            this.gsrelacionobjetoservicios = new HashSet<gsrelacionobjetoservicio>();
            this.gsresoluciones = new HashSet<gsresolucion>();
            this.gssintomas = new HashSet<gssintoma>();
            this.gstareaservicios = new HashSet<gstareaservicio>();
            this.histosalarios = new HashSet<histosalario>();
            this.horaslab = new HashSet<horaslab>();
            this.imagenarticulos = new HashSet<imagenarticulo>();
            this.imptoimpuestos = new HashSet<imptoimpuesto>();
            this.imptovalorimpuestos = new HashSet<imptovalorimpuesto>();
            this.imptovalorimpuestoregiones = new HashSet<imptovalorimpuestoregion>();
            this.inforiesgos = new HashSet<inforiesgo>();
            this.inforiesgodets = new HashSet<inforiesgodet>();
            this.informebinx = new HashSet<informebinx>();
            this.infousuarios = new HashSet<infousuario>();
            this.invenfis = new HashSet<invenfis>();
            this.invenfisdets = new HashSet<invenfisdet>();
            this.inventdims = new HashSet<inventdim>();
            this.inventdimcombinaciones = new HashSet<inventdimcombinacion>();
            this.itarts = new HashSet<itart>();
            // itart_aux and itarts are two distinct properties with separate fields, and so are
            // itcontab_aux and itcontab, and itfpago_aux and itfpagos. Adding to one of a pair
            // does not add to the other.
            this.itart_aux = new HashSet<itart_aux>();
            this.itcajamenores = new HashSet<itcajamenor>();
            this.itcheques = new HashSet<itcheque>();
            this.itconcilias = new HashSet<itconcilia>();
            this.itcontab = new HashSet<itcontab>();
            this.itcontab_aux = new HashSet<itcontab_aux>();
            this.itemscambios = new HashSet<itemscambio>();
            this.itformulas = new HashSet<itformula>();
            this.itfpagos = new HashSet<itfpago>();
            this.itfpago_aux = new HashSet<itfpago_aux>();
            this.itimptoretes = new HashSet<itimptorete>();
            this.itinvents = new HashSet<itinvent>();
            this.itnomis = new HashSet<itnomi>();
            this.itnovedades = new HashSet<itnovedad>();
            this.itprestacionsociales = new HashSet<itprestacionsocial>();
            this.ittranes = new HashSet<ittran>();
            this.ittranactivos = new HashSet<ittranactivo>();
            this.itunegocios = new HashSet<itunegocio>();
            this.jornadafis = new HashSet<jornadafis>();
            this.licencias = new HashSet<licencia>();
            this.licenciamoviles = new HashSet<licenciamovil>();
            this.licmoduloaplicaciones = new HashSet<licmoduloaplicacion>();
            this.licversionaplicaciones = new HashSet<licversionaplicacion>();
            this.limitepromos = new HashSet<limitepromo>();
            this.lineas = new HashSet<linea>();
            this.listprecios = new HashSet<listprecio>();
            this.logaudits = new HashSet<logaudit>();
            this.logerrores = new HashSet<logerror>();
            this.logoempresas = new HashSet<logoempresa>();
            this.logprecios = new HashSet<logprecio>();
            this.logpreciopendientes = new HashSet<logpreciopendiente>();
            this.logsueldocontratos = new HashSet<logsueldocontrato>();
            this.logtransacs = new HashSet<logtransac>();
            this.logtransacits = new HashSet<logtransacits>();
            this.marcas = new HashSet<marca>();
            this.metas = new HashSet<meta>();
            this.metaitems = new HashSet<metaitem>();
            this.modeloprecios = new HashSet<modeloprecio>();
            // The niif-prefixed collections start empty like the rest. Two of them,
            // niifcuentamapxbrl and niifxbrlcs, differ only partly in spelling, so take care to
            // pick the intended one when editing.
            this.niifcuentamapxbrl = new HashSet<niifcuentamapxbrl>();
            this.niiftaxocalcs = new HashSet<niiftaxocalc>();
            this.niiftaxocomponentes = new HashSet<niiftaxocomponente>();
            this.niiftaxonomias = new HashSet<niiftaxonomia>();
            this.niifxbrlcs = new HashSet<niifxbrlc>();
            this.nominas = new HashSet<nomina>();
            this.novedades = new HashSet<novedad>();
            this.novepuntos = new HashSet<novepuntos>();
            this.objrecresultados = new HashSet<objrecresultado>();
            this.objvenresultados = new HashSet<objvenresultado>();
            this.ordenes = new HashSet<orden>();
            this.origencontactos = new HashSet<origencontacto>();
            // pais_empresaID is a collection of pais records. It is separate from the single pais
            // navigation near the end of the class, which is checked against the paisID string
            // property.
            this.pais_empresaID = new HashSet<pais>();
            this.paramconfigs = new HashSet<paramconfig>();
            this.parammedios = new HashSet<parammedios>();
            this.pdas = new HashSet<pda>();
            this.pdasaldoscxcs = new HashSet<pdasaldoscxc>();
            this.pdasincrosaldosarts = new HashSet<pdasincrosaldosart>();
            this.pdatipodocgrupos = new HashSet<pdatipodocgrupo>();
            this.pediprov = new HashSet<pediprov>();
            this.pediprovdets = new HashSet<pediprovdet>();
            this.periocidadesnominas = new HashSet<periocidadesnomina>();
            this.periocidadnominas = new HashSet<periocidadnomina>();
            this.periodonomis = new HashSet<periodonomi>();
            // periodos_empresaID is likewise a collection of periodos. It is distinct from the
            // single periodo navigation, which is compared with periodoID.
            this.periodos_empresaID = new HashSet<periodos>();
            this.permisos = new HashSet<permiso>();
            this.permisoapps = new HashSet<permisoapp>();
            this.pextendidas = new HashSet<pextendida>();
            this.planfidelizas = new HashSet<planfideliza>();
            this.planientregas = new HashSet<planientrega>();
            this.planientregadts = new HashSet<planientregadt>();
            this.precios = new HashSet<precio>();
            this.presentaciones = new HashSet<presentacion>();
            this.presentacionpredef = new HashSet<presentacionpredef>();
            this.prestamos = new HashSet<prestamo>();
            this.presupuestos = new HashSet<presupuesto>();
            this.presupuestoms = new HashSet<presupuestom>();
            this.procenegocios = new HashSet<procenegocio>();
            this.procesos = new HashSet<proceso>();
            this.promociones = new HashSet<promocion>();
            this.provarts = new HashSet<provart>();
            this.proyeccionvacaciones = new HashSet<proyeccionvacacion>();
            this.proyectos = new HashSet<proyecto>();
            this.publiapps = new HashSet<publiapp>();
            this.razonventas = new HashSet<razonventa>();
            this.reglas = new HashSet<regla>();
            this.reglaarts = new HashSet<reglaart>();
            this.reglapuntos = new HashSet<reglapuntos>();
            this.resulcomis = new HashSet<resulcomi>();
            this.resulcomidets = new HashSet<resulcomidet>();
            // The rete-prefixed collections seeded from here to reteresultados are independent
            // sets. They have no link to the retention key properties such as reteftepagarID,
            // which feed single-record navigations.
            this.retecodigos = new HashSet<retecodigo>();
            this.retededucmensuales = new HashSet<retededucmensual>();
            this.retencionminimas = new HashSet<retencionminima>();
            this.retepoliticaaplicas = new HashSet<retepoliticaaplica>();
            this.reteporcefijos = new HashSet<reteporcefijo>();
            this.reteresultados = new HashSet<reteresultado>();
            this.revelaciones = new HashSet<revelacion>();
            this.riesgos = new HashSet<riesgo>();
            this.rptdef = new HashSet<rptdef>();
            this.rutaentregas = new HashSet<rutaentrega>();
            this.rutavenes = new HashSet<rutaven>();
            this.rutavendets = new HashSet<rutavendet>();
            this.saldoprestacionsociales = new HashSet<saldoprestacionsocial>();
            this.saldos = new HashSet<saldos>();
            this.segincidencias = new HashSet<segincidencia>();
            this.seguimientoimagenes = new HashSet<seguimientoimagen>();
            this.seguimientorutas = new HashSet<seguimientoruta>();
            this.separados = new HashSet<separado>();
            this.solicitudaprobacionconfiguraciones = new HashSet<solicitudaprobacionconfiguracion>();
            this.solicitudaprobacionoperaciones = new HashSet<solicitudaprobacionoperacion>();
            this.supervisiones = new HashSet<supervision>();
            this.tagdef = new HashSet<tagdef>();
            this.tarbomb = new HashSet<tarbomb>();
            this.taretes = new HashSet<tarete>();
            this.taricas = new HashSet<tarica>();
            this.tarivas = new HashSet<tariva>();
            this.tarjetas = new HashSet<tarjeta>();
            this.tarjetabonoclientes = new HashSet<tarjetabonocliente>();
            this.tarjetapuntoclientes = new HashSet<tarjetapuntocliente>();
            this.tasacambiopares = new HashSet<tasacambiopar>();
            // terceros is a set of tercero records. The single tercero navigation at the end of
            // the class is separate, and it is matched against nitdian rather than against a
            // property named after it.
            this.terceros = new HashSet<tercero>();
            this.tercob = new HashSet<tercob>();
            this.tergrupos = new HashSet<tergrupo>();
            this.tervend = new HashSet<tervend>();
            // Tiempos is the one property in the class that begins with a capital letter, matching
            // its element type Tiempo. Any code that refers to it must use that exact case.
            this.Tiempos = new HashSet<Tiempo>();
            this.tiempolaborales = new HashSet<tiempolaboral>();
            this.tiempolaboral_personalizados = new HashSet<tiempolaboral_personalizado>();
            this.tipoconts = new HashSet<tipocont>();
            this.tipodocs = new HashSet<tipodoc>();
            this.tipodocgrupos = new HashSet<tipodocgrupo>();
            this.tipovehiculos = new HashSet<tipovehiculo>();
            this.tmpfacturas = new HashSet<tmpfacturas>();
            this.transcostoenvios = new HashSet<transcostoenvio>();
            this.turnocajas = new HashSet<turnocaja>();
            this.unegocios = new HashSet<unegocio>();
            this.unidadorganizativas = new HashSet<unidadorganizativa>();
            this.usuarios = new HashSet<usuario>();
            this.usuariopos = new HashSet<usuariopos>();
            this.uvts = new HashSet<uvt>();
            this.varformulas = new HashSet<varformula>();
            this.vehiculos = new HashSet<vehiculo>();
            this.ventasefecasas = new HashSet<ventasefecasa>();
            this.ventasefecgs = new HashSet<ventasefecg>();
            this.versionsincros = new HashSet<versionsincro>();
            // zonas is the last collection seeded here. A collection property that has no line in
            // this constructor keeps a null backing field until it is assigned or until Load
            // writes into the field through the ref argument.
            this.zonas = new HashSet<zona>();
        }

        /// <summary>
        /// Holds the delegate that navigation getters pass to the Load extension. Only the
        /// constructor that takes lazyLoader sets it, and no code outside this class can reach it.
        /// With the parameterless constructor it stays null, so any navigation read that reaches
        /// Load passes a null delegate. Load has to be an extension method, because
        /// Action&lt;object, string&gt; has no member of that name.
        /// </summary>
        private System.Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// Runs the parameterless constructor first through : this(), so every seeded collection
        /// exists before the delegate is stored. Only after that does the body assign LazyLoader.
        /// Code that needs navigation getters to hand Load a non-null delegate must construct
        /// through this overload.
        /// </summary>
        public empresa(System.Action<object, string> lazyLoader)
            : this()
        {
            // Stores the delegate reference as given. A null argument is accepted and leaves the
            // same state as the parameterless constructor.
            LazyLoader = lazyLoader;
        }


        /// <summary>
        /// _id is 0 until it is set. A child record's empresapadre getter reads id from the cached
        /// parent and passes it with the child's empresapadreID, so changing id on a cached parent
        /// changes what that check receives.
        /// </summary>
        private int _id;
        public  int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // OnPropertyChanged runs after the field write, so handlers that read id during
                // the event see the new value. The setter does not compare the old and new values,
                // so assigning the same number again raises another notification. The string
                // literal must match the property name exactly, because the compiler does not
                // check it; a renamed property whose literal was left unchanged would notify under
                // the old name.
                OnPropertyChanged("id");
            }
        }

        /// <summary>
        /// fecha is a nullable DateTime and is null until set. Reading fecha.Value on a fresh
        /// instance throws InvalidOperationException, while fecha.GetValueOrDefault() returns
        /// DateTime.MinValue.
        /// </summary>
        private System.Nullable<System.DateTime> _fecha;
        public  System.Nullable<System.DateTime> fecha
        {
            get
            {
                return _fecha;
            }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }
        /// <summary>
        /// Nullable annotations are disabled for the whole file, so nombrec and the other strings
        /// start as null and can be set back to null without a warning. Nothing here trims the
        /// value or checks its length.
        /// </summary>
        private string _nombrec;
        public  string nombrec
        {
            get
            {
                return _nombrec;
            }
            set
            {
                _nombrec = value;
                OnPropertyChanged("nombrec");
            }
        }
        private string _nombre;
        public  string nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        /// <summary>
        /// nit and digver are independent strings. Each setter stores its value as given, and
        /// nothing in this class keeps the two consistent with each other or with nitdian.
        /// </summary>
        private string _nit;
        public  string nit
        {
            get
            {
                return _nit;
            }
            set
            {
                _nit = value;
                OnPropertyChanged("nit");
            }
        }
        private string _digver;
        public  string digver
        {
            get
            {
                return _digver;
            }
            set
            {
                _digver = value;
                OnPropertyChanged("digver");
            }
        }
        /// <summary>
        /// tipopuc is an int? rather than an int, so it can hold no value at all. An unset record
        /// reports null, not 0, and arithmetic on it yields null until it has a value.
        /// </summary>
        private System.Nullable<int> _tipopuc;
        public  System.Nullable<int> tipopuc
        {
            get
            {
                return _tipopuc;
            }
            set
            {
                _tipopuc = value;
                OnPropertyChanged("tipopuc");
            }
        }
        private string _direccion;
        public  string direccion
        {
            get
            {
                return _direccion;
            }
            set
            {
                _direccion = value;
                OnPropertyChanged("direccion");
            }
        }
        /// <summary>
        /// The ciudad getter compares ciudadID with the codigo of the cached ciudad. Setting
        /// ciudadID raises a notification for ciudadID only, not for ciudad, so a binding on ciudad
        /// does not refresh on its own; its next read goes through the check with the new key.
        /// </summary>
        private string _ciudadID;
        public  string ciudadID
        {
            get
            {
                return _ciudadID;
            }
            set
            {
                _ciudadID = value;
                OnPropertyChanged("ciudadID");
            }
        }
        /// <summary>
        /// telefono1, telefono2 and telmovil are plain strings. No format or length rule is applied
        /// when they are set, and an empty string is stored as is.
        /// </summary>
        private string _telefono1;
        public  string telefono1
        {
            get
            {
                return _telefono1;
            }
            set
            {
                _telefono1 = value;
                OnPropertyChanged("telefono1");
            }
        }
        private string _telefono2;
        public  string telefono2
        {
            get
            {
                return _telefono2;
            }
            set
            {
                _telefono2 = value;
                OnPropertyChanged("telefono2");
            }
        }
        private string _telmovil;
        public  string telmovil
        {
            get
            {
                return _telmovil;
            }
            set
            {
                _telmovil = value;
                OnPropertyChanged("telmovil");
            }
        }
        /// <summary>
        /// The replegal fields are stored one by one: replegal and ccreplegal here, and
        /// digverreplegal, claseidreplegal, nombre2replegal, apellido1replegal and
        /// apellido2replegal further down. The class never combines them into a single value.
        /// </summary>
        private string _replegal;
        public  string replegal
        {
            get
            {
                return _replegal;
            }
            set
            {
                _replegal = value;
                OnPropertyChanged("replegal");
            }
        }
        private string _ccreplegal;
        public  string ccreplegal
        {
            get
            {
                return _ccreplegal;
            }
            set
            {
                _ccreplegal = value;
                OnPropertyChanged("ccreplegal");
            }
        }
        /// <summary>
        /// contador, cccontador and tpcontador have the same three-string shape as the revfiscal
        /// trio below it. Each setter notifies under its own name, and no setter touches its
        /// neighbours.
        /// </summary>
        private string _contador;
        public  string contador
        {
            get
            {
                return _contador;
            }
            set
            {
                _contador = value;
                OnPropertyChanged("contador");
            }
        }
        private string _cccontador;
        public  string cccontador
        {
            get
            {
                return _cccontador;
            }
            set
            {
                _cccontador = value;
                OnPropertyChanged("cccontador");
            }
        }
        private string _tpcontador;
        public  string tpcontador
        {
            get
            {
                return _tpcontador;
            }
            set
            {
                _tpcontador = value;
                OnPropertyChanged("tpcontador");
            }
        }
        private string _revfiscal;
        public  string revfiscal
        {
            get
            {
                return _revfiscal;
            }
            set
            {
                _revfiscal = value;
                OnPropertyChanged("revfiscal");
            }
        }
        private string _ccrevfiscal;
        public  string ccrevfiscal
        {
            get
            {
                return _ccrevfiscal;
            }
            set
            {
                _ccrevfiscal = value;
                OnPropertyChanged("ccrevfiscal");
            }
        }
        private string _tprevfiscal;
        public  string tprevfiscal
        {
            get
            {
                return _tprevfiscal;
            }
            set
            {
                _tprevfiscal = value;
                OnPropertyChanged("tprevfiscal");
            }
        }
        private string _tipoempresa;
        public  string tipoempresa
        {
            get
            {
                return _tipoempresa;
            }
            set
            {
                _tipoempresa = value;
                OnPropertyChanged("tipoempresa");
            }
        }
        /// <summary>
        /// cod_td_nsa and cod_td_nsd are separate strings. Each notifies under its own name with
        /// the underscores kept, so listeners must match those exact spellings.
        /// </summary>
        private string _cod_td_nsa;
        public  string cod_td_nsa
        {
            get
            {
                return _cod_td_nsa;
            }
            set
            {
                _cod_td_nsa = value;
                OnPropertyChanged("cod_td_nsa");
            }
        }
        /// <summary>
        /// urlrs, rutainformers, usuariors, passwordrs and urlrs2 are plain strings that this class
        /// stores and returns unchanged. No code here opens a connection with them or validates
        /// their format.
        /// </summary>
        private string _urlrs;
        public  string urlrs
        {
            get
            {
                return _urlrs;
            }
            set
            {
                _urlrs = value;
                OnPropertyChanged("urlrs");
            }
        }
        private string _rutainformers;
        public  string rutainformers
        {
            get
            {
                return _rutainformers;
            }
            set
            {
                _rutainformers = value;
                OnPropertyChanged("rutainformers");
            }
        }
        /// <summary>
        /// The setter stores the array reference itself, not a copy. Writing into the returned
        /// array therefore changes what versionfila returns without raising a notification; only
        /// assigning a different array raises one.
        /// </summary>
        private byte[] _versionfila;
        public  byte[] versionfila
        {
            get
            {
                return _versionfila;
            }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }
        /// <summary>
        /// creadopor, fcreo, modifipor and fupdate are never assigned inside this class. Whatever
        /// fills them does so through these public setters, and each setter raises its own
        /// notification.
        /// </summary>
        private string _creadopor;
        public  string creadopor
        {
            get
            {
                return _creadopor;
            }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }
        private System.Nullable<System.DateTime> _fcreo;
        public  System.Nullable<System.DateTime> fcreo
        {
            get
            {
                return _fcreo;
            }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }
        private string _modifipor;
        public  string modifipor
        {
            get
            {
                return _modifipor;
            }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }
        private System.Nullable<System.DateTime> _fupdate;
        public  System.Nullable<System.DateTime> fupdate
        {
            get
            {
                return _fupdate;
            }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }
        private string _usuariors;
        public  string usuariors
        {
            get
            {
                return _usuariors;
            }
            set
            {
                _usuariors = value;
                OnPropertyChanged("usuariors");
            }
        }
        private string _passwordrs;
        public  string passwordrs
        {
            get
            {
                return _passwordrs;
            }
            set
            {
                _passwordrs = value;
                OnPropertyChanged("passwordrs");
            }
        }
        private string _cod_td_nsd;
        public  string cod_td_nsd
        {
            get
            {
                return _cod_td_nsd;
            }
            set
            {
                _cod_td_nsd = value;
                OnPropertyChanged("cod_td_nsd");
            }
        }
        /// <summary>
        /// The tercero getter passes nitdian to ShoudLoadNavigationProperty together with the
        /// cached tercero's id. Changing nitdian therefore changes what that check receives on the
        /// next read of tercero.
        /// </summary>
        private string _nitdian;
        public  string nitdian
        {
            get
            {
                return _nitdian;
            }
            set
            {
                _nitdian = value;
                OnPropertyChanged("nitdian");
            }
        }
        /// <summary>
        /// This string property has the same name as the actiecon type. In type positions such as
        /// ICollection&lt;actiecon&gt;, C# finds the type; in expressions inside the class, the
        /// name finds this property. The actiecon_actieconID navigation is checked against
        /// actieconID, not against this property, so the two strings are independent here.
        /// </summary>
        private string _actiecon;
        public  string actiecon
        {
            get
            {
                return _actiecon;
            }
            set
            {
                _actiecon = value;
                OnPropertyChanged("actiecon");
            }
        }
        private string _regimen;
        public  string regimen
        {
            get
            {
                return _regimen;
            }
            set
            {
                _regimen = value;
                OnPropertyChanged("regimen");
            }
        }
        /// <summary>
        /// grancontr and the other plain bool settings default to false, so a new empresa has all
        /// such flags off until a setter runs. Unlike the nullable flags, they cannot represent an
        /// unset state.
        /// </summary>
        private bool _grancontr;
        public  bool grancontr
        {
            get
            {
                return _grancontr;
            }
            set
            {
                _grancontr = value;
                OnPropertyChanged("grancontr");
            }
        }
        private bool _agenret;
        public  bool agenret
        {
            get
            {
                return _agenret;
            }
            set
            {
                _agenret = value;
                OnPropertyChanged("agenret");
            }
        }
        private bool _autorete;
        public  bool autorete
        {
            get
            {
                return _autorete;
            }
            set
            {
                _autorete = value;
                OnPropertyChanged("autorete");
            }
        }
        /// <summary>
        /// The tarica getter compares taricaID with the codigo of the cached tarica. reteicadescon
        /// also holds a tarica, but it is keyed by reteicadescontID, so the two navigations can
        /// point at different records.
        /// </summary>
        private string _taricaID;
        public  string taricaID
        {
            get
            {
                return _taricaID;
            }
            set
            {
                _taricaID = value;
                OnPropertyChanged("taricaID");
            }
        }
        private bool _reteica;
        public  bool reteica
        {
            get
            {
                return _reteica;
            }
            set
            {
                _reteica = value;
                OnPropertyChanged("reteica");
            }
        }
        /// <summary>
        /// modpiva and modpivav are two unrelated flags as far as this class goes: setting one does
        /// not change the other, and each notifies under its own name.
        /// </summary>
        private bool _modpiva;
        public  bool modpiva
        {
            get
            {
                return _modpiva;
            }
            set
            {
                _modpiva = value;
                OnPropertyChanged("modpiva");
            }
        }
        private bool _modpivav;
        public  bool modpivav
        {
            get
            {
                return _modpivav;
            }
            set
            {
                _modpivav = value;
                OnPropertyChanged("modpivav");
            }
        }
        private bool _utjorfis;
        public  bool utjorfis
        {
            get
            {
                return _utjorfis;
            }
            set
            {
                _utjorfis = value;
                OnPropertyChanged("utjorfis");
            }
        }
        private bool _listpreciopos;
        public  bool listpreciopos
        {
            get
            {
                return _listpreciopos;
            }
            set
            {
                _listpreciopos = value;
                OnPropertyChanged("listpreciopos");
            }
        }
        private bool _fletecom;
        public  bool fletecom
        {
            get
            {
                return _fletecom;
            }
            set
            {
                _fletecom = value;
                OnPropertyChanged("fletecom");
            }
        }
        private bool _acostcomp;
        public  bool acostcomp
        {
            get
            {
                return _acostcomp;
            }
            set
            {
                _acostcomp = value;
                OnPropertyChanged("acostcomp");
            }
        }
        private bool _dtofin_com;
        public  bool dtofin_com
        {
            get
            {
                return _dtofin_com;
            }
            set
            {
                _dtofin_com = value;
                OnPropertyChanged("dtofin_com");
            }
        }
        private bool _dtofccom;
        public  bool dtofccom
        {
            get
            {
                return _dtofccom;
            }
            set
            {
                _dtofccom = value;
                OnPropertyChanged("dtofccom");
            }
        }
        private bool _favnega;
        public  bool favnega
        {
            get
            {
                return _favnega;
            }
            set
            {
                _favnega = value;
                OnPropertyChanged("favnega");
            }
        }
        private bool _favnegab;
        public  bool favnegab
        {
            get
            {
                return _favnegab;
            }
            set
            {
                _favnegab = value;
                OnPropertyChanged("favnegab");
            }
        }
        private bool _favmprecos;
        public  bool favmprecos
        {
            get
            {
                return _favmprecos;
            }
            set
            {
                _favmprecos = value;
                OnPropertyChanged("favmprecos");
            }
        }
        private bool _favmprecos2;
        public  bool favmprecos2
        {
            get
            {
                return _favmprecos2;
            }
            set
            {
                _favmprecos2 = value;
                OnPropertyChanged("favmprecos2");
            }
        }
        /// <summary>
        /// inveperio and inveperiox are separate bool fields. Nothing in this class ties them
        /// together, so both can be true at the same time.
        /// </summary>
        private bool _inveperio;
        public  bool inveperio
        {
            get
            {
                return _inveperio;
            }
            set
            {
                _inveperio = value;
                OnPropertyChanged("inveperio");
            }
        }
        private bool _inveperiox;
        public  bool inveperiox
        {
            get
            {
                return _inveperiox;
            }
            set
            {
                _inveperiox = value;
                OnPropertyChanged("inveperiox");
            }
        }
        /// <summary>
        /// faventa_plazo1, faventa_plazo2 and faventa_ver_3_dtos are independent flags. The digits
        /// and underscores are part of their names and of the strings passed to OnPropertyChanged.
        /// </summary>
        private bool _faventa_plazo1;
        public  bool faventa_plazo1
        {
            get
            {
                return _faventa_plazo1;
            }
            set
            {
                _faventa_plazo1 = value;
                OnPropertyChanged("faventa_plazo1");
            }
        }
        private bool _faventa_plazo2;
        public  bool faventa_plazo2
        {
            get
            {
                return _faventa_plazo2;
            }
            set
            {
                _faventa_plazo2 = value;
                OnPropertyChanged("faventa_plazo2");
            }
        }
        private bool _faventa_ver_3_dtos;
        public  bool faventa_ver_3_dtos
        {
            get
            {
                return _faventa_ver_3_dtos;
            }
            set
            {
                _faventa_ver_3_dtos = value;
                OnPropertyChanged("faventa_ver_3_dtos");
            }
        }
        /// <summary>
        /// The tareteiva navigation uses tarete_ivaID, underscore included, as its key. Setting
        /// this property raises a notification for tarete_ivaID only and leaves the cached
        /// tareteiva in place until the next read checks it.
        /// </summary>
        private string _tarete_ivaID;
        public  string tarete_ivaID
        {
            get
            {
                return _tarete_ivaID;
            }
            set
            {
                _tarete_ivaID = value;
                OnPropertyChanged("tarete_ivaID");
            }
        }
        private bool _sum_impocon_inve;
        public  bool sum_impocon_inve
        {
            get
            {
                return _sum_impocon_inve;
            }
            set
            {
                _sum_impocon_inve = value;
                OnPropertyChanged("sum_impocon_inve");
            }
        }
        private bool _porcerenta;
        public  bool porcerenta
        {
            get
            {
                return _porcerenta;
            }
            set
            {
                _porcerenta = value;
                OnPropertyChanged("porcerenta");
            }
        }
        private bool _modificarPrecioSugeridoFV;
        public  bool modificarPrecioSugeridoFV
        {
            get
            {
                return _modificarPrecioSugeridoFV;
            }
            set
            {
                _modificarPrecioSugeridoFV = value;
                OnPropertyChanged("modificarPrecioSugeridoFV");
            }
        }
        private bool _modificarVrtotalFV;
        public  bool modificarVrtotalFV
        {
            get
            {
                return _modificarVrtotalFV;
            }
            set
            {
                _modificarVrtotalFV = value;
                OnPropertyChanged("modificarVrtotalFV");
            }
        }
        /// <summary>
        /// NumDecimalesCant is a plain int with no range check. It is 0 on a fresh instance, and
        /// negative or very large values are stored as given.
        /// </summary>
        private int _NumDecimalesCant;
        public  int NumDecimalesCant
        {
            get
            {
                return _NumDecimalesCant;
            }
            set
            {
                _NumDecimalesCant = value;
                OnPropertyChanged("NumDecimalesCant");
            }
        }
        private bool _VerColumnDtoFP;
        public  bool VerColumnDtoFP
        {
            get
            {
                return _VerColumnDtoFP;
            }
            set
            {
                _VerColumnDtoFP = value;
                OnPropertyChanged("VerColumnDtoFP");
            }
        }
        private bool _RedondeoPrecioAuto;
        public  bool RedondeoPrecioAuto
        {
            get
            {
                return _RedondeoPrecioAuto;
            }
            set
            {
                _RedondeoPrecioAuto = value;
                OnPropertyChanged("RedondeoPrecioAuto");
            }
        }
        /// <summary>
        /// FactorRedondPrecio starts at 0m. The setter accepts any decimal, including 0 or a
        /// negative value, and this class does no rounding with it.
        /// </summary>
        private decimal _FactorRedondPrecio;
        public  decimal FactorRedondPrecio
        {
            get
            {
                return _FactorRedondPrecio;
            }
            set
            {
                _FactorRedondPrecio = value;
                OnPropertyChanged("FactorRedondPrecio");
            }
        }
        /// <summary>
        /// FactorRedondVrTotalFacturacion is independent of FactorRedondPrecio. Both default to 0m,
        /// and setting one leaves the other unchanged.
        /// </summary>
        private decimal _FactorRedondVrTotalFacturacion;
        public  decimal FactorRedondVrTotalFacturacion
        {
            get
            {
                return _FactorRedondVrTotalFacturacion;
            }
            set
            {
                _FactorRedondVrTotalFacturacion = value;
                OnPropertyChanged("FactorRedondVrTotalFacturacion");
            }
        }
        /// <summary>
        /// FormatoTiquetePOS is stored as a plain string with no parsing on set, so any text,
        /// including an empty string, is kept as given.
        /// </summary>
        private string _FormatoTiquetePOS;
        public  string FormatoTiquetePOS
        {
            get
            {
                return _FormatoTiquetePOS;
            }
            set
            {
                _FormatoTiquetePOS = value;
                OnPropertyChanged("FormatoTiquetePOS");
            }
        }
        private bool _ImpVrDtoTotalPOS;
        public  bool ImpVrDtoTotalPOS
        {
            get
            {
                return _ImpVrDtoTotalPOS;
            }
            set
            {
                _ImpVrDtoTotalPOS = value;
                OnPropertyChanged("ImpVrDtoTotalPOS");
            }
        }
        private bool _RedondearIva;
        public  bool RedondearIva
        {
            get
            {
                return _RedondearIva;
            }
            set
            {
                _RedondearIva = value;
                OnPropertyChanged("RedondearIva");
            }
        }
        private bool _UtilizaPreciosPOS;
        public  bool UtilizaPreciosPOS
        {
            get
            {
                return _UtilizaPreciosPOS;
            }
            set
            {
                _UtilizaPreciosPOS = value;
                OnPropertyChanged("UtilizaPreciosPOS");
            }
        }
        private bool _sum_impocon_ultcosto;
        public  bool sum_impocon_ultcosto
        {
            get
            {
                return _sum_impocon_ultcosto;
            }
            set
            {
                _sum_impocon_ultcosto = value;
                OnPropertyChanged("sum_impocon_ultcosto");
            }
        }
        private string _urlrs2;
        public  string urlrs2
        {
            get
            {
                return _urlrs2;
            }
            set
            {
                _urlrs2 = value;
                OnPropertyChanged("urlrs2");
            }
        }
        private string _servidorssas;
        public  string servidorssas
        {
            get
            {
                return _servidorssas;
            }
            set
            {
                _servidorssas = value;
                OnPropertyChanged("servidorssas");
            }
        }
        /// <summary>
        /// verlogo is a bool?, so it has three states: null, true and false. For example, verlogo
        /// == true treats null as false, while verlogo != false treats null as true, so callers
        /// must choose how an unset value reads.
        /// </summary>
        private System.Nullable<bool> _verlogo;
        public  System.Nullable<bool> verlogo
        {
            get
            {
                return _verlogo;
            }
            set
            {
                _verlogo = value;
                OnPropertyChanged("verlogo");
            }
        }
        private string _servidororigendatos1;
        public  string servidororigendatos1
        {
            get
            {
                return _servidororigendatos1;
            }
            set
            {
                _servidororigendatos1 = value;
                OnPropertyChanged("servidororigendatos1");
            }
        }
        private string _servidororigendatos2;
        public  string servidororigendatos2
        {
            get
            {
                return _servidororigendatos2;
            }
            set
            {
                _servidororigendatos2 = value;
                OnPropertyChanged("servidororigendatos2");
            }
        }
        /// <summary>
        /// tipocalcdtofin is an int? that starts as null. It is stored as given, with no check
        /// against a set of allowed values.
        /// </summary>
        private System.Nullable<int> _tipocalcdtofin;
        public  System.Nullable<int> tipocalcdtofin
        {
            get
            {
                return _tipocalcdtofin;
            }
            set
            {
                _tipocalcdtofin = value;
                OnPropertyChanged("tipocalcdtofin");
            }
        }
        /// <summary>
        /// maxfacturarclientesv is a non-nullable decimal, so an unset record reads 0m rather than
        /// null.
        /// </summary>
        private decimal _maxfacturarclientesv;
        public  decimal maxfacturarclientesv
        {
            get
            {
                return _maxfacturarclientesv;
            }
            set
            {
                _maxfacturarclientesv = value;
                OnPropertyChanged("maxfacturarclientesv");
            }
        }
        /// <summary>
        /// autorefreshinf is an int? and starts as null. Zero and negative numbers are accepted by
        /// the setter without any check.
        /// </summary>
        private System.Nullable<int> _autorefreshinf;
        public  System.Nullable<int> autorefreshinf
        {
            get
            {
                return _autorefreshinf;
            }
            set
            {
                _autorefreshinf = value;
                OnPropertyChanged("autorefreshinf");
            }
        }
        private string _servidorsas2;
        public  string servidorsas2
        {
            get
            {
                return _servidorsas2;
            }
            set
            {
                _servidorsas2 = value;
                OnPropertyChanged("servidorsas2");
            }
        }
        private bool _mayusencat;
        public  bool mayusencat
        {
            get
            {
                return _mayusencat;
            }
            set
            {
                _mayusencat = value;
                OnPropertyChanged("mayusencat");
            }
        }
        private bool _fornacio;
        public  bool fornacio
        {
            get
            {
                return _fornacio;
            }
            set
            {
                _fornacio = value;
                OnPropertyChanged("fornacio");
            }
        }
        private bool _forciudad;
        public  bool forciudad
        {
            get
            {
                return _forciudad;
            }
            set
            {
                _forciudad = value;
                OnPropertyChanged("forciudad");
            }
        }
        private bool _forsegnom;
        public  bool forsegnom
        {
            get
            {
                return _forsegnom;
            }
            set
            {
                _forsegnom = value;
                OnPropertyChanged("forsegnom");
            }
        }
        private bool _fordir8;
        public  bool fordir8
        {
            get
            {
                return _fordir8;
            }
            set
            {
                _fordir8 = value;
                OnPropertyChanged("fordir8");
            }
        }
        private bool _fortel;
        public  bool fortel
        {
            get
            {
                return _fortel;
            }
            set
            {
                _fortel = value;
                OnPropertyChanged("fortel");
            }
        }
        /// <summary>
        /// servidorsmtp, puertosmtp, usuremite and pwdremite are kept as separate strings. The
        /// class does not assemble them into any client object.
        /// </summary>
        private string _servidorsmtp;
        public  string servidorsmtp
        {
            get
            {
                return _servidorsmtp;
            }
            set
            {
                _servidorsmtp = value;
                OnPropertyChanged("servidorsmtp");
            }
        }
        /// <summary>
        /// puertosmtp is held as a string, not a number, so any text is accepted and nothing is
        /// parsed when it is set.
        /// </summary>
        private string _puertosmtp;
        public  string puertosmtp
        {
            get
            {
                return _puertosmtp;
            }
            set
            {
                _puertosmtp = value;
                OnPropertyChanged("puertosmtp");
            }
        }
        private string _usuremite;
        public  string usuremite
        {
            get
            {
                return _usuremite;
            }
            set
            {
                _usuremite = value;
                OnPropertyChanged("usuremite");
            }
        }
        private string _pwdremite;
        public  string pwdremite
        {
            get
            {
                return _pwdremite;
            }
            set
            {
                _pwdremite = value;
                OnPropertyChanged("pwdremite");
            }
        }
        /// <summary>
        /// forclaseter is nullable, unlike the neighbouring for-prefixed flags, which are plain
        /// bool and default to false. A fresh record therefore has forclaseter null while fornacio,
        /// forciudad and the others read false.
        /// </summary>
        private System.Nullable<bool> _forclaseter;
        public  System.Nullable<bool> forclaseter
        {
            get
            {
                return _forclaseter;
            }
            set
            {
                _forclaseter = value;
                OnPropertyChanged("forclaseter");
            }
        }
        /// <summary>
        /// plazomaxcobrocgn is a plain int that starts at 0, and no lower or upper bound is
        /// enforced on set.
        /// </summary>
        private int _plazomaxcobrocgn;
        public  int plazomaxcobrocgn
        {
            get
            {
                return _plazomaxcobrocgn;
            }
            set
            {
                _plazomaxcobrocgn = value;
                OnPropertyChanged("plazomaxcobrocgn");
            }
        }
        private bool _recaudarfactuconmasmora;
        public  bool recaudarfactuconmasmora
        {
            get
            {
                return _recaudarfactuconmasmora;
            }
            set
            {
                _recaudarfactuconmasmora = value;
                OnPropertyChanged("recaudarfactuconmasmora");
            }
        }
        /// <summary>
        /// The periodo getter matches periodoID, an int?, against the id of the cached periodo.
        /// With _periodo null and periodoID 12, the getter passes (null, 12) to
        /// ShoudLoadNavigationProperty.
        /// </summary>
        private System.Nullable<int> _periodoID;
        public  System.Nullable<int> periodoID
        {
            get
            {
                return _periodoID;
            }
            set
            {
                _periodoID = value;
                OnPropertyChanged("periodoID");
            }
        }
        /// <summary>
        /// actieconID is the key the actiecon_actieconID navigation checks against the cached
        /// actiecon's codigo. It is a different property from the actiecon string declared earlier.
        /// </summary>
        private string _actieconID;
        public  string actieconID
        {
            get
            {
                return _actieconID;
            }
            set
            {
                _actieconID = value;
                OnPropertyChanged("actieconID");
            }
        }
        /// <summary>
        /// perjuridica is a plain bool defaulting to false. It is not linked to tipoempresa or to
        /// any other field in this class.
        /// </summary>
        private bool _perjuridica;
        public  bool perjuridica
        {
            get
            {
                return _perjuridica;
            }
            set
            {
                _perjuridica = value;
                OnPropertyChanged("perjuridica");
            }
        }
        /// <summary>
        /// paisID is the string the pais getter compares with the cached pais's codigo. It plays no
        /// part in the pais_empresaID collection.
        /// </summary>
        private string _paisID;
        public  string paisID
        {
            get
            {
                return _paisID;
            }
            set
            {
                _paisID = value;
                OnPropertyChanged("paisID");
            }
        }
        /// <summary>
        /// autocreeID keys the autocree navigation. That navigation is one of five of type tarete,
        /// each with its own key: autocreeID, reteftedescontID, reteftepagarID, reteivadescontID
        /// and tarete_ivaID.
        /// </summary>
        private string _autocreeID;
        public  string autocreeID
        {
            get
            {
                return _autocreeID;
            }
            set
            {
                _autocreeID = value;
                OnPropertyChanged("autocreeID");
            }
        }
        /// <summary>
        /// ctadtofinancliID and ctadtofinanprovID key two separate cuenta navigations,
        /// cuentadtofincli and cuentadtofinprov. The property names say financ while the navigation
        /// names say fin.
        /// </summary>
        private string _ctadtofinancliID;
        public  string ctadtofinancliID
        {
            get
            {
                return _ctadtofinancliID;
            }
            set
            {
                _ctadtofinancliID = value;
                OnPropertyChanged("ctadtofinancliID");
            }
        }
        private string _ctadtofinanprovID;
        public  string ctadtofinanprovID
        {
            get
            {
                return _ctadtofinanprovID;
            }
            set
            {
                _ctadtofinanprovID = value;
                OnPropertyChanged("ctadtofinanprovID");
            }
        }
        private string _reteivadescontID;
        public  string reteivadescontID
        {
            get
            {
                return _reteivadescontID;
            }
            set
            {
                _reteivadescontID = value;
                OnPropertyChanged("reteivadescontID");
            }
        }
        /// <summary>
        /// Unlike its neighbouring rete keys, reteicadescontID keys a tarica navigation
        /// (reteicadescon) rather than a tarete one.
        /// </summary>
        private string _reteicadescontID;
        public  string reteicadescontID
        {
            get
            {
                return _reteicadescontID;
            }
            set
            {
                _reteicadescontID = value;
                OnPropertyChanged("reteicadescontID");
            }
        }
        private string _reteftedescontID;
        public  string reteftedescontID
        {
            get
            {
                return _reteftedescontID;
            }
            set
            {
                _reteftedescontID = value;
                OnPropertyChanged("reteftedescontID");
            }
        }
        private string _reteftepagarID;
        public  string reteftepagarID
        {
            get
            {
                return _reteftepagarID;
            }
            set
            {
                _reteftepagarID = value;
                OnPropertyChanged("reteftepagarID");
            }
        }
        /// <summary>
        /// email and url are stored as given, with no format check on set.
        /// </summary>
        private string _email;
        public  string email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                OnPropertyChanged("email");
            }
        }
        private string _url;
        public  string url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
                OnPropertyChanged("url");
            }
        }
        /// <summary>
        /// empresapadreID is an int?, so an empresa with no parent leaves it null. The empresapadre
        /// getter compares it with _empresapadre?.id, which is also an int? because ?. lifts the
        /// parent's int id. For a parent cached with id 3 and empresapadreID 3, the call receives
        /// (3, 3).
        /// </summary>
        private System.Nullable<int> _empresapadreID;
        public  System.Nullable<int> empresapadreID
        {
            get
            {
                return _empresapadreID;
            }
            set
            {
                _empresapadreID = value;
                OnPropertyChanged("empresapadreID");
            }
        }
        private string _digverreplegal;
        public  string digverreplegal
        {
            get
            {
                return _digverreplegal;
            }
            set
            {
                _digverreplegal = value;
                OnPropertyChanged("digverreplegal");
            }
        }
        /// <summary>
        /// claseidreplegal, like digverreplegal above it, is a free string stored as given. The
        /// class does not check it against ccreplegal.
        /// </summary>
        private string _claseidreplegal;
        public  string claseidreplegal
        {
            get
            {
                return _claseidreplegal;
            }
            set
            {
                _claseidreplegal = value;
                OnPropertyChanged("claseidreplegal");
            }
        }

        private string _nombre2replegal;
        public  string nombre2replegal
        {
            get
            {
                return _nombre2replegal;
            }
            set
            {
                _nombre2replegal = value;
                OnPropertyChanged("nombre2replegal");
            }
        }
        private string _apellido1replegal;
       public  string apellido1replegal
        {
           get
            {
                return _apellido1replegal;
            }
            set
            {
                _apellido1replegal = value;
                OnPropertyChanged("apellido1replegal");
            }
       }
        private string _apellido2replegal;
        public  string apellido2replegal
       {
            get
            {
                return _apellido2replegal;
            }
            set
            {
                _apellido2replegal = value;
                OnPropertyChanged("apellido2replegal");
            }
        }
        /// <summary>
        /// fechamatriculamercantil is a nullable DateTime. An unset record reports null, so code
        /// reading it must handle HasValue being false.
        /// </summary>
        private System.Nullable<System.DateTime> _fechamatriculamercantil;
        public  System.Nullable<System.DateTime> fechamatriculamercantil
       {
            get
            {
                return _fechamatriculamercantil;
            }
            set
            {
                _fechamatriculamercantil = value;
                OnPropertyChanged("fechamatriculamercantil");
            }
        }
        /// <summary>
        /// conexfactuelectro is a plain string that this class only stores and returns.
        /// </summary>
        private string _conexfactuelectro;
        public  string conexfactuelectro
        {
            get
            {
                return _conexfactuelectro;
            }
            set
            {
                _conexfactuelectro = value;
                OnPropertyChanged("conexfactuelectro");
            }
        }
        private string _emailnotificador;
        public  string emailnotificador
        {
            get
            {
                return _emailnotificador;
            }
            set
            {
                _emailnotificador = value;
                OnPropertyChanged("emailnotificador");
            }
        }
        private string _nombreemailnotificador;
        public  string nombreemailnotificador
        {
            get
            {
                return _nombreemailnotificador;
            }
            set
            {
                _nombreemailnotificador = value;
                OnPropertyChanged("nombreemailnotificador");
            }
        }

        /// <summary>
        /// notificacionesactiva is a plain bool that defaults to false. emailnotificador and
        /// nombreemailnotificador are stored whatever its value.
        /// </summary>
        private bool _notificacionesactiva;
        public bool notificacionesactiva
        {
            get
            {
                return _notificacionesactiva;
            }
            set
            {
                _notificacionesactiva = value;
                OnPropertyChanged("notificacionesactiva");
            }
        }
        /// <summary>
        /// firmaelectronica is the last scalar property. The navigation properties after it raise
        /// no change notifications.
        /// </summary>
        private string _firmaelectronica;
        public  string firmaelectronica
        {
            get
            {
                return _firmaelectronica;
            }
            set
            {
                _firmaelectronica = value;
                OnPropertyChanged("firmaelectronica");
            }
        }

        /// <summary>
        /// depend has no key property in this class, so its getter skips the
        /// ShoudLoadNavigationProperty check and calls Load on every read. The setter writes the
        /// field only: it raises no notification and does not consult LazyLoader.
        /// </summary>
        private depend _depend;
        public virtual depend depend
        {
            get => LazyLoader.Load(this, ref _depend);
            set => _depend = value;
        }

        /// <summary>
        /// Each collection getter hands this instance and its backing field by ref to Load and
        /// returns whatever Load returns; the ref lets Load put a different collection into the
        /// field. Every read calls Load again, because the class keeps no flag of its own saying a
        /// collection was already read. A loop that reads actiecones repeatedly therefore calls
        /// Load on each pass.
        /// </summary>
        private ICollection<actiecon> _actiecones;
        public virtual ICollection<actiecon> actiecones
        {
            get => LazyLoader.Load(this, ref _actiecones);
            // Assigning through the setter bypasses Load entirely. A null assigned here is stored
            // as is, so the next read passes a null field to Load.
            set => _actiecones = value;
        }
        /// <summary>
        /// amordif, like several properties further on, has the same name as its element type. The
        /// backing field keeps a leading underscore, so the property, the field and the type stay
        /// distinguishable.
        /// </summary>
        private ICollection<amordif> _amordif;
        public virtual ICollection<amordif> amordif
        {
            get => LazyLoader.Load(this, ref _amordif);
            set => _amordif = value;
        }
        private ICollection<amortiza> _amortizas;
        public virtual ICollection<amortiza> amortizas
        {
            get => LazyLoader.Load(this, ref _amortizas);
            set => _amortizas = value;
        }
        private ICollection<archivo> _archivos;
        public virtual ICollection<archivo> archivos
        {
            get => LazyLoader.Load(this, ref _archivos);
            set => _archivos = value;
        }
        private ICollection<areacosto> _areacostos;
        public virtual ICollection<areacosto> areacostos
        {
            get => LazyLoader.Load(this, ref _areacostos);
            set => _areacostos = value;
        }
        private ICollection<areadatos> _areadatos;
        public virtual ICollection<areadatos> areadatos
        {
            get => LazyLoader.Load(this, ref _areadatos);
            set => _areadatos = value;
        }
        /// <summary>
        /// The art-prefixed collections from here to artvariantecombinaciones each have their own
        /// field and their own Load call. Reading one does not read or fill any of the others.
        /// </summary>
        private ICollection<artatributo> _artatributos;
        public virtual ICollection<artatributo> artatributos
        {
            get => LazyLoader.Load(this, ref _artatributos);
            set => _artatributos = value;
        }
        private ICollection<artcolor> _artcolores;
        public virtual ICollection<artcolor> artcolores
        {
            get => LazyLoader.Load(this, ref _artcolores);
            set => _artcolores = value;
        }
        private ICollection<artconfiguracion> _artconfiguraciones;
        public virtual ICollection<artconfiguracion> artconfiguraciones
        {
            get => LazyLoader.Load(this, ref _artconfiguraciones);
            set => _artconfiguraciones = value;
        }
        private ICollection<artcostoarticulo> _artcostoarticulos;
        public virtual ICollection<artcostoarticulo> artcostoarticulos
        {
            get => LazyLoader.Load(this, ref _artcostoarticulos);
            set => _artcostoarticulos = value;
        }
        private ICollection<artestilo> _artestilos;
        public virtual ICollection<artestilo> artestilos
        {
            get => LazyLoader.Load(this, ref _artestilos);
            set => _artestilos = value;
        }
        private ICollection<artgrupodimalmacenamiento> _artgrupodimalmacenamientos;
        public virtual ICollection<artgrupodimalmacenamiento> artgrupodimalmacenamientos
        {
            get => LazyLoader.Load(this, ref _artgrupodimalmacenamientos);
            set => _artgrupodimalmacenamientos = value;
        }
        private ICollection<artgrupodimalmacenamientoarticulo> _artgrupodimalmacenamientoarticulos;
        public virtual ICollection<artgrupodimalmacenamientoarticulo> artgrupodimalmacenamientoarticulos
        {
            get => LazyLoader.Load(this, ref _artgrupodimalmacenamientoarticulos);
            set => _artgrupodimalmacenamientoarticulos = value;
        }
        private ICollection<artgrupodimarticulo> _artgrupodimarticulos;
        public virtual ICollection<artgrupodimarticulo> artgrupodimarticulos
        {
            get => LazyLoader.Load(this, ref _artgrupodimarticulos);
            set => _artgrupodimarticulos = value;
        }
        private ICollection<artgrupodimarticuloarticulo> _artgrupodimarticuloarticulos;
        public virtual ICollection<artgrupodimarticuloarticulo> artgrupodimarticuloarticulos
        {
            get => LazyLoader.Load(this, ref _artgrupodimarticuloarticulos);
            set => _artgrupodimarticuloarticulos = value;
        }
        private ICollection<artgrupodimseguimiento> _artgrupodimseguimientos;
        public virtual ICollection<artgrupodimseguimiento> artgrupodimseguimientos
        {
            get => LazyLoader.Load(this, ref _artgrupodimseguimientos);
            set => _artgrupodimseguimientos = value;
        }
        private ICollection<artgrupodimseguimientoarticulo> _artgrupodimseguimientoarticulos;
        public virtual ICollection<artgrupodimseguimientoarticulo> artgrupodimseguimientoarticulos
        {
            get => LazyLoader.Load(this, ref _artgrupodimseguimientoarticulos);
            set => _artgrupodimseguimientoarticulos = value;
        }
        private ICollection<arthistocompra> _arthistocompras;
        public virtual ICollection<arthistocompra> arthistocompras
        {
            get => LazyLoader.Load(this, ref _arthistocompras);
            set => _arthistocompras = value;
        }
        private ICollection<articulo> _articulos;
        public virtual ICollection<articulo> articulos
        {
            get => LazyLoader.Load(this, ref _articulos);
            set => _articulos = value;
        }
        private ICollection<articuloarttag> _articuloarttags;
        public virtual ICollection<articuloarttag> articuloarttags
        {
            get => LazyLoader.Load(this, ref _articuloarttags);
            set => _articuloarttags = value;
        }
        private ICollection<articulobase> _articulobases;
        public virtual ICollection<articulobase> articulobases
        {
            get => LazyLoader.Load(this, ref _articulobases);
            set => _articulobases = value;
        }
        private ICollection<articulorelacion> _articulorelaciones;
        public virtual ICollection<articulorelacion> articulorelaciones
        {
            get => LazyLoader.Load(this, ref _articulorelaciones);
            set => _articulorelaciones = value;
        }
        private ICollection<articulotiporelacion> _articulotiporelaciones;
        public virtual ICollection<articulotiporelacion> articulotiporelaciones
        {
            get => LazyLoader.Load(this, ref _articulotiporelaciones);
            set => _articulotiporelaciones = value;
        }
        private ICollection<artkit> _artkits;
        public virtual ICollection<artkit> artkits
        {
            get => LazyLoader.Load(this, ref _artkits);
            set => _artkits = value;
        }
        private ICollection<artopcionesvalortipoatributo> _artopcionesvalortipoatributos;
        public virtual ICollection<artopcionesvalortipoatributo> artopcionesvalortipoatributos
        {
            get => LazyLoader.Load(this, ref _artopcionesvalortipoatributos);
            set => _artopcionesvalortipoatributos = value;
        }
        private ICollection<artsfavoritovend> _artsfavoritovend;
        public virtual ICollection<artsfavoritovend> artsfavoritovend
        {
            get => LazyLoader.Load(this, ref _artsfavoritovend);
            set => _artsfavoritovend = value;
        }
        private ICollection<artspromo> _artspromos;
        public virtual ICollection<artspromo> artspromos
        {
            get => LazyLoader.Load(this, ref _artspromos);
            set => _artspromos = value;
        }
        private ICollection<arttag> _arttags;
        public virtual ICollection<arttag> arttags
        {
            get => LazyLoader.Load(this, ref _arttags);
            set => _arttags = value;
        }
        private ICollection<arttamano> _arttamanos;
        public virtual ICollection<arttamano> arttamanos
        {
            get => LazyLoader.Load(this, ref _arttamanos);
            set => _arttamanos = value;
        }
        private ICollection<arttipoatributo> _arttipoatributos;
        public virtual ICollection<arttipoatributo> arttipoatributos
        {
            get => LazyLoader.Load(this, ref _arttipoatributos);
            set => _arttipoatributos = value;
        }
        private ICollection<artvalor> _artvalores;
        public virtual ICollection<artvalor> artvalores
        {
            get => LazyLoader.Load(this, ref _artvalores);
            set => _artvalores = value;
        }
        private ICollection<artvaloratributoarticulobase> _artvaloratributoarticulobases;
        public virtual ICollection<artvaloratributoarticulobase> artvaloratributoarticulobases
        {
            get => LazyLoader.Load(this, ref _artvaloratributoarticulobases);
            set => _artvaloratributoarticulobases = value;
        }
        private ICollection<artvaloratributoarticulomaestro> _artvaloratributoarticulomaestros;
        public virtual ICollection<artvaloratributoarticulomaestro> artvaloratributoarticulomaestros
        {
            get => LazyLoader.Load(this, ref _artvaloratributoarticulomaestros);
            set => _artvaloratributoarticulomaestros = value;
        }
        private ICollection<artvalortexto> _artvalortextos;
        public virtual ICollection<artvalortexto> artvalortextos
        {
            get => LazyLoader.Load(this, ref _artvalortextos);
            set => _artvalortextos = value;
        }
        private ICollection<artvariantecombinacion> _artvariantecombinaciones;
        public virtual ICollection<artvariantecombinacion> artvariantecombinaciones
        {
            get => LazyLoader.Load(this, ref _artvariantecombinaciones);
            set => _artvariantecombinaciones = value;
        }
        /// <summary>
        /// The atf-prefixed collections follow the same getter and setter shape. Nothing here
        /// orders them or requires one to be read before another.
        /// </summary>
        private ICollection<atfaccesorioactivo> _atfaccesorioactivos;
        public virtual ICollection<atfaccesorioactivo> atfaccesorioactivos
        {
            get => LazyLoader.Load(this, ref _atfaccesorioactivos);
            set => _atfaccesorioactivos = value;
        }
        private ICollection<atfactivo> _atfactivos;
        public virtual ICollection<atfactivo> atfactivos
        {
            get => LazyLoader.Load(this, ref _atfactivos);
            set => _atfactivos = value;
        }
        private ICollection<atfctasperfilcontab> _atfctasperfilcontab;
        public virtual ICollection<atfctasperfilcontab> atfctasperfilcontab
        {
            get => LazyLoader.Load(this, ref _atfctasperfilcontab);
            set => _atfctasperfilcontab = value;
        }
        private ICollection<atffactorconsumo> _atffactorconsumos;
        public virtual ICollection<atffactorconsumo> atffactorconsumos
        {
            get => LazyLoader.Load(this, ref _atffactorconsumos);
            set => _atffactorconsumos = value;
        }
        private ICollection<atfgrupoactivo> _atfgrupoactivos;
        public virtual ICollection<atfgrupoactivo> atfgrupoactivos
        {
            get => LazyLoader.Load(this, ref _atfgrupoactivos);
            set => _atfgrupoactivos = value;
        }
        private ICollection<atfitfactorconsumo> _atfitfactorconsumos;
        public virtual ICollection<atfitfactorconsumo> atfitfactorconsumos
        {
            get => LazyLoader.Load(this, ref _atfitfactorconsumos);
            set => _atfitfactorconsumos = value;
        }
        private ICollection<atflibrodeprecia> _atflibrodeprecias;
        public virtual ICollection<atflibrodeprecia> atflibrodeprecias
        {
            get => LazyLoader.Load(this, ref _atflibrodeprecias);
            set => _atflibrodeprecias = value;
        }
        private ICollection<atflibrodepreciaactivo> _atflibrodepreciaactivos;
        public virtual ICollection<atflibrodepreciaactivo> atflibrodepreciaactivos
        {
            get => LazyLoader.Load(this, ref _atflibrodepreciaactivos);
            set => _atflibrodepreciaactivos = value;
        }
        private ICollection<atfperfilcontab> _atfperfilcontab;
        public virtual ICollection<atfperfilcontab> atfperfilcontab
        {
            get => LazyLoader.Load(this, ref _atfperfilcontab);
            set => _atfperfilcontab = value;
        }
        private ICollection<atfubicacionactivo> _atfubicacionactivos;
        public virtual ICollection<atfubicacionactivo> atfubicacionactivos
        {
            get => LazyLoader.Load(this, ref _atfubicacionactivos);
            set => _atfubicacionactivos = value;
        }
        private ICollection<barrio> _barrios;
        public virtual ICollection<barrio> barrios
        {
            get => LazyLoader.Load(this, ref _barrios);
            set => _barrios = value;
        }
        private ICollection<baseivadoc> _baseivadocs;
        public virtual ICollection<baseivadoc> baseivadocs
        {
            get => LazyLoader.Load(this, ref _baseivadocs);
            set => _baseivadocs = value;
        }
        private ICollection<bodega> _bodegas;
        public virtual ICollection<bodega> bodegas
        {
            get => LazyLoader.Load(this, ref _bodegas);
            set => _bodegas = value;
        }
        private ICollection<cajamenor> _cajamenores;
        public virtual ICollection<cajamenor> cajamenores
        {
            get => LazyLoader.Load(this, ref _cajamenores);
            set => _cajamenores = value;
        }
        private ICollection<cajapos> _cajapos;
        public virtual ICollection<cajapos> cajapos
        {
            get => LazyLoader.Load(this, ref _cajapos);
            set => _cajapos = value;
        }
        private ICollection<cambiosapp> _cambiosapps;
        public virtual ICollection<cambiosapp> cambiosapps
        {
            get => LazyLoader.Load(this, ref _cambiosapps);
            set => _cambiosapps = value;
        }
        private ICollection<canalventa> _canalventas;
        public virtual ICollection<canalventa> canalventas
        {
            get => LazyLoader.Load(this, ref _canalventas);
            set => _canalventas = value;
        }
        private ICollection<cargo> _cargos;
        public virtual ICollection<cargo> cargos
        {
            get => LazyLoader.Load(this, ref _cargos);
            set => _cargos = value;
        }
        private ICollection<categoria> _categorias;
        public virtual ICollection<categoria> categorias
        {
            get => LazyLoader.Load(this, ref _categorias);
            set => _categorias = value;
        }
        private ICollection<categoriagasto> _categoriagastos;
        public virtual ICollection<categoriagasto> categoriagastos
        {
            get => LazyLoader.Load(this, ref _categoriagastos);
            set => _categoriagastos = value;
        }
        private ICollection<categoriaproyecto> _categoriaproyectos;
        public virtual ICollection<categoriaproyecto> categoriaproyectos
        {
            get => LazyLoader.Load(this, ref _categoriaproyectos);
            set => _categoriaproyectos = value;
        }
        private ICollection<causperdioportu> _causperdioportus;
        public virtual ICollection<causperdioportu> causperdioportus
        {
            get => LazyLoader.Load(this, ref _causperdioportus);
            set => _causperdioportus = value;
        }
        private ICollection<ccosto> _ccostos;
        public virtual ICollection<ccosto> ccostos
        {
            get => LazyLoader.Load(this, ref _ccostos);
            set => _ccostos = value;
        }
        private ICollection<cheque> _cheques;
        public virtual ICollection<cheque> cheques
        {
            get => LazyLoader.Load(this, ref _cheques);
            set => _cheques = value;
        }
        private ICollection<chequecausaldev> _chequecausaldev;
        public virtual ICollection<chequecausaldev> chequecausaldev
        {
            get => LazyLoader.Load(this, ref _chequecausaldev);
            set => _chequecausaldev = value;
        }
        private ICollection<ciudad> _ciudades;
        public virtual ICollection<ciudad> ciudades
        {
            get => LazyLoader.Load(this, ref _ciudades);
            set => _ciudades = value;
        }
        private ICollection<clasifidoc> _clasifidocs;
        public virtual ICollection<clasifidoc> clasifidocs
        {
            get => LazyLoader.Load(this, ref _clasifidocs);
            set => _clasifidocs = value;
        }
        /// <summary>
        /// A serializer or a binding that walks all public properties will read clientes and every
        /// other navigation, and each of those reads calls Load.
        /// </summary>
        private ICollection<cliente> _clientes;
        public virtual ICollection<cliente> clientes
        {
            get => LazyLoader.Load(this, ref _clientes);
            set => _clientes = value;
        }
        private ICollection<clientemarcavend> _clientemarcavend;
        public virtual ICollection<clientemarcavend> clientemarcavend
        {
            get => LazyLoader.Load(this, ref _clientemarcavend);
            set => _clientemarcavend = value;
        }
        private ICollection<cntactivirel> _cntactivireles;
        public virtual ICollection<cntactivirel> cntactivireles
        {
            get => LazyLoader.Load(this, ref _cntactivireles);
            set => _cntactivireles = value;
        }
        private ICollection<codbar> _codbares;
        public virtual ICollection<codbar> codbares
        {
            get => LazyLoader.Load(this, ref _codbares);
            set => _codbares = value;
        }
        private ICollection<coddian> _coddianes;
        public virtual ICollection<coddian> coddianes
        {
            get => LazyLoader.Load(this, ref _coddianes);
            set => _coddianes = value;
        }
        private ICollection<coddiancatalogonombrevalor> _coddiancatalogonombrevalores;
        public virtual ICollection<coddiancatalogonombrevalor> coddiancatalogonombrevalores
        {
            get => LazyLoader.Load(this, ref _coddiancatalogonombrevalores);
            set => _coddiancatalogonombrevalores = value;
        }
        private ICollection<coddianvalor> _coddianvalores;
        public virtual ICollection<coddianvalor> coddianvalores
        {
            get => LazyLoader.Load(this, ref _coddianvalores);
            set => _coddianvalores = value;
        }
        private ICollection<codeudor> _codeudores;
        public virtual ICollection<codeudor> codeudores
        {
            get => LazyLoader.Load(this, ref _codeudores);
            set => _codeudores = value;
        }
        private ICollection<codigos> _codigos;
        public virtual ICollection<codigos> codigos
        {
            get => LazyLoader.Load(this, ref _codigos);
            set => _codigos = value;
        }
        private ICollection<color> _colores;
        public virtual ICollection<color> colores
        {
            get => LazyLoader.Load(this, ref _colores);
            set => _colores = value;
        }
        private ICollection<concepto> _conceptos;
        public virtual ICollection<concepto> conceptos
        {
            get => LazyLoader.Load(this, ref _conceptos);
            set => _conceptos = value;
        }
        private ICollection<conceptofijo> _conceptofijos;
        public virtual ICollection<conceptofijo> conceptofijos
        {
            get => LazyLoader.Load(this, ref _conceptofijos);
            set => _conceptofijos = value;
        }
        private ICollection<conceptonomina> _conceptonominas;
        public virtual ICollection<conceptonomina> conceptonominas
        {
            get => LazyLoader.Load(this, ref _conceptonominas);
            set => _conceptonominas = value;
        }
        private ICollection<conceptonov> _conceptonov;
        public virtual ICollection<conceptonov> conceptonov
        {
            get => LazyLoader.Load(this, ref _conceptonov);
            set => _conceptonov = value;
        }
        private ICollection<conciliabanco> _conciliabancos;
        public virtual ICollection<conciliabanco> conciliabancos
        {
            get => LazyLoader.Load(this, ref _conciliabancos);
            set => _conciliabancos = value;
        }
        private ICollection<condicionpromo> _condicionpromos;
        public virtual ICollection<condicionpromo> condicionpromos
        {
            get => LazyLoader.Load(this, ref _condicionpromos);
            set => _condicionpromos = value;
        }
        private ICollection<condipago> _condipagos;
        public virtual ICollection<condipago> condipagos
        {
            get => LazyLoader.Load(this, ref _condipagos);
            set => _condipagos = value;
        }
        private ICollection<consservicio> _consservicios;
        public virtual ICollection<consservicio> consservicios
        {
            get => LazyLoader.Load(this, ref _consservicios);
            set => _consservicios = value;
        }
        private ICollection<contrato> _contratos;
        public virtual ICollection<contrato> contratos
        {
            get => LazyLoader.Load(this, ref _contratos);
            set => _contratos = value;
        }
        private ICollection<contratocop> _contratocops;
        public virtual ICollection<contratocop> contratocops
        {
            get => LazyLoader.Load(this, ref _contratocops);
            set => _contratocops = value;
        }
        private ICollection<copropiedad> _copropiedades;
        public virtual ICollection<copropiedad> copropiedades
        {
            get => LazyLoader.Load(this, ref _copropiedades);
            set => _copropiedades = value;
        }
        private ICollection<costeo_artstmp> _costeo_artstmps;
        public virtual ICollection<costeo_artstmp> costeo_artstmps
        {
            get => LazyLoader.Load(this, ref _costeo_artstmps);
            set => _costeo_artstmps = value;
        }
        private ICollection<costeo_seguimiento> _costeo_seguimientos;
        public virtual ICollection<costeo_seguimiento> costeo_seguimientos
        {
            get => LazyLoader.Load(this, ref _costeo_seguimientos);
            set => _costeo_seguimientos = value;
        }
        private ICollection<costeoTmp> _costeotmps;
        public virtual ICollection<costeoTmp> costeotmps
        {
            get => LazyLoader.Load(this, ref _costeotmps);
            set => _costeotmps = value;
        }
        private ICollection<costoart> _costoarts;
        public virtual ICollection<costoart> costoarts
        {
            get => LazyLoader.Load(this, ref _costoarts);
            set => _costoarts = value;
        }
        private ICollection<crmactivirel> _crmactivireles;
        public virtual ICollection<crmactivirel> crmactivireles
        {
            get => LazyLoader.Load(this, ref _crmactivireles);
            set => _crmactivireles = value;
        }
        private ICollection<crmentidad> _crmentidades;
        public virtual ICollection<crmentidad> crmentidades
        {
            get => LazyLoader.Load(this, ref _crmentidades);
            set => _crmentidades = value;
        }
        private ICollection<ctaimpuesto> _ctaimpuestos;
        public virtual ICollection<ctaimpuesto> ctaimpuestos
        {
            get => LazyLoader.Load(this, ref _ctaimpuestos);
            set => _ctaimpuestos = value;
        }
        /// <summary>
        /// ctas is both the element type and the property name. The getter passes the _ctas field
        /// by ref, not the property, so it does not call its own getter.
        /// </summary>
        private ICollection<ctas> _ctas;
        public virtual ICollection<ctas> ctas
        {
            get => LazyLoader.Load(this, ref _ctas);
            set => _ctas = value;
        }
        private ICollection<ctasconceptonomi> _ctasconceptonomis;
        public virtual ICollection<ctasconceptonomi> ctasconceptonomis
        {
            get => LazyLoader.Load(this, ref _ctasconceptonomis);
            set => _ctasconceptonomis = value;
        }
        private ICollection<ctasflu> _ctasflus;
        public virtual ICollection<ctasflu> ctasflus
        {
            get => LazyLoader.Load(this, ref _ctasflus);
            set => _ctasflus = value;
        }
        private ICollection<ctasingredev> _ctasingredev;
        public virtual ICollection<ctasingredev> ctasingredev
        {
            get => LazyLoader.Load(this, ref _ctasingredev);
            set => _ctasingredev = value;
        }
        private ICollection<cuenta> _cuentas;
        public virtual ICollection<cuenta> cuentas
        {
            get => LazyLoader.Load(this, ref _cuentas);
            set => _cuentas = value;
        }
        private ICollection<cuentatipocuenta> _cuentatipocuentas;
        public virtual ICollection<cuentatipocuenta> cuentatipocuentas
        {
            get => LazyLoader.Load(this, ref _cuentatipocuentas);
            set => _cuentatipocuentas = value;
        }
        private ICollection<deprecia> _deprecias;
        public virtual ICollection<deprecia> deprecias
        {
            get => LazyLoader.Load(this, ref _deprecias);
            set => _deprecias = value;
        }
        private ICollection<devolcausal> _devolcausales;
        public virtual ICollection<devolcausal> devolcausales
        {
            get => LazyLoader.Load(this, ref _devolcausales);
            set => _devolcausales = value;
        }
        private ICollection<distriactividad> _distriactividades;
        public virtual ICollection<distriactividad> distriactividades
        {
            get => LazyLoader.Load(this, ref _distriactividades);
            set => _distriactividades = value;
        }
        private ICollection<distrisepara> _distriseparas;
        public virtual ICollection<distrisepara> distriseparas
        {
            get => LazyLoader.Load(this, ref _distriseparas);
            set => _distriseparas = value;
        }
        private ICollection<distriseparavalor> _distriseparavalores;
        public virtual ICollection<distriseparavalor> distriseparavalores
        {
            get => LazyLoader.Load(this, ref _distriseparavalores);
            set => _distriseparavalores = value;
        }
        /// <summary>
        /// documento_aux and documentos are separate properties with separate fields. Load is
        /// called for each one independently, with its own field.
        /// </summary>
        private ICollection<documento_aux> _documento_aux;
        public virtual ICollection<documento_aux> documento_aux
        {
            get => LazyLoader.Load(this, ref _documento_aux);
            set => _documento_aux = value;
        }
        private ICollection<documento> _documentos;
        public virtual ICollection<documento> documentos
        {
            get => LazyLoader.Load(this, ref _documentos);
            set => _documentos = value;
        }
        private ICollection<docuref> _docuref;
        public virtual ICollection<docuref> docuref
        {
            get => LazyLoader.Load(this, ref _docuref);
            set => _docuref = value;
        }
        private ICollection<dpto> _dptos;
        public virtual ICollection<dpto> dptos
        {
            get => LazyLoader.Load(this, ref _dptos);
            set => _dptos = value;
        }
        private ICollection<empleado> _empleados;
        public virtual ICollection<empleado> empleados
        {
            get => LazyLoader.Load(this, ref _empleados);
            set => _empleados = value;
        }
        /// <summary>
        /// empresashijas contains objects of this same class. Reading it calls Load for this record
        /// only; each child's own empresashijas and empresapadre getters go through that child's
        /// own LazyLoader.
        /// </summary>
        private ICollection<empresa> _empresashijas;
        public virtual ICollection<empresa> empresashijas
        {
            get => LazyLoader.Load(this, ref _empresashijas);
            set => _empresashijas = value;
        }
        private ICollection<estadocontacto> _estadocontactos;
        public virtual ICollection<estadocontacto> estadocontactos
        {
            get => LazyLoader.Load(this, ref _estadocontactos);
            set => _estadocontactos = value;
        }
        private ICollection<estadofludoc> _estadofludocs;
        public virtual ICollection<estadofludoc> estadofludocs
        {
            get => LazyLoader.Load(this, ref _estadofludocs);
            set => _estadofludocs = value;
        }
        private ICollection<etiquetabar> _etiquetabares;
        public virtual ICollection<etiquetabar> etiquetabares
        {
            get => LazyLoader.Load(this, ref _etiquetabares);
            set => _etiquetabares = value;
        }
        private ICollection<extractob> _extractob;
        public virtual ICollection<extractob> extractob
        {
            get => LazyLoader.Load(this, ref _extractob);
            set => _extractob = value;
        }
        private ICollection<fideprograma> _fideprogramas;
        public virtual ICollection<fideprograma> fideprogramas
        {
            get => LazyLoader.Load(this, ref _fideprogramas);
            set => _fideprogramas = value;
        }
        private ICollection<flujocheque> _flujocheques;
        public virtual ICollection<flujocheque> flujocheques
        {
            get => LazyLoader.Load(this, ref _flujocheques);
            set => _flujocheques = value;
        }
        private ICollection<flujodoc> _flujodocs;
        public virtual ICollection<flujodoc> flujodocs
        {
            get => LazyLoader.Load(this, ref _flujodocs);
            set => _flujodocs = value;
        }
        private ICollection<fondoempleado> _fondoempleados;
        public virtual ICollection<fondoempleado> fondoempleados
        {
            get => LazyLoader.Load(this, ref _fondoempleados);
            set => _fondoempleados = value;
        }
        private ICollection<formatodian> _formatodianes;
        public virtual ICollection<formatodian> formatodianes
        {
            get => LazyLoader.Load(this, ref _formatodianes);
            set => _formatodianes = value;
        }
        private ICollection<formdiandet> _formdiandets;
        public virtual ICollection<formdiandet> formdiandets
        {
            get => LazyLoader.Load(this, ref _formdiandets);
            set => _formdiandets = value;
        }
        private ICollection<formula> _formulas;
        public virtual ICollection<formula> formulas
        {
            get => LazyLoader.Load(this, ref _formulas);
            set => _formulas = value;
        }
        private ICollection<fototercero> _fototerceros;
        public virtual ICollection<fototercero> fototerceros
        {
            get => LazyLoader.Load(this, ref _fototerceros);
            set => _fototerceros = value;
        }
        private ICollection<fpago> _fpagos;
        public virtual ICollection<fpago> fpagos
        {
            get => LazyLoader.Load(this, ref _fpagos);
            set => _fpagos = value;
        }
        private ICollection<grupo> _grupos;
        public virtual ICollection<grupo> grupos
        {
            get => LazyLoader.Load(this, ref _grupos);
            set => _grupos = value;
        }
        private ICollection<grupoctas> _grupoctas;
        public virtual ICollection<grupoctas> grupoctas
        {
            get => LazyLoader.Load(this, ref _grupoctas);
            set => _grupoctas = value;
        }
        private ICollection<grupoctasfideprograma> _grupoctasfideprogramas;
        public virtual ICollection<grupoctasfideprograma> grupoctasfideprogramas
        {
            get => LazyLoader.Load(this, ref _grupoctasfideprogramas);
            set => _grupoctasfideprogramas = value;
        }
        private ICollection<grupoinvenfis> _grupoinvenfis;
        public virtual ICollection<grupoinvenfis> grupoinvenfis
        {
            get => LazyLoader.Load(this, ref _grupoinvenfis);
            set => _grupoinvenfis = value;
        }
        private ICollection<grupopromo> _grupopromos;
        public virtual ICollection<grupopromo> grupopromos
        {
            get => LazyLoader.Load(this, ref _grupopromos);
            set => _grupopromos = value;
        }
        private ICollection<gruporegla> _gruporeglas;
        public virtual ICollection<gruporegla> gruporeglas
        {
            get => LazyLoader.Load(this, ref _gruporeglas);
            set => _gruporeglas = value;
        }
        private ICollection<gruporestricvend> _gruporestricvend;
        public virtual ICollection<gruporestricvend> gruporestricvend
        {
            get => LazyLoader.Load(this, ref _gruporestricvend);
            set => _gruporestricvend = value;
        }
        private ICollection<grupoter> _grupoteres;
        public virtual ICollection<grupoter> grupoteres
        {
            get => LazyLoader.Load(this, ref _grupoteres);
            set => _grupoteres = value;
        }
        /// <summary>
        /// The gs-prefixed navigations from here to gstareaservicios are independent of each other
        /// and of the reference navigations. None of them consults ShoudLoadNavigationProperty.
        /// </summary>
        private ICollection<gsareadiagnostico> _gsareadiagnosticos;
        public virtual ICollection<gsareadiagnostico> gsareadiagnosticos
        {
            get => LazyLoader.Load(this, ref _gsareadiagnosticos);
            set => _gsareadiagnosticos = value;
        }
        private ICollection<gsareasintoma> _gsareasintomas;
        public virtual ICollection<gsareasintoma> gsareasintomas
        {
            get => LazyLoader.Load(this, ref _gsareasintomas);
            set => _gsareasintomas = value;
        }
        private ICollection<gscondicion> _gscondiciones;
        public virtual ICollection<gscondicion> gscondiciones
        {
            get => LazyLoader.Load(this, ref _gscondiciones);
            set => _gscondiciones = value;
        }
        private ICollection<gsdiagnostico> _gsdiagnosticos;
        public virtual ICollection<gsdiagnostico> gsdiagnosticos
        {
            get => LazyLoader.Load(this, ref _gsdiagnosticos);
            set => _gsdiagnosticos = value;
        }
        private ICollection<gsetapareparacion> _gsetapareparaciones;
        public virtual ICollection<gsetapareparacion> gsetapareparaciones
        {
            get => LazyLoader.Load(this, ref _gsetapareparaciones);
            set => _gsetapareparaciones = value;
        }
        private ICollection<gsgrupoobjetoservicio> _gsgrupoobjetoservicios;
        public virtual ICollection<gsgrupoobjetoservicio> gsgrupoobjetoservicios
        {
            get => LazyLoader.Load(this, ref _gsgrupoobjetoservicios);
            set => _gsgrupoobjetoservicios = value;
        }
        private ICollection<gsitpedidoservicio> _gsitpedidoservicios;
        public virtual ICollection<gsitpedidoservicio> gsitpedidoservicios
        {
            get => LazyLoader.Load(this, ref _gsitpedidoservicios);
            set => _gsitpedidoservicios = value;
        }

        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            get => LazyLoader.Load(this, ref _gsitreparapedidoservicios);
            set => _gsitreparapedidoservicios = value;
        }
        private ICollection<gsobjetoservicio> _gsobjetoservicios;
        public virtual ICollection<gsobjetoservicio> gsobjetoservicios
        {
            get => LazyLoader.Load(this, ref _gsobjetoservicios);
            set => _gsobjetoservicios = value;
        }
        private ICollection<gspedidoservicio> _gspedidoservicios;
        public virtual ICollection<gspedidoservicio> gspedidoservicios
        {
            get => LazyLoader.Load(this, ref _gspedidoservicios);
            set => _gspedidoservicios = value;
        }
        private ICollection<gsrelacionobjetoservicio> _gsrelacionobjetoservicios;
        public virtual ICollection<gsrelacionobjetoservicio> gsrelacionobjetoservicios
        {
            get => LazyLoader.Load(this, ref _gsrelacionobjetoservicios);
            set => _gsrelacionobjetoservicios = value;
        }
        private ICollection<gsresolucion> _gsresoluciones;
        public virtual ICollection<gsresolucion> gsresoluciones
        {
            get => LazyLoader.Load(this, ref _gsresoluciones);
            set => _gsresoluciones = value;
        }
        private ICollection<gssintoma> _gssintomas;
        public virtual ICollection<gssintoma> gssintomas
        {
            get => LazyLoader.Load(this, ref _gssintomas);
            set => _gssintomas = value;
        }
        private ICollection<gstareaservicio> _gstareaservicios;
        public virtual ICollection<gstareaservicio> gstareaservicios
        {
            get => LazyLoader.Load(this, ref _gstareaservicios);
            set => _gstareaservicios = value;
        }
        private ICollection<histosalario> _histosalarios;
        public virtual ICollection<histosalario> histosalarios
        {
            get => LazyLoader.Load(this, ref _histosalarios);
            set => _histosalarios = value;
        }
        private ICollection<horaslab> _horaslab;
        public virtual ICollection<horaslab> horaslab
        {
            get => LazyLoader.Load(this, ref _horaslab);
            set => _horaslab = value;
        }
        private ICollection<imagenarticulo> _imagenarticulos;
        public virtual ICollection<imagenarticulo> imagenarticulos
        {
            get => LazyLoader.Load(this, ref _imagenarticulos);
            set => _imagenarticulos = value;
        }
        private ICollection<imptoimpuesto> _imptoimpuestos;
        public virtual ICollection<imptoimpuesto> imptoimpuestos
        {
            get => LazyLoader.Load(this, ref _imptoimpuestos);
            set => _imptoimpuestos = value;
        }
        private ICollection<imptovalorimpuesto> _imptovalorimpuestos;
        public virtual ICollection<imptovalorimpuesto> imptovalorimpuestos
        {
            get => LazyLoader.Load(this, ref _imptovalorimpuestos);
            set => _imptovalorimpuestos = value;
        }
        private ICollection<imptovalorimpuestoregion> _imptovalorimpuestoregiones;
        public virtual ICollection<imptovalorimpuestoregion> imptovalorimpuestoregiones
        {
            get => LazyLoader.Load(this, ref _imptovalorimpuestoregiones);
            set => _imptovalorimpuestoregiones = value;
        }
        private ICollection<inforiesgo> _inforiesgos;
        public virtual ICollection<inforiesgo> inforiesgos
        {
            get => LazyLoader.Load(this, ref _inforiesgos);
            set => _inforiesgos = value;
        }
        private ICollection<inforiesgodet> _inforiesgodets;
        public virtual ICollection<inforiesgodet> inforiesgodets
        {
            get => LazyLoader.Load(this, ref _inforiesgodets);
            set => _inforiesgodets = value;
        }
        private ICollection<informebinx> _informebinx;
        public virtual ICollection<informebinx> informebinx
        {
            get => LazyLoader.Load(this, ref _informebinx);
            set => _informebinx = value;
        }
        private ICollection<infousuario> _infousuarios;
        public virtual ICollection<infousuario> infousuarios
        {
            get => LazyLoader.Load(this, ref _infousuarios);
            set => _infousuarios = value;
        }
        private ICollection<invenfis> _invenfis;
        public virtual ICollection<invenfis> invenfis
        {
            get => LazyLoader.Load(this, ref _invenfis);
            set => _invenfis = value;
        }
        private ICollection<invenfisdet> _invenfisdets;
        public virtual ICollection<invenfisdet> invenfisdets
        {
            get => LazyLoader.Load(this, ref _invenfisdets);
            set => _invenfisdets = value;
        }
        private ICollection<inventdim> _inventdims;
        public virtual ICollection<inventdim> inventdims
        {
            get => LazyLoader.Load(this, ref _inventdims);
            set => _inventdims = value;
        }
        private ICollection<inventdimcombinacion> _inventdimcombinaciones;
        public virtual ICollection<inventdimcombinacion> inventdimcombinaciones
        {
            get => LazyLoader.Load(this, ref _inventdimcombinaciones);
            set => _inventdimcombinaciones = value;
        }
        /// <summary>
        /// itart_aux is declared before itarts. Each one passes its own field to Load, so reading
        /// one has no effect on the other.
        /// </summary>
        private ICollection<itart_aux> _itart_aux;
        public virtual ICollection<itart_aux> itart_aux
        {
            get => LazyLoader.Load(this, ref _itart_aux);
            set => _itart_aux = value;
        }
        private ICollection<itart> _itarts;
        public virtual ICollection<itart> itarts
        {
            get => LazyLoader.Load(this, ref _itarts);
            set => _itarts = value;
        }
        private ICollection<itcajamenor> _itcajamenores;
        public virtual ICollection<itcajamenor> itcajamenores
        {
            get => LazyLoader.Load(this, ref _itcajamenores);
            set => _itcajamenores = value;
        }
        private ICollection<itcheque> _itcheques;
        public virtual ICollection<itcheque> itcheques
        {
            get => LazyLoader.Load(this, ref _itcheques);
            set => _itcheques = value;
        }
        private ICollection<itconcilia> _itconcilias;
        public virtual ICollection<itconcilia> itconcilias
        {
            get => LazyLoader.Load(this, ref _itconcilias);
            set => _itconcilias = value;
        }
        /// <summary>
        /// itcontab_aux and itcontab have distinct backing fields, so assigning a collection to one
        /// leaves the other as it was.
        /// </summary>
        private ICollection<itcontab_aux> _itcontab_aux;
        public virtual ICollection<itcontab_aux> itcontab_aux
        {
            get => LazyLoader.Load(this, ref _itcontab_aux);
            set => _itcontab_aux = value;
        }
        private ICollection<itcontab> _itcontab;
        public virtual ICollection<itcontab> itcontab
        {
            get => LazyLoader.Load(this, ref _itcontab);
            set => _itcontab = value;
        }
        private ICollection<itemscambio> _itemscambios;
        public virtual ICollection<itemscambio> itemscambios
        {
            get => LazyLoader.Load(this, ref _itemscambios);
            set => _itemscambios = value;
        }
        private ICollection<itformula> _itformulas;
        public virtual ICollection<itformula> itformulas
        {
            get => LazyLoader.Load(this, ref _itformulas);
            set => _itformulas = value;
        }
        /// <summary>
        /// itfpago_aux pairs with itfpagos in the same way: two fields, two Load calls, and no
        /// shared state.
        /// </summary>
        private ICollection<itfpago_aux> _itfpago_aux;
        public virtual ICollection<itfpago_aux> itfpago_aux
        {
            get => LazyLoader.Load(this, ref _itfpago_aux);
            set => _itfpago_aux = value;
        }
        private ICollection<itfpago> _itfpagos;
        public virtual ICollection<itfpago> itfpagos
        {
            get => LazyLoader.Load(this, ref _itfpagos);
            set => _itfpagos = value;
        }
        private ICollection<itimptorete> _itimptoretes;
        public virtual ICollection<itimptorete> itimptoretes
        {
            get => LazyLoader.Load(this, ref _itimptoretes);
            set => _itimptoretes = value;
        }
        private ICollection<itinvent> _itinvents;
        public virtual ICollection<itinvent> itinvents
        {
            get => LazyLoader.Load(this, ref _itinvents);
            set => _itinvents = value;
        }
        private ICollection<itnomi> _itnomis;
        public virtual ICollection<itnomi> itnomis
        {
            get => LazyLoader.Load(this, ref _itnomis);
            set => _itnomis = value;
        }
        private ICollection<itnovedad> _itnovedades;
        public virtual ICollection<itnovedad> itnovedades
        {
            get => LazyLoader.Load(this, ref _itnovedades);
            set => _itnovedades = value;
        }
        private ICollection<itprestacionsocial> _itprestacionsociales;
        public virtual ICollection<itprestacionsocial> itprestacionsociales
        {
            get => LazyLoader.Load(this, ref _itprestacionsociales);
            set => _itprestacionsociales = value;
        }
        private ICollection<ittran> _ittranes;
        public virtual ICollection<ittran> ittranes
        {
            get => LazyLoader.Load(this, ref _ittranes);
            set => _ittranes = value;
        }
        private ICollection<ittranactivo> _ittranactivos;
        public virtual ICollection<ittranactivo> ittranactivos
        {
            get => LazyLoader.Load(this, ref _ittranactivos);
            set => _ittranactivos = value;
        }
        private ICollection<itunegocio> _itunegocios;
        public virtual ICollection<itunegocio> itunegocios
        {
            get => LazyLoader.Load(this, ref _itunegocios);
            set => _itunegocios = value;
        }
        private ICollection<jornadafis> _jornadafis;
        public virtual ICollection<jornadafis> jornadafis
        {
            get => LazyLoader.Load(this, ref _jornadafis);
            set => _jornadafis = value;
        }
        private ICollection<licencia> _licencias;
        public virtual ICollection<licencia> licencias
        {
            get => LazyLoader.Load(this, ref _licencias);
            set => _licencias = value;
        }
        private ICollection<licenciamovil> _licenciamoviles;
        public virtual ICollection<licenciamovil> licenciamoviles
        {
            get => LazyLoader.Load(this, ref _licenciamoviles);
            set => _licenciamoviles = value;
        }
        private ICollection<licmoduloaplicacion> _licmoduloaplicaciones;
        public virtual ICollection<licmoduloaplicacion> licmoduloaplicaciones
        {
            get => LazyLoader.Load(this, ref _licmoduloaplicaciones);
            set => _licmoduloaplicaciones = value;
        }
        private ICollection<licversionaplicacion> _licversionaplicaciones;
        public virtual ICollection<licversionaplicacion> licversionaplicaciones
        {
            get => LazyLoader.Load(this, ref _licversionaplicaciones);
            set => _licversionaplicaciones = value;
        }
        private ICollection<limitepromo> _limitepromos;
        public virtual ICollection<limitepromo> limitepromos
        {
            get => LazyLoader.Load(this, ref _limitepromos);
            set => _limitepromos = value;
        }
        private ICollection<linea> _lineas;
        public virtual ICollection<linea> lineas
        {
            get => LazyLoader.Load(this, ref _lineas);
            set => _lineas = value;
        }
        private ICollection<listprecio> _listprecios;
        public virtual ICollection<listprecio> listprecios
        {
            get => LazyLoader.Load(this, ref _listprecios);
            set => _listprecios = value;
        }
        /// <summary>
        /// The log-prefixed collections from here to logtransacits are ordinary collection
        /// navigations. Nothing in this class writes to them.
        /// </summary>
        private ICollection<logaudit> _logaudits;
        public virtual ICollection<logaudit> logaudits
        {
            get => LazyLoader.Load(this, ref _logaudits);
            set => _logaudits = value;
        }
        private ICollection<logerror> _logerrores;
        public virtual ICollection<logerror> logerrores
        {
            get => LazyLoader.Load(this, ref _logerrores);
            set => _logerrores = value;
        }
        private ICollection<logoempresa> _logoempresas;
        public virtual ICollection<logoempresa> logoempresas
        {
            get => LazyLoader.Load(this, ref _logoempresas);
            set => _logoempresas = value;
        }
        private ICollection<logprecio> _logprecios;
        public virtual ICollection<logprecio> logprecios
        {
            get => LazyLoader.Load(this, ref _logprecios);
            set => _logprecios = value;
        }
        private ICollection<logpreciopendiente> _logpreciopendientes;
        public virtual ICollection<logpreciopendiente> logpreciopendientes
        {
            get => LazyLoader.Load(this, ref _logpreciopendientes);
            set => _logpreciopendientes = value;
        }
        private ICollection<logsueldocontrato> _logsueldocontratos;
        public virtual ICollection<logsueldocontrato> logsueldocontratos
        {
            get => LazyLoader.Load(this, ref _logsueldocontratos);
            set => _logsueldocontratos = value;
        }
        private ICollection<logtransac> _logtransacs;
        public virtual ICollection<logtransac> logtransacs
        {
            get => LazyLoader.Load(this, ref _logtransacs);
            set => _logtransacs = value;
        }
        private ICollection<logtransacits> _logtransacits;
        public virtual ICollection<logtransacits> logtransacits
        {
            get => LazyLoader.Load(this, ref _logtransacits);
            set => _logtransacits = value;
        }
        private ICollection<marca> _marcas;
        public virtual ICollection<marca> marcas
        {
            get => LazyLoader.Load(this, ref _marcas);
            set => _marcas = value;
        }
        private ICollection<meta> _metas;
        public virtual ICollection<meta> metas
        {
            get => LazyLoader.Load(this, ref _metas);
            set => _metas = value;
        }
        private ICollection<metaitem> _metaitems;
        public virtual ICollection<metaitem> metaitems
        {
            get => LazyLoader.Load(this, ref _metaitems);
            set => _metaitems = value;
        }
        private ICollection<modeloprecio> _modeloprecios;
        public virtual ICollection<modeloprecio> modeloprecios
        {
            get => LazyLoader.Load(this, ref _modeloprecios);
            set => _modeloprecios = value;
        }
        /// <summary>
        /// The niif-prefixed collections use the same shape. Reading niifcuentamapxbrl does not
        /// read niifxbrlcs, even though the names overlap.
        /// </summary>
        private ICollection<niifcuentamapxbrl> _niifcuentamapxbrl;
        public virtual ICollection<niifcuentamapxbrl> niifcuentamapxbrl
        {
            get => LazyLoader.Load(this, ref _niifcuentamapxbrl);
            set => _niifcuentamapxbrl = value;
        }
        private ICollection<niiftaxocalc> _niiftaxocalcs;
        public virtual ICollection<niiftaxocalc> niiftaxocalcs
        {
            get => LazyLoader.Load(this, ref _niiftaxocalcs);
            set => _niiftaxocalcs = value;
        }
        private ICollection<niiftaxocomponente> _niiftaxocomponentes;
        public virtual ICollection<niiftaxocomponente> niiftaxocomponentes
        {
            get => LazyLoader.Load(this, ref _niiftaxocomponentes);
            set => _niiftaxocomponentes = value;
        }
        private ICollection<niiftaxonomia> _niiftaxonomias;
        public virtual ICollection<niiftaxonomia> niiftaxonomias
        {
            get => LazyLoader.Load(this, ref _niiftaxonomias);
            set => _niiftaxonomias = value;
        }
        private ICollection<niifxbrlc> _niifxbrlcs;
        public virtual ICollection<niifxbrlc> niifxbrlcs
        {
            get => LazyLoader.Load(this, ref _niifxbrlcs);
            set => _niifxbrlcs = value;
        }
        private ICollection<nomina> _nominas;
        public virtual ICollection<nomina> nominas
        {
            get => LazyLoader.Load(this, ref _nominas);
            set => _nominas = value;
        }
        private ICollection<novedad> _novedades;
        public virtual ICollection<novedad> novedades
        {
            get => LazyLoader.Load(this, ref _novedades);
            set => _novedades = value;
        }
        private ICollection<novepuntos> _novepuntos;
        public virtual ICollection<novepuntos> novepuntos
        {
            get => LazyLoader.Load(this, ref _novepuntos);
            set => _novepuntos = value;
        }
        private ICollection<objrecresultado> _objrecresultados;
        public virtual ICollection<objrecresultado> objrecresultados
        {
            get => LazyLoader.Load(this, ref _objrecresultados);
            set => _objrecresultados = value;
        }
        private ICollection<objvenresultado> _objvenresultados;
        public virtual ICollection<objvenresultado> objvenresultados
        {
            get => LazyLoader.Load(this, ref _objvenresultados);
            set => _objvenresultados = value;
        }
        private ICollection<orden> _ordenes;
        public virtual ICollection<orden> ordenes
        {
            get => LazyLoader.Load(this, ref _ordenes);
            set => _ordenes = value;
        }
        private ICollection<origencontacto> _origencontactos;
        public virtual ICollection<origencontacto> origencontactos
        {
            get => LazyLoader.Load(this, ref _origencontactos);
            set => _origencontactos = value;
        }
        /// <summary>
        /// pais_empresaID holds pais records as a collection. The single pais navigation further
        /// down has its own field, _pais, and its own key check.
        /// </summary>
        private ICollection<pais> _pais_empresaID;
        public virtual ICollection<pais> pais_empresaID
        {
            get => LazyLoader.Load(this, ref _pais_empresaID);
            set => _pais_empresaID = value;
        }
        private ICollection<paramconfig> _paramconfigs;
        public virtual ICollection<paramconfig> paramconfigs
        {
            get => LazyLoader.Load(this, ref _paramconfigs);
            set => _paramconfigs = value;
        }
        private ICollection<parammedios> _parammedios;
        public virtual ICollection<parammedios> parammedios
        {
            get => LazyLoader.Load(this, ref _parammedios);
            set => _parammedios = value;
        }
        private ICollection<pda> _pdas;
        public virtual ICollection<pda> pdas
        {
            get => LazyLoader.Load(this, ref _pdas);
            set => _pdas = value;
        }
        private ICollection<pdasaldoscxc> _pdasaldoscxcs;
        public virtual ICollection<pdasaldoscxc> pdasaldoscxcs
        {
            get => LazyLoader.Load(this, ref _pdasaldoscxcs);
            set => _pdasaldoscxcs = value;
        }
        private ICollection<pdasincrosaldosart> _pdasincrosaldosarts;
        public virtual ICollection<pdasincrosaldosart> pdasincrosaldosarts
        {
            get => LazyLoader.Load(this, ref _pdasincrosaldosarts);
            set => _pdasincrosaldosarts = value;
        }
        private ICollection<pdatipodocgrupo> _pdatipodocgrupos;
        public virtual ICollection<pdatipodocgrupo> pdatipodocgrupos
        {
            get => LazyLoader.Load(this, ref _pdatipodocgrupos);
            set => _pdatipodocgrupos = value;
        }
        private ICollection<pediprov> _pediprov;
        public virtual ICollection<pediprov> pediprov
        {
            get => LazyLoader.Load(this, ref _pediprov);
            set => _pediprov = value;
        }
        private ICollection<pediprovdet> _pediprovdets;
        public virtual ICollection<pediprovdet> pediprovdets
        {
            get => LazyLoader.Load(this, ref _pediprovdets);
            set => _pediprovdets = value;
        }
        private ICollection<periocidadesnomina> _periocidadesnominas;
        public virtual ICollection<periocidadesnomina> periocidadesnominas
        {
            get => LazyLoader.Load(this, ref _periocidadesnominas);
            set => _periocidadesnominas = value;
        }
        private ICollection<periocidadnomina> _periocidadnominas;
        public virtual ICollection<periocidadnomina> periocidadnominas
        {
            get => LazyLoader.Load(this, ref _periocidadnominas);
            set => _periocidadnominas = value;
        }
        private ICollection<periodonomi> _periodonomis;
        public virtual ICollection<periodonomi> periodonomis
        {
            get => LazyLoader.Load(this, ref _periodonomis);
            set => _periodonomis = value;
        }
        /// <summary>
        /// periodos_empresaID is a collection, while periodo below is a single periodos checked
        /// against periodoID. The two use separate fields.
        /// </summary>
        private ICollection<periodos> _periodos_empresaID;
        public virtual ICollection<periodos> periodos_empresaID
        {
            get => LazyLoader.Load(this, ref _periodos_empresaID);
            set => _periodos_empresaID = value;
        }
        private ICollection<permiso> _permisos;
        public virtual ICollection<permiso> permisos
        {
            get => LazyLoader.Load(this, ref _permisos);
            set => _permisos = value;
        }
        private ICollection<permisoapp> _permisoapps;
        public virtual ICollection<permisoapp> permisoapps
        {
            get => LazyLoader.Load(this, ref _permisoapps);
            set => _permisoapps = value;
        }
        private ICollection<pextendida> _pextendidas;
        public virtual ICollection<pextendida> pextendidas
        {
            get => LazyLoader.Load(this, ref _pextendidas);
            set => _pextendidas = value;
        }
        private ICollection<planfideliza> _planfidelizas;
        public virtual ICollection<planfideliza> planfidelizas
        {
            get => LazyLoader.Load(this, ref _planfidelizas);
            set => _planfidelizas = value;
        }
        private ICollection<planientrega> _planientregas;
        public virtual ICollection<planientrega> planientregas
        {
            get => LazyLoader.Load(this, ref _planientregas);
            set => _planientregas = value;
        }
        private ICollection<planientregadt> _planientregadts;
        public virtual ICollection<planientregadt> planientregadts
        {
            get => LazyLoader.Load(this, ref _planientregadts);
            set => _planientregadts = value;
        }
        private ICollection<precio> _precios;
        public virtual ICollection<precio> precios
        {
            get => LazyLoader.Load(this, ref _precios);
            set => _precios = value;
        }
        private ICollection<presentacion> _presentaciones;
        public virtual ICollection<presentacion> presentaciones
        {
            get => LazyLoader.Load(this, ref _presentaciones);
            set => _presentaciones = value;
        }
        private ICollection<presentacionpredef> _presentacionpredef;
        public virtual ICollection<presentacionpredef> presentacionpredef
        {
            get => LazyLoader.Load(this, ref _presentacionpredef);
            set => _presentacionpredef = value;
        }
        private ICollection<prestamo> _prestamos;
        public virtual ICollection<prestamo> prestamos
        {
            get => LazyLoader.Load(this, ref _prestamos);
            set => _prestamos = value;
        }
        private ICollection<presupuesto> _presupuestos;
        public virtual ICollection<presupuesto> presupuestos
        {
            get => LazyLoader.Load(this, ref _presupuestos);
            set => _presupuestos = value;
        }
        private ICollection<presupuestom> _presupuestoms;
        public virtual ICollection<presupuestom> presupuestoms
        {
            get => LazyLoader.Load(this, ref _presupuestoms);
            set => _presupuestoms = value;
        }
        private ICollection<procenegocio> _procenegocios;
        public virtual ICollection<procenegocio> procenegocios
        {
            get => LazyLoader.Load(this, ref _procenegocios);
            set => _procenegocios = value;
        }
        private ICollection<proceso> _procesos;
        public virtual ICollection<proceso> procesos
        {
            get => LazyLoader.Load(this, ref _procesos);
            set => _procesos = value;
        }
        private ICollection<promocion> _promociones;
        public virtual ICollection<promocion> promociones
        {
            get => LazyLoader.Load(this, ref _promociones);
            set => _promociones = value;
        }
        private ICollection<provart> _provarts;
        public virtual ICollection<provart> provarts
        {
            get => LazyLoader.Load(this, ref _provarts);
            set => _provarts = value;
        }
        private ICollection<proyeccionvacacion> _proyeccionvacaciones;
        public virtual ICollection<proyeccionvacacion> proyeccionvacaciones
        {
            get => LazyLoader.Load(this, ref _proyeccionvacaciones);
            set => _proyeccionvacaciones = value;
        }
        private ICollection<proyecto> _proyectos;
        public virtual ICollection<proyecto> proyectos
        {
            get => LazyLoader.Load(this, ref _proyectos);
            set => _proyectos = value;
        }
        private ICollection<publiapp> _publiapps;
        public virtual ICollection<publiapp> publiapps
        {
            get => LazyLoader.Load(this, ref _publiapps);
            set => _publiapps = value;
        }
        private ICollection<razonventa> _razonventas;
        public virtual ICollection<razonventa> razonventas
        {
            get => LazyLoader.Load(this, ref _razonventas);
            set => _razonventas = value;
        }
        private ICollection<regla> _reglas;
        public virtual ICollection<regla> reglas
        {
            get => LazyLoader.Load(this, ref _reglas);
            set => _reglas = value;
        }
        private ICollection<reglaart> _reglaarts;
        public virtual ICollection<reglaart> reglaarts
        {
            get => LazyLoader.Load(this, ref _reglaarts);
            set => _reglaarts = value;
        }
        private ICollection<reglapuntos> _reglapuntos;
        public virtual ICollection<reglapuntos> reglapuntos
        {
            get => LazyLoader.Load(this, ref _reglapuntos);
            set => _reglapuntos = value;
        }
        private ICollection<resulcomi> _resulcomis;
        public virtual ICollection<resulcomi> resulcomis
        {
            get => LazyLoader.Load(this, ref _resulcomis);
            set => _resulcomis = value;
        }
        private ICollection<resulcomidet> _resulcomidets;
        public virtual ICollection<resulcomidet> resulcomidets
        {
            get => LazyLoader.Load(this, ref _resulcomidets);
            set => _resulcomidets = value;
        }
        /// <summary>
        /// The rete-prefixed collections from here to reteresultados go straight to Load. They are
        /// not tied to the retention key properties that feed the tarete and tarica navigations.
        /// </summary>
        private ICollection<retecodigo> _retecodigos;
        public virtual ICollection<retecodigo> retecodigos
        {
            get => LazyLoader.Load(this, ref _retecodigos);
            set => _retecodigos = value;
        }
        private ICollection<retededucmensual> _retededucmensuales;
        public virtual ICollection<retededucmensual> retededucmensuales
        {
            get => LazyLoader.Load(this, ref _retededucmensuales);
            set => _retededucmensuales = value;
        }
        private ICollection<retencionminima> _retencionminimas;
        public virtual ICollection<retencionminima> retencionminimas
        {
            get => LazyLoader.Load(this, ref _retencionminimas);
            set => _retencionminimas = value;
        }
        private ICollection<retepoliticaaplica> _retepoliticaaplicas;
        public virtual ICollection<retepoliticaaplica> retepoliticaaplicas
        {
            get => LazyLoader.Load(this, ref _retepoliticaaplicas);
            set => _retepoliticaaplicas = value;
        }
        private ICollection<reteporcefijo> _reteporcefijos;
        public virtual ICollection<reteporcefijo> reteporcefijos
        {
            get => LazyLoader.Load(this, ref _reteporcefijos);
            set => _reteporcefijos = value;
        }
        private ICollection<reteresultado> _reteresultados;
        public virtual ICollection<reteresultado> reteresultados
        {
            get => LazyLoader.Load(this, ref _reteresultados);
            set => _reteresultados = value;
        }
        private ICollection<revelacion> _revelaciones;
        public virtual ICollection<revelacion> revelaciones
        {
            get => LazyLoader.Load(this, ref _revelaciones);
            set => _revelaciones = value;
        }
        private ICollection<riesgo> _riesgos;
        public virtual ICollection<riesgo> riesgos
        {
            get => LazyLoader.Load(this, ref _riesgos);
            set => _riesgos = value;
        }
        private ICollection<rptdef> _rptdef;
        public virtual ICollection<rptdef> rptdef
        {
            get => LazyLoader.Load(this, ref _rptdef);
            set => _rptdef = value;
        }
        private ICollection<rutaentrega> _rutaentregas;
        public virtual ICollection<rutaentrega> rutaentregas
        {
            get => LazyLoader.Load(this, ref _rutaentregas);
            set => _rutaentregas = value;
        }
        private ICollection<rutaven> _rutavenes;
        public virtual ICollection<rutaven> rutavenes
        {
            get => LazyLoader.Load(this, ref _rutavenes);
            set => _rutavenes = value;
        }
        private ICollection<rutavendet> _rutavendets;
        public virtual ICollection<rutavendet> rutavendets
        {
            get => LazyLoader.Load(this, ref _rutavendets);
            set => _rutavendets = value;
        }
        private ICollection<saldoprestacionsocial> _saldoprestacionsociales;
        public virtual ICollection<saldoprestacionsocial> saldoprestacionsociales
        {
            get => LazyLoader.Load(this, ref _saldoprestacionsociales);
            set => _saldoprestacionsociales = value;
        }
        private ICollection<saldos> _saldos;
        public virtual ICollection<saldos> saldos
        {
            get => LazyLoader.Load(this, ref _saldos);
            set => _saldos = value;
        }
        private ICollection<segincidencia> _segincidencias;
        public virtual ICollection<segincidencia> segincidencias
        {
            get => LazyLoader.Load(this, ref _segincidencias);
            set => _segincidencias = value;
        }
        private ICollection<seguimientoimagen> _seguimientoimagenes;
        public virtual ICollection<seguimientoimagen> seguimientoimagenes
        {
            get => LazyLoader.Load(this, ref _seguimientoimagenes);
            set => _seguimientoimagenes = value;
        }
        private ICollection<seguimientoruta> _seguimientorutas;
        public virtual ICollection<seguimientoruta> seguimientorutas
        {
            get => LazyLoader.Load(this, ref _seguimientorutas);
            set => _seguimientorutas = value;
        }
        private ICollection<separado> _separados;
        public virtual ICollection<separado> separados
        {
            get => LazyLoader.Load(this, ref _separados);
            set => _separados = value;
        }
        private ICollection<solicitudaprobacionconfiguracion> _solicitudaprobacionconfiguraciones;
        public virtual ICollection<solicitudaprobacionconfiguracion> solicitudaprobacionconfiguraciones
        {
            get => LazyLoader.Load(this, ref _solicitudaprobacionconfiguraciones);
            set => _solicitudaprobacionconfiguraciones = value;
        }
        private ICollection<solicitudaprobacionoperacion> _solicitudaprobacionoperaciones;
        public virtual ICollection<solicitudaprobacionoperacion> solicitudaprobacionoperaciones
        {
            get => LazyLoader.Load(this, ref _solicitudaprobacionoperaciones);
            set => _solicitudaprobacionoperaciones = value;
        }
        private ICollection<supervision> _supervisiones;
        public virtual ICollection<supervision> supervisiones
        {
            get => LazyLoader.Load(this, ref _supervisiones);
            set => _supervisiones = value;
        }
        private ICollection<tagdef> _tagdef;
        public virtual ICollection<tagdef> tagdef
        {
            get => LazyLoader.Load(this, ref _tagdef);
            set => _tagdef = value;
        }
        private ICollection<tarbomb> _tarbomb;
        public virtual ICollection<tarbomb> tarbomb
        {
            get => LazyLoader.Load(this, ref _tarbomb);
            set => _tarbomb = value;
        }
        private ICollection<tarete> _taretes;
        public virtual ICollection<tarete> taretes
        {
            get => LazyLoader.Load(this, ref _taretes);
            set => _taretes = value;
        }
        private ICollection<tarica> _taricas;
        public virtual ICollection<tarica> taricas
        {
            get => LazyLoader.Load(this, ref _taricas);
            set => _taricas = value;
        }
        private ICollection<tariva> _tarivas;
        public virtual ICollection<tariva> tarivas
        {
            get => LazyLoader.Load(this, ref _tarivas);
            set => _tarivas = value;
        }

        private ICollection<tarjeta> _tarjetas;
        public virtual ICollection<tarjeta> tarjetas
        {
            get => LazyLoader.Load(this, ref _tarjetas);
            set => _tarjetas = value;
        }
        private ICollection<tarjetabonocliente> _tarjetabonoclientes;
        public virtual ICollection<tarjetabonocliente> tarjetabonoclientes
        {
            get => LazyLoader.Load(this, ref _tarjetabonoclientes);
            set => _tarjetabonoclientes = value;
        }
        private ICollection<tarjetapuntocliente> _tarjetapuntoclientes;
        public virtual ICollection<tarjetapuntocliente> tarjetapuntoclientes
        {
            get => LazyLoader.Load(this, ref _tarjetapuntoclientes);
            set => _tarjetapuntoclientes = value;
        }
        private ICollection<tasacambiopar> _tasacambiopares;
        public virtual ICollection<tasacambiopar> tasacambiopares
        {
            get => LazyLoader.Load(this, ref _tasacambiopares);
            set => _tasacambiopares = value;
        }
        /// <summary>
        /// terceros is a collection of tercero. The single tercero navigation at the end of the
        /// class keeps its own _tercero field.
        /// </summary>
        private ICollection<tercero> _terceros;
        public virtual ICollection<tercero> terceros
        {
            get => LazyLoader.Load(this, ref _terceros);
            set => _terceros = value;
        }
        private ICollection<tercob> _tercob;
        public virtual ICollection<tercob> tercob
        {
            get => LazyLoader.Load(this, ref _tercob);
            set => _tercob = value;
        }
        private ICollection<tergrupo> _tergrupos;
        public virtual ICollection<tergrupo> tergrupos
        {
            get => LazyLoader.Load(this, ref _tergrupos);
            set => _tergrupos = value;
        }
        private ICollection<tervend> _tervend;
        public virtual ICollection<tervend> tervend
        {
            get => LazyLoader.Load(this, ref _tervend);
            set => _tervend = value;
        }
        /// <summary>
        /// Tiempos keeps its capital T in the property, the field _Tiempos and the element type
        /// Tiempo. All three must match in case.
        /// </summary>
        private ICollection<Tiempo> _Tiempos;
        public virtual ICollection<Tiempo> Tiempos
        {
            get => LazyLoader.Load(this, ref _Tiempos);
            set => _Tiempos = value;
        }
        private ICollection<tiempolaboral_personalizado> _tiempolaboral_personalizados;
        public virtual ICollection<tiempolaboral_personalizado> tiempolaboral_personalizados
        {
            get => LazyLoader.Load(this, ref _tiempolaboral_personalizados);
            set => _tiempolaboral_personalizados = value;
        }
        private ICollection<tiempolaboral> _tiempolaborales;
        public virtual ICollection<tiempolaboral> tiempolaborales
        {
            get => LazyLoader.Load(this, ref _tiempolaborales);
            set => _tiempolaborales = value;
        }

        private ICollection<tipocont> _tipoconts;
        public virtual ICollection<tipocont> tipoconts
        {
            get => LazyLoader.Load(this, ref _tipoconts);
            set => _tipoconts = value;
        }
        private ICollection<tipodoc> _tipodocs;
        public virtual ICollection<tipodoc> tipodocs
        {
            get => LazyLoader.Load(this, ref _tipodocs);
            set => _tipodocs = value;
        }
        private ICollection<tipodocgrupo> _tipodocgrupos;
        public virtual ICollection<tipodocgrupo> tipodocgrupos
        {
            get => LazyLoader.Load(this, ref _tipodocgrupos);
            set => _tipodocgrupos = value;
        }
        private ICollection<tipovehiculo> _tipovehiculos;
        public virtual ICollection<tipovehiculo> tipovehiculos
        {
            get => LazyLoader.Load(this, ref _tipovehiculos);
            set => _tipovehiculos = value;
        }
        private ICollection<tmpfacturas> _tmpfacturas;
        public virtual ICollection<tmpfacturas> tmpfacturas
        {
            get => LazyLoader.Load(this, ref _tmpfacturas);
            set => _tmpfacturas = value;
        }
        private ICollection<transcostoenvio> _transcostoenvios;
        public virtual ICollection<transcostoenvio> transcostoenvios
        {
            get => LazyLoader.Load(this, ref _transcostoenvios);
            set => _transcostoenvios = value;
        }
        private ICollection<turnocaja> _turnocajas;
        public virtual ICollection<turnocaja> turnocajas
        {
            get => LazyLoader.Load(this, ref _turnocajas);
            set => _turnocajas = value;
        }
        private ICollection<unegocio> _unegocios;
        public virtual ICollection<unegocio> unegocios
        {
            get => LazyLoader.Load(this, ref _unegocios);
            set => _unegocios = value;
        }
        private ICollection<unidadorganizativa> _unidadorganizativas;
        public virtual ICollection<unidadorganizativa> unidadorganizativas
        {
            get => LazyLoader.Load(this, ref _unidadorganizativas);
            set => _unidadorganizativas = value;
        }
        private ICollection<usuario> _usuarios;
        public virtual ICollection<usuario> usuarios
        {
            get => LazyLoader.Load(this, ref _usuarios);
            set => _usuarios = value;
        }
        private ICollection<usuariopos> _usuariopos;
        public virtual ICollection<usuariopos> usuariopos
        {
            get => LazyLoader.Load(this, ref _usuariopos);
            set => _usuariopos = value;
        }
        private ICollection<uvt> _uvts;
        public virtual ICollection<uvt> uvts
        {
            get => LazyLoader.Load(this, ref _uvts);
            set => _uvts = value;
        }
        private ICollection<varformula> _varformulas;
        public virtual ICollection<varformula> varformulas
        {
            get => LazyLoader.Load(this, ref _varformulas);
            set => _varformulas = value;
        }
        private ICollection<vehiculo> _vehiculos;
        public virtual ICollection<vehiculo> vehiculos
        {
            get => LazyLoader.Load(this, ref _vehiculos);
            set => _vehiculos = value;
        }
        private ICollection<ventasefecasa> _ventasefecasas;
        public virtual ICollection<ventasefecasa> ventasefecasas
        {
            get => LazyLoader.Load(this, ref _ventasefecasas);
            set => _ventasefecasas = value;
        }
        private ICollection<ventasefecg> _ventasefecgs;
        public virtual ICollection<ventasefecg> ventasefecgs
        {
            get => LazyLoader.Load(this, ref _ventasefecgs);
            set => _ventasefecgs = value;
        }

        private ICollection<versionsincro> _versionsincros;
        public virtual ICollection<versionsincro> versionsincros
        {
            get => LazyLoader.Load(this, ref _versionsincros);
            set => _versionsincros = value;
        }
        /// <summary>
        /// zonas is the last collection navigation. Like the others, it is seeded by the
        /// constructor and read through Load.
        /// </summary>
        private ICollection<zona> _zonas;
        public virtual ICollection<zona> zonas
        {
            get => LazyLoader.Load(this, ref _zonas);
            set => _zonas = value;
        }
        /// <summary>
        /// tipodocp, like depend, has no key property next to it, so every read goes through Load
        /// without any prior check.
        /// </summary>
        private tipodocp _tipodocp;

        public virtual tipodocp tipodocp
        {
            // Because no check precedes Load, this getter reaches LazyLoader even when _tipodocp
            // already holds an object.
            get => LazyLoader.Load(this, ref _tipodocp);
            set => _tipodocp = value;
        }
        /// <summary>
        /// This is the first of the keyed reference navigations. The getter passes two values to
        /// ShoudLoadNavigationProperty: the codigo of the cached actiecon, and the current
        /// actieconID. If the answer is false, the cached object is returned, even a null one, and
        /// Load is not called. Otherwise, Load is given the field by ref and its result is
        /// returned.
        /// </summary>
        private actiecon _actiecon_actieconID;
        public virtual actiecon actiecon_actieconID
        {
            get
            {
                // The ?. operator means that when nothing is cached, null goes in as the first
                // argument instead of a NullReferenceException being thrown.
                if (!ShoudLoadNavigationProperty(_actiecon_actieconID?.codigo, actieconID))
                {
                    // Returning here skips Load, so this path never touches LazyLoader, even when
                    // it is null.
                    return _actiecon_actieconID;
                }

                // The ref lets Load replace the object held in _actiecon_actieconID, and the
                // getter returns Load's result.
                return LazyLoader.Load(this, ref _actiecon_actieconID);
            }
            // The setter stores the object without touching actieconID. Assigning an actiecon
            // whose codigo differs from actieconID leaves the two disagreeing, and the next get
            // feeds both values to the check.
            set => _actiecon_actieconID = value;
        }

        /// <summary>
        /// ciudad follows the same check-then-load shape, keyed by ciudadID and the cached ciudad's
        /// codigo. For example, with _ciudad holding codigo "A" and ciudadID changed to "B", the
        /// next read passes ("A", "B").
        /// </summary>
        private ciudad _ciudad;
        public virtual ciudad ciudad
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_ciudad?.codigo, ciudadID))
                {
                    return _ciudad;
                }

                return LazyLoader.Load(this, ref _ciudad);
            }
            // Setting ciudad neither changes ciudadID nor raises a notification, so keep ciudadID
            // in step separately when both must agree.
            set => _ciudad = value;
        }
        /// <summary>
        /// Two navigations of type cuenta sit side by side. This one is keyed by ctadtofinancliID
        /// and the next by ctadtofinanprovID, so each keeps its own cache and its own check.
        /// </summary>
        private cuenta _cuentadtofincli;
        public virtual cuenta cuentadtofincli
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_cuentadtofincli?.codigo, ctadtofinancliID))
                {
                    return _cuentadtofincli;
                }

                return LazyLoader.Load(this, ref _cuentadtofincli);
            }
            set => _cuentadtofincli = value;
        }
        /// <summary>
        /// cuentadtofinprov compares its cached codigo with ctadtofinanprovID. Changing
        /// ctadtofinancliID has no effect on it.
        /// </summary>
        private cuenta _cuentadtofinprov;
        public virtual cuenta cuentadtofinprov
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_cuentadtofinprov?.codigo, ctadtofinanprovID))
                {
                    return _cuentadtofinprov;
                }

                return LazyLoader.Load(this, ref _cuentadtofinprov);
            }
            set => _cuentadtofinprov = value;
        }
        /// <summary>
        /// Keyed by empresapadreID against the cached parent's id, which ?. lifts to int?. When
        /// empresapadreID is null and nothing is cached, the call receives (null, null).
        /// </summary>
        private empresa _empresapadre;
        public virtual empresa empresapadre
        {
            get
            {
                // The id here belongs to the cached parent object, not to this record, so this
                // record's own id plays no part in the check.
                if (!ShoudLoadNavigationProperty(_empresapadre?.id, empresapadreID))
                {
                    return _empresapadre;
                }

                return LazyLoader.Load(this, ref _empresapadre);
            }
            // Assigning empresapadre changes neither empresapadreID nor the parent's
            // empresashijas. Each side has to be updated on its own.
            set => _empresapadre = value;
        }
        /// <summary>
        /// pais checks the cached pais's codigo against paisID, separately from the pais_empresaID
        /// collection.
        /// </summary>
        private pais _pais;
        public virtual pais pais
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_pais?.codigo, paisID))
                {
                    return _pais;
                }

                return LazyLoader.Load(this, ref _pais);
            }
            set => _pais = value;
        }
        /// <summary>
        /// periodo is one of the navigations compared by id rather than codigo. The check receives
        /// _periodo?.id and periodoID, both int?.
        /// </summary>
        private periodos _periodo;
        public virtual periodos periodo
        {
            get
            {
                // When _periodo is null, the first argument is null whatever periodoID holds.
                if (!ShoudLoadNavigationProperty(_periodo?.id, periodoID))
                {
                    return _periodo;
                }

                return LazyLoader.Load(this, ref _periodo);
            }
            set => _periodo = value;
        }
        /// <summary>
        /// autocree is a tarete keyed by autocreeID. Its field is separate from those of the other
        /// four tarete navigations, so each caches its own object.
        /// </summary>
        private tarete _autocree;
        public virtual tarete autocree
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_autocree?.codigo, autocreeID))
                {
                    return _autocree;
                }

                return LazyLoader.Load(this, ref _autocree);
            }
            set => _autocree = value;
        }
        /// <summary>
        /// reteftedescon is keyed by reteftedescontID. Changing reteftepagarID does not affect this
        /// navigation's check.
        /// </summary>
        private tarete _reteftedescon;
        public virtual tarete reteftedescon
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_reteftedescon?.codigo, reteftedescontID))
                {
                    return _reteftedescon;
                }
                return LazyLoader.Load(this, ref _reteftedescon);
            }
            set => _reteftedescon = value;
        }
        /// <summary>
        /// reteftepagar compares the cached tarete's codigo with reteftepagarID. The setter stores
        /// only the object.
        /// </summary>
        private tarete _reteftepagar;
        public virtual tarete reteftepagar
        {
            get 
            {
                if (!ShoudLoadNavigationProperty(_reteftepagar?.codigo, reteftepagarID))
                {
                    return _reteftepagar;
                }
                return LazyLoader.Load(this, ref _reteftepagar);
            }
            set => _reteftepagar = value;
        }
        /// <summary>
        /// reteivadescon pairs the cached codigo with reteivadescontID, in the same check-then-load
        /// order as the other keyed navigations.
        /// </summary>
        private tarete _reteivadescon;
        public virtual tarete reteivadescon
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_reteivadescon?.codigo, reteivadescontID))
                {
                    return _reteivadescon;
                }

                return LazyLoader.Load(this, ref _reteivadescon);
            }
            set => _reteivadescon = value;
        }
        /// <summary>
        /// tareteiva uses tarete_ivaID, underscore included, as its key. Setting tarete_ivaID
        /// leaves _tareteiva in place until the next read runs the check.
        /// </summary>
        private tarete _tareteiva;
        public virtual tarete tareteiva
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_tareteiva?.codigo, tarete_ivaID))
                {
                    return _tareteiva;
                }

                return LazyLoader.Load(this, ref _tareteiva);
            }
            set => _tareteiva = value;
        }
        /// <summary>
        /// reteicadescon is the tarica-typed counterpart to the tarete retention navigations, keyed
        /// by reteicadescontID.
        /// </summary>
        private tarica _reteicadescon;
        public virtual tarica reteicadescon
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_reteicadescon?.codigo, reteicadescontID))
                {
                    return _reteicadescon;
                }

                return LazyLoader.Load(this, ref _reteicadescon);
            }
            set => _reteicadescon = value;
        }
        /// <summary>
        /// tarica shares its name with its type and is keyed by taricaID. Its cache, _tarica, is
        /// separate from _reteicadescon.
        /// </summary>
        private tarica _tarica;
        public virtual tarica tarica
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_tarica?.codigo, taricaID))
                {
                    return _tarica;
                }

                return LazyLoader.Load(this, ref _tarica);
            }
            set => _tarica = value;
        }
        /// <summary>
        /// tercero is the only keyed navigation here that compares the cached object's id with a
        /// property whose name does not end in ID. The check receives _tercero?.id and nitdian.
        /// </summary>
        private tercero _tercero;
        public virtual tercero tercero
        {
            get
            {
                // With nothing cached, the first argument is null, and nitdian is passed exactly
                // as it is stored, including null or an empty string.
                if (!ShoudLoadNavigationProperty(_tercero?.id, nitdian))
                {
                    return _tercero;
                }

                return LazyLoader.Load(this, ref _tercero);
            }
            set => _tercero = value;
        }
    }
}
