/*
 * Declares the contract for the ERP data layer: one settable DbSet per entity type, the
 * change-tracking and save members of an EF Core context, and typed calls that return lists of
 * result rows for named queries. Callers read through the DbSet properties or Find, and stage
 * inserts, updates and deletes with Add, Attach, Update and Remove. Nothing is written until
 * SaveChanges or SaveChangesAsync runs. Apart from GetCierreAnual and GetReteporceaplica, each
 * query call comes as three members with one shared input list: a plain List form, a form with an
 * out int procResult, and a Task form. The interface extends IDisposable, so each instance should
 * be disposed when its unit of work ends.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using ERP.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ERP.Entities.Results;

namespace ERP.DAL.Core
{
    #region Interface

    /// <summary>
    /// Because the contract extends IDisposable, callers can hold an instance in a using block.
    /// Whatever the implementation holds, including its tracked entities, is released only when
    /// Dispose runs, so one instance should not outlive the unit of work that owns it.
    /// </summary>
    public interface IERPContext : IDisposable
    {
        #region DbDbSets
        /// <summary>
        /// Each property exposes one entity type from ERP.Entities as a DbSet. LINQ over a set
        /// becomes a database query when it is enumerated, and Add or Remove on a set only stages a
        /// change until SaveChanges. Every property has the same name as its type argument; C#
        /// resolves DbSet&lt;T&gt; to the type, so the clash compiles. The public setter lets a
        /// DbContext-based implementation have EF Core assign each set when the context is built.
        /// Reassigning a set from outside replaces that instance for every later caller.
        /// </summary>
        DbSet<__trackentitiesdeleted> __trackentitiesdeleted { get; set; } // __trackentitiesdeleted
        DbSet<__VERSION> __VERSION { get; set; } // __VERSION
        DbSet<actiecon> actiecon { get; set; } // actiecon
        DbSet<actividad> actividad { get; set; } // actividad
        DbSet<amordif> amordif { get; set; } // amordif
        DbSet<amortiza> amortiza { get; set; } // amortiza
        DbSet<AppVersion> AppVersion { get; set; } // AppVersion
        DbSet<archivo> archivo { get; set; } // archivo
        DbSet<areacosto> areacosto { get; set; } // areacosto
        DbSet<areadatos> areadatos { get; set; } // areadatos
        DbSet<artatributo> artatributo { get; set; } // artatributo
        DbSet<artcatalogo> artcatalogo { get; set; } // artcatalogo
        DbSet<artcolor> artcolor { get; set; } // artcolor
        DbSet<artconfiguracion> artconfiguracion { get; set; } // artconfiguracion
        DbSet<artcostoarticulo> artcostoarticulo { get; set; } // artcostoarticulo
        DbSet<artdimvariantearticulo> artdimvariantearticulo { get; set; } // artdimvariantearticulo
        DbSet<artestilo> artestilo { get; set; } // artestilo
        DbSet<artgrupoctasvigencia> artgrupoctasvigencia { get; set; } // artgrupoctasvigencia
        DbSet<artgrupodimalmacenamiento> artgrupodimalmacenamiento { get; set; } // artgrupodimalmacenamiento
        DbSet<artgrupodimalmacenamientoarticulo> artgrupodimalmacenamientoarticulo { get; set; } // artgrupodimalmacenamientoarticulo
        DbSet<artgrupodimalmacenamientoconfig> artgrupodimalmacenamientoconfig { get; set; } // artgrupodimalmacenamientoconfig
        DbSet<artgrupodimarticulo> artgrupodimarticulo { get; set; } // artgrupodimarticulo
        DbSet<artgrupodimarticuloarticulo> artgrupodimarticuloarticulo { get; set; } // artgrupodimarticuloarticulo
        DbSet<artgrupodimarticuloconfig> artgrupodimarticuloconfig { get; set; } // artgrupodimarticuloconfig
        DbSet<artgrupodimseguimiento> artgrupodimseguimiento { get; set; } // artgrupodimseguimiento
        DbSet<artgrupodimseguimientoarticulo> artgrupodimseguimientoarticulo { get; set; } // artgrupodimseguimientoarticulo
        DbSet<artgrupodimseguimientoconfig> artgrupodimseguimientoconfig { get; set; } // artgrupodimseguimientoconfig
        DbSet<arthistocompra> arthistocompra { get; set; } // arthistocompra
        DbSet<articulo> articulo { get; set; } // articulo
        DbSet<articuloarttag> articuloarttag { get; set; } // articuloarttag
        DbSet<articulobase> articulobase { get; set; } // articulobase
        DbSet<articulorelacion> articulorelacion { get; set; } // articulorelacion
        DbSet<articulotiporelacion> articulotiporelacion { get; set; } // articulotiporelacion
        DbSet<artkit> artkit { get; set; } // artkit
        DbSet<artopcionesvalortipoatributo> artopcionesvalortipoatributo { get; set; } // artopcionesvalortipoatributo
        DbSet<artsfavoritovend> artsfavoritovend { get; set; } // artsfavoritovend
        DbSet<artsmodelopre> artsmodelopre { get; set; } // artsmodelopre
        DbSet<artspromo> artspromo { get; set; } // artspromo
        DbSet<arttag> arttag { get; set; } // arttag
        DbSet<arttamano> arttamano { get; set; } // arttamano
        DbSet<arttipoatributo> arttipoatributo { get; set; } // arttipoatributo
        DbSet<arttipocaducidad> arttipocaducidad { get; set; } // arttipocaducidad
        DbSet<arttipocatalogo> arttipocatalogo { get; set; } // arttipocatalogo
        DbSet<artvalor> artvalor { get; set; } // artvalor
        DbSet<artvaloratributoarticulobase> artvaloratributoarticulobase { get; set; } // artvaloratributoarticulobase
        DbSet<artvaloratributoarticulomaestro> artvaloratributoarticulomaestro { get; set; } // artvaloratributoarticulomaestro
        DbSet<artvalortexto> artvalortexto { get; set; } // artvalortexto
        DbSet<artvariantecombinacion> artvariantecombinacion { get; set; } // artvariantecombinacion
        DbSet<atfaccesorioactivo> atfaccesorioactivo { get; set; } // atfaccesorioactivo
        DbSet<atfactivo> atfactivo { get; set; } // atfactivo
        DbSet<atfctasperfilcontab> atfctasperfilcontab { get; set; } // atfctasperfilcontab
        DbSet<atffactorconsumo> atffactorconsumo { get; set; } // atffactorconsumo
        DbSet<atfgrupoactivo> atfgrupoactivo { get; set; } // atfgrupoactivo
        DbSet<atfitfactorconsumo> atfitfactorconsumo { get; set; } // atfitfactorconsumo
        DbSet<atflibrodeprecia> atflibrodeprecia { get; set; } // atflibrodeprecia
        DbSet<atflibrodepreciaactivo> atflibrodepreciaactivo { get; set; } // atflibrodepreciaactivo
        DbSet<atfperfilcontab> atfperfilcontab { get; set; } // atfperfilcontab
        DbSet<atfubicacionactivo> atfubicacionactivo { get; set; } // atfubicacionactivo
        DbSet<barrio> barrio { get; set; } // barrio
        DbSet<baseivadoc> baseivadoc { get; set; } // baseivadoc
        DbSet<bodega> bodega { get; set; } // bodega
        DbSet<cajamenor> cajamenor { get; set; } // cajamenor
        DbSet<cajapos> cajapos { get; set; } // cajapos
        DbSet<cambiosapp> cambiosapp { get; set; } // cambiosapp
        DbSet<campana> campana { get; set; } // campana
        DbSet<canalventa> canalventa { get; set; } // canalventa
        DbSet<cargo> cargo { get; set; } // cargo
        DbSet<categoria> categoria { get; set; } // categoria
        DbSet<categoriagasto> categoriagasto { get; set; } // categoriagasto
        DbSet<categoriaproyecto> categoriaproyecto { get; set; } // categoriaproyecto
        DbSet<causperdioportu> causperdioportu { get; set; } // causperdioportu
        DbSet<ccosto> ccosto { get; set; } // ccosto
        DbSet<cheque> cheque { get; set; } // cheque
        DbSet<chequecausaldev> chequecausaldev { get; set; } // chequecausaldev
        DbSet<ciudad> ciudad { get; set; } // ciudad
        DbSet<clasifidoc> clasifidoc { get; set; } // clasifidoc
        DbSet<cliente> cliente { get; set; } // cliente
        DbSet<clientemarcavend> clientemarcavend { get; set; } // clientemarcavend
        DbSet<cntactivirel> cntactivirel { get; set; } // cntactivirel
        DbSet<codbar> codbar { get; set; } // codbar
        DbSet<coddian> coddian { get; set; } // coddian
        DbSet<coddiancatalogonombrevalor> coddiancatalogonombrevalor { get; set; } // coddiancatalogonombrevalor
        DbSet<coddianvalor> coddianvalor { get; set; } // coddianvalor
        DbSet<codeudor> codeudor { get; set; } // codeudor
        DbSet<codigos> codigos { get; set; } // codigos
        DbSet<color> color { get; set; } // color
        DbSet<CompanyInformation> CompanyInformation { get; set; } // CompanyInformation
        DbSet<concepto> concepto { get; set; } // concepto
        DbSet<conceptofijo> conceptofijo { get; set; } // conceptofijo
        DbSet<conceptonomina> conceptonomina { get; set; } // conceptonomina
        DbSet<conceptonov> conceptonov { get; set; } // conceptonov
        DbSet<conceptoretecod> conceptoretecod { get; set; } // conceptoretecod
        DbSet<conceptosporausentismo> conceptosporausentismo { get; set; } // conceptosporausentismo
        DbSet<conciliabanco> conciliabanco { get; set; } // conciliabanco
        DbSet<condicionpromo> condicionpromo { get; set; } // condicionpromo
        DbSet<condipago> condipago { get; set; } // condipago
        DbSet<consservicio> consservicio { get; set; } // consservicio
        DbSet<contacto> contacto { get; set; } // contacto
        DbSet<contrato> contrato { get; set; } // contrato
        DbSet<contratocop> contratocop { get; set; } // contratocop
        DbSet<copropiedad> copropiedad { get; set; } // copropiedad
        DbSet<costeo_artstmp> costeo_artstmp { get; set; } // costeo_artstmp
        DbSet<costeo_seguimiento> costeo_seguimiento { get; set; } // costeo_seguimiento
        DbSet<costeoTmp> costeoTmp { get; set; } // costeoTmp
        DbSet<costoart> costoart { get; set; } // costoart
        DbSet<Country> Country { get; set; } // Country
        DbSet<crmactivirel> crmactivirel { get; set; } // crmactivirel
        DbSet<crmentidad> crmentidad { get; set; } // crmentidad
        DbSet<ctaimpuesto> ctaimpuesto { get; set; } // ctaimpuesto
        DbSet<ctas> ctas { get; set; } // ctas
        DbSet<ctasconceptonomi> ctasconceptonomi { get; set; } // ctasconceptonomi
        DbSet<ctasflu> ctasflu { get; set; } // ctasflu
        DbSet<ctasingredev> ctasingredev { get; set; } // ctasingredev
        DbSet<cuenta> cuenta { get; set; } // cuenta
        DbSet<cuentatipocuenta> cuentatipocuenta { get; set; } // cuentatipocuenta
        DbSet<depend> depend { get; set; } // depend
        DbSet<deprecia> deprecia { get; set; } // deprecia
        DbSet<devolcausal> devolcausal { get; set; } // devolcausal
        DbSet<dianolaboral> dianolaboral { get; set; } // dianolaboral
        DbSet<dircontactbase> dircontactbase { get; set; } // dircontactbase
        DbSet<direccionpostal> direccionpostal { get; set; } // direccionpostal
        DbSet<distriactividad> distriactividad { get; set; } // distriactividad
        DbSet<distrisepara> distrisepara { get; set; } // distrisepara
        DbSet<distriseparavalor> distriseparavalor { get; set; } // distriseparavalor
        DbSet<docnomicontrato> docnomicontrato { get; set; } // docnomicontrato
        DbSet<documento> documento { get; set; } // documento
        /// <summary>
        /// documento and documento_aux are distinct entity types, as are itart/itart_aux,
        /// itcontab/itcontab_aux and itfpago/itfpago_aux. Each type has its own set and its own
        /// tracking entries, so staging a change on one type does nothing to rows of its
        /// counterpart unless a configured relationship links them.
        /// </summary>
        DbSet<documento_aux> documento_aux { get; set; } // documento_aux
        DbSet<docuref> docuref { get; set; } // docuref
        DbSet<dpto> dpto { get; set; } // dpto
        DbSet<empleado> empleado { get; set; } // empleado
        DbSet<empresa> empresa { get; set; } // empresa
        DbSet<enumeracion> enumeracion { get; set; } // enumeracion
        DbSet<estadocontacto> estadocontacto { get; set; } // estadocontacto
        DbSet<estadofludoc> estadofludoc { get; set; } // estadofludoc
        DbSet<etiquetabar> etiquetabar { get; set; } // etiquetabar
        DbSet<extractob> extractob { get; set; } // extractob
        DbSet<faq> faq { get; set; } // faq
        DbSet<favrecurrconfigprogramacion> favrecurrconfigprogramacion { get; set; } // favrecurrconfigprogramacion
        DbSet<favrecurrplantilla> favrecurrplantilla { get; set; } // favrecurrplantilla
        DbSet<favrecurrplantilladetalle> favrecurrplantilladetalle { get; set; } // favrecurrplantilladetalle
        DbSet<favrecurrprogramacion> favrecurrprogramacion { get; set; } // favrecurrprogramacion
        DbSet<fideprograma> fideprograma { get; set; } // fideprograma
        DbSet<flujocheque> flujocheque { get; set; } // flujocheque
        DbSet<flujodoc> flujodoc { get; set; } // flujodoc
        DbSet<fondoempleado> fondoempleado { get; set; } // fondoempleado
        DbSet<formatodian> formatodian { get; set; } // formatodian
        DbSet<formdiandet> formdiandet { get; set; } // formdiandet
        DbSet<formula> formula { get; set; } // formula
        DbSet<fototercero> fototercero { get; set; } // fototercero
        DbSet<fpago> fpago { get; set; } // fpago
        DbSet<grupo> grupo { get; set; } // grupo
        DbSet<grupoctas> grupoctas { get; set; } // grupoctas
        DbSet<grupoctasfideprograma> grupoctasfideprograma { get; set; } // grupoctasfideprograma
        DbSet<grupoimpto> grupoimpto { get; set; } // grupoimpto
        DbSet<grupoimptodetalle> grupoimptodetalle { get; set; } // grupoimptodetalle
        DbSet<grupoinvenfis> grupoinvenfis { get; set; } // grupoinvenfis
        DbSet<grupopromo> grupopromo { get; set; } // grupopromo
        DbSet<gruporegla> gruporegla { get; set; } // gruporegla
        DbSet<gruporestricvend> gruporestricvend { get; set; } // gruporestricvend
        DbSet<grupoter> grupoter { get; set; } // grupoter
        DbSet<gsareadiagnostico> gsareadiagnostico { get; set; } // gsareadiagnostico
        DbSet<gsareasintoma> gsareasintoma { get; set; } // gsareasintoma
        DbSet<gscondicion> gscondicion { get; set; } // gscondicion
        DbSet<gsdiagnostico> gsdiagnostico { get; set; } // gsdiagnostico
        DbSet<gsetapareparacion> gsetapareparacion { get; set; } // gsetapareparacion
        DbSet<gsgrupoobjetoservicio> gsgrupoobjetoservicio { get; set; } // gsgrupoobjetoservicio
        DbSet<gsitpedidoservicio> gsitpedidoservicio { get; set; } // gsitpedidoservicio
        DbSet<gsitreparapedidoservicio> gsitreparapedidoservicio { get; set; } // gsitreparapedidoservicio
        DbSet<gsobjetoservicio> gsobjetoservicio { get; set; } // gsobjetoservicio
        DbSet<gspedidoservicio> gspedidoservicio { get; set; } // gspedidoservicio
        DbSet<gsrelacionobjetoservicio> gsrelacionobjetoservicio { get; set; } // gsrelacionobjetoservicio
        DbSet<gsresolucion> gsresolucion { get; set; } // gsresolucion
        DbSet<gssintoma> gssintoma { get; set; } // gssintoma
        DbSet<gstareaservicio> gstareaservicio { get; set; } // gstareaservicio
        DbSet<GuestUser> GuestUser { get; set; } // GuestUser
        DbSet<GuestUserGroup> GuestUserGroup { get; set; } // GuestUserGroup
        DbSet<histosalario> histosalario { get; set; } // histosalario
        DbSet<horaslab> horaslab { get; set; } // horaslab
        DbSet<imagenarticulo> imagenarticulo { get; set; } // imagenarticulo
        DbSet<imptoimpuesto> imptoimpuesto { get; set; } // imptoimpuesto
        DbSet<imptovalorimpuesto> imptovalorimpuesto { get; set; } // imptovalorimpuesto
        DbSet<imptovalorimpuestoregion> imptovalorimpuestoregion { get; set; } // imptovalorimpuestoregion
        DbSet<incidencia> incidencia { get; set; } // incidencia
        DbSet<infocontacto> infocontacto { get; set; } // infocontacto
        DbSet<inforiesgo> inforiesgo { get; set; } // inforiesgo
        DbSet<inforiesgodet> inforiesgodet { get; set; } // inforiesgodet
        DbSet<informebinx> informebinx { get; set; } // informebinx
        DbSet<infousuario> infousuario { get; set; } // infousuario
        DbSet<invenfis> invenfis { get; set; } // invenfis
        DbSet<invenfisdet> invenfisdet { get; set; } // invenfisdet
        DbSet<inventdim> inventdim { get; set; } // inventdim
        DbSet<inventdimcombinacion> inventdimcombinacion { get; set; } // inventdimcombinacion
        DbSet<itart> itart { get; set; } // itart
        DbSet<itart_aux> itart_aux { get; set; } // itart_aux
        DbSet<itartimpto> itartimpto { get; set; } // itartimpto
        DbSet<itcajamenor> itcajamenor { get; set; } // itcajamenor
        DbSet<itcheque> itcheque { get; set; } // itcheque
        DbSet<itconcilia> itconcilia { get; set; } // itconcilia
        DbSet<itcontab> itcontab { get; set; } // itcontab
        DbSet<itcontab_aux> itcontab_aux { get; set; } // itcontab_aux
        DbSet<itcontabrela> itcontabrela { get; set; } // itcontabrela
        DbSet<itemscambio> itemscambio { get; set; } // itemscambio
        DbSet<itestadofe> itestadofe { get; set; } // itestadofe
        DbSet<itformula> itformula { get; set; } // itformula
        DbSet<itfpago> itfpago { get; set; } // itfpago
        DbSet<itfpago_aux> itfpago_aux { get; set; } // itfpago_aux
        DbSet<itimptoresu> itimptoresu { get; set; } // itimptoresu
        DbSet<itimptorete> itimptorete { get; set; } // itimptorete
        DbSet<itinvent> itinvent { get; set; } // itinvent
        DbSet<itnomi> itnomi { get; set; } // itnomi
        DbSet<itnomiresolformula> itnomiresolformula { get; set; } // itnomiresolformula
        DbSet<itnovedad> itnovedad { get; set; } // itnovedad
        DbSet<itordcomprarelaitpedido> itordcomprarelaitpedido { get; set; } // itordcomprarelaitpedido
        DbSet<itpedreladoccedi> itpedreladoccedi { get; set; } // itpedreladoccedi
        DbSet<itpedrelafactuprog> itpedrelafactuprog { get; set; } // itpedrelafactuprog
        DbSet<itprestacionsocial> itprestacionsocial { get; set; } // itprestacionsocial
        DbSet<ittran> ittran { get; set; } // ittran
        DbSet<ittranactivo> ittranactivo { get; set; } // ittranactivo
        DbSet<itunegocio> itunegocio { get; set; } // itunegocio
        DbSet<jornadafis> jornadafis { get; set; } // jornadafis
        DbSet<Language> Language { get; set; } // Language
        DbSet<liccuentausuario> liccuentausuario { get; set; } // liccuentausuario
        DbSet<licencia> licencia { get; set; } // licencia
        DbSet<licenciamovil> licenciamovil { get; set; } // licenciamovil
        DbSet<licmoduloaplicacion> licmoduloaplicacion { get; set; } // licmoduloaplicacion
        DbSet<licmoduloempresa> licmoduloempresa { get; set; } // licmoduloempresa
        DbSet<licrecurso> licrecurso { get; set; } // licrecurso
        DbSet<licrecursoempresa> licrecursoempresa { get; set; } // licrecursoempresa
        DbSet<licrecursoversionaplicacion> licrecursoversionaplicacion { get; set; } // licrecursoversionaplicacion
        DbSet<licusuariomodulo> licusuariomodulo { get; set; } // licusuariomodulo
        DbSet<licversionaplicacion> licversionaplicacion { get; set; } // licversionaplicacion
        DbSet<limite> limite { get; set; } // limite
        DbSet<limitepromo> limitepromo { get; set; } // limitepromo
        DbSet<linea> linea { get; set; } // linea
        DbSet<listprecio> listprecio { get; set; } // listprecio
        DbSet<lockflag> lockflag { get; set; } // lockflag
        DbSet<logaudit> logaudit { get; set; } // logaudit
        DbSet<logerror> logerror { get; set; } // logerror
        DbSet<logoempresa> logoempresa { get; set; } // logoempresa
        DbSet<logprecio> logprecio { get; set; } // logprecio
        DbSet<logpreciopendiente> logpreciopendiente { get; set; } // logpreciopendiente
        DbSet<logsueldocontrato> logsueldocontrato { get; set; } // logsueldocontrato
        DbSet<logtransac> logtransac { get; set; } // logtransac
        DbSet<logtransacits> logtransacits { get; set; } // logtransacits
        DbSet<marca> marca { get; set; } // marca
        DbSet<meta> meta { get; set; } // meta
        DbSet<metaitem> metaitem { get; set; } // metaitem
        DbSet<modeloprecio> modeloprecio { get; set; } // modeloprecio
        DbSet<niifcuentamapxbrl> niifcuentamapxbrl { get; set; } // niifcuentamapxbrl
        DbSet<niiftaxocalc> niiftaxocalc { get; set; } // niiftaxocalc
        DbSet<niiftaxocomponente> niiftaxocomponente { get; set; } // niiftaxocomponente
        DbSet<niiftaxonomia> niiftaxonomia { get; set; } // niiftaxonomia
        DbSet<niifxbrlc> niifxbrlc { get; set; } // niifxbrlc
        DbSet<nomina> nomina { get; set; } // nomina
        DbSet<nomiresuliquidanomina> nomiresuliquidanomina { get; set; } // nomiresuliquidanomina
        DbSet<novedad> novedad { get; set; } // novedad
        DbSet<novepuntos> novepuntos { get; set; } // novepuntos
        DbSet<objrecresultado> objrecresultado { get; set; } // objrecresultado
        DbSet<objvenresultado> objvenresultado { get; set; } // objvenresultado
        DbSet<oportunidad> oportunidad { get; set; } // oportunidad
        DbSet<orden> orden { get; set; } // orden
        DbSet<origencontacto> origencontacto { get; set; } // origencontacto
        DbSet<pais> pais { get; set; } // pais
        DbSet<paramconfig> paramconfig { get; set; } // paramconfig
        DbSet<parammedios> parammedios { get; set; } // parammedios
        DbSet<pda> pda { get; set; } // pda
        DbSet<pdasaldoscxc> pdasaldoscxc { get; set; } // pdasaldoscxc
        DbSet<pdasincrosaldosart> pdasincrosaldosart { get; set; } // pdasincrosaldosart
        DbSet<pdatipodocgrupo> pdatipodocgrupo { get; set; } // pdatipodocgrupo
        DbSet<pediprov> pediprov { get; set; } // pediprov
        DbSet<pediprovdet> pediprovdet { get; set; } // pediprovdet
        DbSet<periocidadesnomina> periocidadesnomina { get; set; } // periocidadesnomina
        DbSet<periocidadnomina> periocidadnomina { get; set; } // periocidadnomina
        DbSet<periodonomi> periodonomi { get; set; } // periodonomi
        DbSet<periodos> periodos { get; set; } // periodos
        DbSet<permiso> permiso { get; set; } // permiso
        DbSet<permisoapp> permisoapp { get; set; } // permisoapp
        DbSet<pextendida> pextendida { get; set; } // pextendida
        DbSet<planfideliza> planfideliza { get; set; } // planfideliza
        DbSet<planientrega> planientrega { get; set; } // planientrega
        DbSet<planientregadt> planientregadt { get; set; } // planientregadt
        DbSet<precio> precio { get; set; } // precio
        DbSet<presentacion> presentacion { get; set; } // presentacion
        DbSet<presentacionpredef> presentacionpredef { get; set; } // presentacionpredef
        DbSet<prestamo> prestamo { get; set; } // prestamo
        DbSet<presupuesto> presupuesto { get; set; } // presupuesto
        DbSet<presupuestom> presupuestom { get; set; } // presupuestom
        DbSet<procenegocio> procenegocio { get; set; } // procenegocio
        DbSet<proceso> proceso { get; set; } // proceso
        DbSet<productloyaltyprogram> productloyaltyprogram { get; set; } // productloyaltyprogram
        DbSet<promocion> promocion { get; set; } // promocion
        DbSet<prospecto> prospecto { get; set; } // prospecto
        DbSet<provart> provart { get; set; } // provart
        DbSet<provartdetalle> provartdetalle { get; set; } // provartdetalle
        DbSet<proyeccionvacacion> proyeccionvacacion { get; set; } // proyeccionvacacion
        DbSet<proyecto> proyecto { get; set; } // proyecto
        DbSet<publiapp> publiapp { get; set; } // publiapp
        DbSet<razonventa> razonventa { get; set; } // razonventa
        DbSet<recaudosDw> recaudosDw { get; set; } // recaudosDw
        DbSet<refarchivo> refarchivo { get; set; } // refarchivo
        DbSet<refarchivoadjunto> refarchivoadjunto { get; set; } // refarchivoadjunto
        DbSet<regla> regla { get; set; } // regla
        DbSet<reglaart> reglaart { get; set; } // reglaart
        DbSet<reglapuntos> reglapuntos { get; set; } // reglapuntos
        DbSet<resulcomi> resulcomi { get; set; } // resulcomi
        DbSet<resulcomidet> resulcomidet { get; set; } // resulcomidet
        DbSet<retecodigo> retecodigo { get; set; } // retecodigo
        DbSet<retededucmensual> retededucmensual { get; set; } // retededucmensual
        DbSet<retencionminima> retencionminima { get; set; } // retencionminima
        DbSet<retepoliticaaplica> retepoliticaaplica { get; set; } // retepoliticaaplica
        DbSet<reteporcefijo> reteporcefijo { get; set; } // reteporcefijo
        DbSet<reteresultado> reteresultado { get; set; } // reteresultado
        DbSet<revelacion> revelacion { get; set; } // revelacion
        DbSet<riesgo> riesgo { get; set; } // riesgo
        DbSet<rptdef> rptdef { get; set; } // rptdef
        DbSet<rutaentrega> rutaentrega { get; set; } // rutaentrega
        DbSet<rutaven> rutaven { get; set; } // rutaven
        DbSet<rutavendet> rutavendet { get; set; } // rutavendet
        DbSet<rutavenprogramacion> rutavenprogramacion { get; set; } // rutavenprogramacion
        DbSet<rutavenvigencia> rutavenvigencia { get; set; } // rutavenvigencia
        DbSet<saldoprestacionsocial> saldoprestacionsocial { get; set; } // saldoprestacionsocial
        DbSet<saldos> saldos { get; set; } // saldos
        DbSet<scriptcambiosdb> scriptcambiosdb { get; set; } // scriptcambiosdb
        DbSet<segincidencia> segincidencia { get; set; } // segincidencia
        DbSet<seguimientoimagen> seguimientoimagen { get; set; } // seguimientoimagen
        DbSet<seguimientoruta> seguimientoruta { get; set; } // seguimientoruta
        DbSet<separado> separado { get; set; } // separado
        DbSet<solicitudaprobacionconfiguracion> solicitudaprobacionconfiguracion { get; set; } // solicitudaprobacionconfiguracion
        DbSet<solicitudaprobacionoperacion> solicitudaprobacionoperacion { get; set; } // solicitudaprobacionoperacion
        DbSet<supervision> supervision { get; set; } // supervision
        DbSet<tagdef> tagdef { get; set; } // tagdef
        DbSet<tarbomb> tarbomb { get; set; } // tarbomb
        DbSet<tarete> tarete { get; set; } // tarete
        DbSet<tarica> tarica { get; set; } // tarica
        DbSet<tariva> tariva { get; set; } // tariva
        DbSet<tarjeta> tarjeta { get; set; } // tarjeta
        DbSet<tarjetabonocliente> tarjetabonocliente { get; set; } // tarjetabonocliente
        DbSet<tarjetapuntocliente> tarjetapuntocliente { get; set; } // tarjetapuntocliente
        DbSet<tasacambiopar> tasacambiopar { get; set; } // tasacambiopar
        DbSet<Tenant> Tenant { get; set; } // Tenant
        DbSet<tercero> tercero { get; set; } // tercero
        DbSet<tercerobase> tercerobase { get; set; } // tercerobase
        DbSet<tercob> tercob { get; set; } // tercob
        DbSet<terdircontactrela> terdircontactrela { get; set; } // terdircontactrela
        DbSet<tergrupo> tergrupo { get; set; } // tergrupo
        DbSet<tervend> tervend { get; set; } // tervend
        DbSet<Tiempo> Tiempo { get; set; } // Tiempo
        DbSet<tiempolaboral> tiempolaboral { get; set; } // tiempolaboral
        DbSet<tiempolaboral_personalizado> tiempolaboral_personalizado { get; set; } // tiempolaboral_personalizado
        DbSet<tipocont> tipocont { get; set; } // tipocont
        DbSet<tipodoc> tipodoc { get; set; } // tipodoc
        DbSet<tipodocgrupo> tipodocgrupo { get; set; } // tipodocgrupo
        DbSet<tipodocp> tipodocp { get; set; } // tipodocp
        DbSet<tipovehiculo> tipovehiculo { get; set; } // tipovehiculo
        DbSet<tmpartsustituto> tmpartsustituto { get; set; } // tmpartsustituto
        DbSet<tmpcartera> tmpcartera { get; set; } // tmpcartera
        DbSet<tmpcodbar> tmpcodbar { get; set; } // tmpcodbar
        DbSet<tmpfacturas> tmpfacturas { get; set; } // tmpfacturas
        DbSet<tmpinventario> tmpinventario { get; set; } // tmpinventario
        DbSet<tmprecio> tmprecio { get; set; } // tmprecio
        DbSet<tmptercero> tmptercero { get; set; } // tmptercero
        DbSet<transcostoenvio> transcostoenvio { get; set; } // transcostoenvio
        DbSet<turnocaja> turnocaja { get; set; } // turnocaja
        DbSet<turnocajarecogida> turnocajarecogida { get; set; } // turnocajarecogida
        DbSet<unegocio> unegocio { get; set; } // unegocio
        DbSet<unidadorganizativa> unidadorganizativa { get; set; } // unidadorganizativa
        DbSet<UserAccount> UserAccount { get; set; } // UserAccount
        DbSet<UserAccountPermission> UserAccountPermission { get; set; } // UserAccountPermission
        DbSet<UserAccountResource> UserAccountResource { get; set; } // UserAccountResource
        DbSet<UserAccountResourceAppVersion> UserAccountResourceAppVersion { get; set; } // UserAccountResourceAppVersion
        DbSet<UserAccountResourceCompany> UserAccountResourceCompany { get; set; } // UserAccountResourceCompany
        DbSet<UserAccountResourceModule> UserAccountResourceModule { get; set; } // UserAccountResourceModule
        DbSet<UserGroup> UserGroup { get; set; } // UserGroup
        DbSet<usuario> usuario { get; set; } // usuario
        DbSet<usuariopos> usuariopos { get; set; } // usuariopos
        DbSet<uvt> uvt { get; set; } // uvt
        DbSet<varformula> varformula { get; set; } // varformula
        DbSet<vehiculo> vehiculo { get; set; } // vehiculo
        DbSet<VentappProgramacionSeguimientoRutaResultado> VentappProgramacionSeguimientoRutaResultado { get; set; } // VentappProgramacionSeguimientoRutaResultado
        DbSet<ventasDw> ventasDw { get; set; } // ventasDw
        DbSet<ventasefecasa> ventasefecasa { get; set; } // ventasefecasa
        DbSet<ventasefecg> ventasefecg { get; set; } // ventasefecg
        DbSet<versionsincro> versionsincro { get; set; } // versionsincro
        DbSet<WebhookConfiguration> WebhookConfiguration { get; set; } // WebhookConfiguration
        DbSet<WebhookEventStatus> WebhookEventStatus { get; set; } // WebhookEventStatus
        DbSet<WebhookEventStatusLog> WebhookEventStatusLog { get; set; } // WebhookEventStatusLog
        DbSet<zona> zona { get; set; } // zona
        #endregion
        #region Database methods

        /// <summary>
        /// These members have the same signatures as DbContext's own, so a DbContext subclass
        /// satisfies them without extra code, and the notes below assume that. SaveChanges writes
        /// every Added, Modified and Deleted entry tracked so far and returns the number of state
        /// entries written. When no transaction is current, EF Core wraps the batch in its own
        /// transaction, so a failure applies none of it and throws DbUpdateException, or
        /// DbUpdateConcurrencyException on a concurrency-token mismatch.
        /// </summary>
        int SaveChanges();
        /// <summary>
        /// When acceptAllChangesOnSuccess is false, tracked entries keep their Added, Modified or
        /// Deleted state after a successful write. A later SaveChanges would then send them again
        /// unless their states are reset, for example through Entry(entity).State. Passing true
        /// gives the same behavior as the parameterless overload.
        /// </summary>
        int SaveChanges(bool acceptAllChangesOnSuccess);
        /// <summary>
        /// Awaitable form of SaveChanges; the token can cancel the write before it completes. An EF
        /// Core context allows only one operation at a time, so each call must be awaited before
        /// another query or save starts on the same instance; overlapping calls throw
        /// InvalidOperationException.
        /// </summary>
        Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Combines the accept-on-success choice with cancellation. A cancelled or failed call
        /// leaves the tracked states as they were, so the same changes can be retried by calling
        /// again.
        /// </summary>
        Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default);
        /// <summary>
        /// Gives access to transactions, through BeginTransaction and CurrentTransaction, and to
        /// raw SQL execution. A transaction begun here is used by later SaveChanges calls on the
        /// same instance until it is committed or rolled back, which lets several saves succeed or
        /// fail together.
        /// </summary>
        DatabaseFacade Database { get; }
        /// <summary>
        /// Reaches any mapped entity type by generic argument, including types that have no named
        /// property above. Using the set for a class that is not part of the model fails with
        /// InvalidOperationException. The check happens when the set is used, not at compile time.
        /// </summary>
        DbSet<TEntity> Set<TEntity>() where TEntity : class;
        /// <summary>
        /// Redeclares object.ToString, which every class already has, so this member adds nothing
        /// an implementer must write.
        /// </summary>
        string ToString();

        /// <summary>
        /// Starts tracking the entity as Added, together with untracked entities reachable through
        /// its navigation properties; the INSERTs happen at SaveChanges. Because this form takes
        /// object, an unmapped type is detected only at run time.
        /// </summary>
        EntityEntry Add(object entity);
        /// <summary>
        /// Generic form of Add. The returned EntityEntry&lt;TEntity&gt; gives typed access to the
        /// entry's properties and state.
        /// </summary>
        EntityEntry<TEntity> Add<TEntity>(TEntity entity) where TEntity : class;
        /// <summary>
        /// Awaitable AddRange. This params overload takes no CancellationToken; the IEnumerable
        /// overload below does. Like Add, it only stages Added state and writes nothing.
        /// </summary>
        Task AddRangeAsync(params object[] entities);
        /// <summary>
        /// Takes any sequence of entities plus a token. A List of entity objects binds here through
        /// IEnumerable&lt;T&gt; covariance.
        /// </summary>
        Task AddRangeAsync(IEnumerable<object> entities, CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Same tracking as Add, but key value generators that need the database, such as hi-lo
        /// sequences, can run asynchronously. For other keys, plain Add does the same work. The
        /// result is a ValueTask, which must be awaited only once.
        /// </summary>
        ValueTask<EntityEntry<TEntity>> AddAsync<TEntity>(TEntity entity, CancellationToken cancellationToken = default(CancellationToken)) where TEntity : class;
        /// <summary>
        /// Non-generic AddAsync. The entity's type is resolved at run time from the object passed
        /// in.
        /// </summary>
        ValueTask<EntityEntry> AddAsync(object entity, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// A List&lt;cliente&gt; binds here rather than to the params overload, because its
        /// conversion to IEnumerable&lt;object&gt; is more specific than its conversion to object.
        /// Each element is tracked as Added.
        /// </summary>
        void AddRange(IEnumerable<object> entities);
        /// <summary>
        /// An object[] or a comma-separated argument list binds here, and each element is tracked
        /// as Added.
        /// </summary>
        void AddRange(params object[] entities);
        /// <summary>
        /// Tracks the entity as Unchanged, so SaveChanges writes nothing for it until a property
        /// changes. An entity whose store-generated key is still unset is tracked as Added instead.
        /// Attaching a second instance with the same key as one already tracked throws
        /// InvalidOperationException.
        /// </summary>
        EntityEntry Attach(object entity);
        /// <summary>
        /// Generic form of Attach, returning a typed entry.
        /// </summary>
        EntityEntry<TEntity> Attach<TEntity>(TEntity entity) where TEntity : class;
        /// <summary>
        /// Attaches each entity in the sequence under the same Unchanged or Added rule as Attach.
        /// </summary>
        void AttachRange(IEnumerable<object> entities);
        /// <summary>
        /// params form of AttachRange, with the same per-entity rule.
        /// </summary>
        void AttachRange(params object[] entities);
        /// <summary>
        /// Returns the tracking entry for the entity. Through the entry, State, CurrentValues and
        /// OriginalValues can be read or set. For an untracked entity the entry reports Detached,
        /// and tracking does not start until State is set.
        /// </summary>
        EntityEntry Entry(object entity);
        /// <summary>
        /// Generic form of Entry. Property(e =&gt; e.X) on the returned entry gives typed access to
        /// one property's current and original values.
        /// </summary>
        EntityEntry<TEntity> Entry<TEntity>(TEntity entity) where TEntity : class;
        /// <summary>
        /// Looks for an already-tracked entity with the given key first, and queries the database
        /// only on a miss; returns null when neither has it. keyValues must follow the order of the
        /// key properties, with one value of the matching type for each part of a composite key.
        /// </summary>
        TEntity Find<TEntity>(params object[] keyValues) where TEntity : class;
        /// <summary>
        /// This overload takes a plain object[] rather than params, so the key values must be
        /// wrapped in an array when a token is passed.
        /// </summary>
        ValueTask<TEntity> FindAsync<TEntity>(object[] keyValues, CancellationToken cancellationToken) where TEntity : class;
        /// <summary>
        /// Awaitable Find without a token; the lookup order and the null result on a miss are the
        /// same as Find.
        /// </summary>
        ValueTask<TEntity> FindAsync<TEntity>(params object[] keyValues) where TEntity : class;
        /// <summary>
        /// Non-generic FindAsync for a type known only at run time. The result is an object that
        /// the caller must cast.
        /// </summary>
        ValueTask<object> FindAsync(Type entityType, object[] keyValues, CancellationToken cancellationToken);
        /// <summary>
        /// Same as the overload above without a CancellationToken.
        /// </summary>
        ValueTask<object> FindAsync(Type entityType, params object[] keyValues);
        /// <summary>
        /// Synchronous non-generic Find. It returns null on a miss, like the generic form.
        /// </summary>
        object Find(Type entityType, params object[] keyValues);
        /// <summary>
        /// Marks a tracked entity Deleted, so SaveChanges issues its DELETE. An entity still in
        /// Added state is detached instead, since it was never stored. An untracked entity is
        /// attached first and then marked Deleted.
        /// </summary>
        EntityEntry Remove(object entity);
        /// <summary>
        /// Generic form of Remove with the same Added-to-Detached rule.
        /// </summary>
        EntityEntry<TEntity> Remove<TEntity>(TEntity entity) where TEntity : class;
        /// <summary>
        /// Applies Remove to each entity in the sequence.
        /// </summary>
        void RemoveRange(IEnumerable<object> entities);
        /// <summary>
        /// params form of RemoveRange.
        /// </summary>
        void RemoveRange(params object[] entities);
        /// <summary>
        /// Tracks the entity and everything reachable from it as Modified, so SaveChanges writes
        /// every mapped column, not only the changed ones. Reachable entities whose store-generated
        /// keys are unset are tracked as Added.
        /// </summary>
        EntityEntry Update(object entity);
        /// <summary>
        /// Generic form of Update.
        /// </summary>
        EntityEntry<TEntity> Update<TEntity>(TEntity entity) where TEntity : class;
        /// <summary>
        /// Applies Update to each entity in the sequence.
        /// </summary>
        void UpdateRange(IEnumerable<object> entities);
        /// <summary>
        /// params form of UpdateRange.
        /// </summary>
        void UpdateRange(params object[] entities);
        #endregion

        #region Storeprocedures
        /// <summary>
        /// Every input in these calls is a string or a nullable value type, so null can be passed
        /// for any of them; the signatures do not say what a null selects. Many lists put several
        /// string IDs side by side, where swapped arguments still compile. Named arguments guard
        /// against that, but they must use each method's exact parameter spelling.
        /// </summary>
        List<ERP.Entities.Results.InvensisvsInvenfis_Result> GetInvensisvsInvenfis(DateTime? fechaSaldo, string invenfisID, string lineaID, bool? ultcostocompra, bool? noVerAjustados, string empresaID);
        /// <summary>
        /// Adds a trailing out int procResult. C# requires the caller to supply a variable, and an
        /// implementation must assign it before returning normally.
        /// </summary>
        List<ERP.Entities.Results.InvensisvsInvenfis_Result> GetInvensisvsInvenfis(DateTime? fechaSaldo, string invenfisID, string lineaID, bool? ultcostocompra, bool? noVerAjustados, string empresaID, out int procResult);
        /// <summary>
        /// Returns a Task that yields the same list. An async implementation cannot declare out
        /// parameters, so procResult is available only from the synchronous overload. No
        /// CancellationToken is accepted here, unlike SaveChangesAsync.
        /// </summary>
        Task<List<ERP.Entities.Results.InvensisvsInvenfis_Result>> GetInvensisvsInvenfisAsync(DateTime? fechaSaldo, string invenfisID, string lineaID, bool? ultcostocompra, bool? noVerAjustados, string empresaID);
        /// <summary>
        /// The parameters run fecha, articuloID, bodegaID, areadatosID, exclucosterror, empresaID.
        /// The three middle strings are interchangeable to the compiler, so swapping the article
        /// and warehouse IDs compiles and passes each value in the wrong position.
        /// </summary>
        List<ERP.Entities.Results.ArtSaldoCant_Result> GetArtSaldoCant(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, bool? exclucosterror, string empresaID);
        List<ERP.Entities.Results.ArtSaldoCant_Result> GetArtSaldoCant(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, bool? exclucosterror, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ArtSaldoCant_Result>> GetArtSaldoCantAsync(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, bool? exclucosterror, string empresaID);
        /// <summary>
        /// Same list as GetArtSaldoCant without bodegaID, so a positional call adapted from that
        /// method must drop its third argument.
        /// </summary>
        List<ERP.Entities.Results.ArtSaldoCosto_Result> GetArtSaldoCosto(DateTime? fecha, string articuloID, string areadatosID, bool? exclucosterror, string empresaID);
        List<ERP.Entities.Results.ArtSaldoCosto_Result> GetArtSaldoCosto(DateTime? fecha, string articuloID, string areadatosID, bool? exclucosterror, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ArtSaldoCosto_Result>> GetArtSaldoCostoAsync(DateTime? fecha, string articuloID, string areadatosID, bool? exclucosterror, string empresaID);
        /// <summary>
        /// tipo is an int? placed between terceroID and areadatosID. GetArtUltCostoCompraRelativo
        /// also has a tipo, but as its first argument, so argument order does not carry over
        /// between the two.
        /// </summary>
        List<ERP.Entities.Results.ArtUltCostoCompra_Result> GetArtUltCostoCompra(string articuloID, string terceroID, int? tipo, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ArtUltCostoCompra_Result> GetArtUltCostoCompra(string articuloID, string terceroID, int? tipo, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ArtUltCostoCompra_Result>> GetArtUltCostoCompraAsync(string articuloID, string terceroID, int? tipo, string areadatosID, string empresaID);
        /// <summary>
        /// Takes proveedorID in the second position, where GetArtUltCostoCompra takes terceroID,
        /// and has no tipo. That leaves three adjacent strings after articuloID, which the compiler
        /// cannot tell apart.
        /// </summary>
        List<ERP.Entities.Results.ArtUltImpoconsumo_Result> GetArtUltImpoconsumo(string articuloID, string proveedorID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ArtUltImpoconsumo_Result> GetArtUltImpoconsumo(string articuloID, string proveedorID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ArtUltImpoconsumo_Result>> GetArtUltImpoconsumoAsync(string articuloID, string proveedorID, string areadatosID, string empresaID);
        /// <summary>
        /// Two dates are followed by six string filters, bodegaID through areadatosID, then two
        /// bool? flags and empresaID. GetSaldosInventariosParaCancelacionTotal shares the tail from
        /// grupoID on, but starts with a single date, bodegaID and cuentaID.
        /// </summary>
        List<ERP.Entities.Results.CancelarInventario_Result> GetCancelarInventario(DateTime? perini, DateTime? perfin, string bodegaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID);
        List<ERP.Entities.Results.CancelarInventario_Result> GetCancelarInventario(DateTime? perini, DateTime? perfin, string bodegaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CancelarInventario_Result>> GetCancelarInventarioAsync(DateTime? perini, DateTime? perfin, string bodegaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID);
        /// <summary>
        /// empresaID is the only input, so the three forms differ only in procResult and in
        /// awaiting.
        /// </summary>
        List<ERP.Entities.Results.CatalogoArticulos_Result> GetCatalogoArticulos(string empresaID);
        List<ERP.Entities.Results.CatalogoArticulos_Result> GetCatalogoArticulos(string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CatalogoArticulos_Result>> GetCatalogoArticulosAsync(string empresaID);
        /// <summary>
        /// GetCIDBasesIVA, GetCIDLineas and GetCIDServicios take this exact list, so one set of
        /// arguments serves all three. GetCIDComprobs and GetCIDDetalles insert one bool? between
        /// claseDocs and turnos.
        /// </summary>
        List<ERP.Entities.Results.CIDBasesIVA_Result> GetCIDBasesIVA(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CIDBasesIVA_Result> GetCIDBasesIVA(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CIDBasesIVA_Result>> GetCIDBasesIVAAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID);
        /// <summary>
        /// comprobs sits between claseDocs and turnos. GetCIDDetalles has the same shape with
        /// detaItems in that slot, so the two calls differ only by that flag's name and by the
        /// result type.
        /// </summary>
        List<ERP.Entities.Results.CIDComprobs_Result> GetCIDComprobs(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? comprobs, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CIDComprobs_Result> GetCIDComprobs(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? comprobs, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CIDComprobs_Result>> GetCIDComprobsAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? comprobs, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CIDDetalles_Result> GetCIDDetalles(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CIDDetalles_Result> GetCIDDetalles(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CIDDetalles_Result>> GetCIDDetallesAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CIDLineas_Result> GetCIDLineas(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CIDLineas_Result> GetCIDLineas(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CIDLineas_Result>> GetCIDLineasAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID);
        /// <summary>
        /// Unlike the rest of the CID calls, this one adds numPC, tipoDocs, pCs and usuarios after
        /// claseDocs, and ends with campo1 after empresaID. GetCIDItFpagosV2 takes the same list
        /// without numPC.
        /// </summary>
        List<ERP.Entities.Results.CIDResuComp_Result> GetCIDResuComp(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? numPC, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, string campo1);
        List<ERP.Entities.Results.CIDResuComp_Result> GetCIDResuComp(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? numPC, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, string campo1, out int procResult);
        Task<List<ERP.Entities.Results.CIDResuComp_Result>> GetCIDResuCompAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? numPC, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, string campo1);
        List<ERP.Entities.Results.CIDServicios_Result> GetCIDServicios(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CIDServicios_Result> GetCIDServicios(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CIDServicios_Result>> GetCIDServiciosAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string turnos, string areadatosID, string empresaID);
        /// <summary>
        /// GetCierrePOSCajaOtros and GetCierrePOSCajaVentas take identical lists, with cuentas
        /// before claseDocs and the order pcs, usuarios, tipoDocs. GetCierrePOSUsuarios and
        /// GetCierrePOSVentas use tipoDocs, pCs, usuarios with a capital C. Named arguments must
        /// therefore match each method's own spelling.
        /// </summary>
        List<ERP.Entities.Results.CierrePOSCajaOtros_Result> GetCierrePOSCajaOtros(DateTime? perini, DateTime? perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CierrePOSCajaOtros_Result> GetCierrePOSCajaOtros(DateTime? perini, DateTime? perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CierrePOSCajaOtros_Result>> GetCierrePOSCajaOtrosAsync(DateTime? perini, DateTime? perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID);
        /// <summary>
        /// Identical inputs to GetCierrePOSCajaOtros, so the same arguments can be sent to either
        /// call; only the result row type differs.
        /// </summary>
        List<ERP.Entities.Results.CierrePOSCajaVentas_Result> GetCierrePOSCajaVentas(DateTime? perini, DateTime? perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CierrePOSCajaVentas_Result> GetCierrePOSCajaVentas(DateTime? perini, DateTime? perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CierrePOSCajaVentas_Result>> GetCierrePOSCajaVentasAsync(DateTime? perini, DateTime? perfin, string bodegaID, string cuentas, string claseDocs, string pcs, string usuarios, string tipoDocs, string turnos, string areadatosID, string empresaID);
        /// <summary>
        /// GetCierrePOSUsuarios and GetCierrePOSVentas share this list. agrupa is a string here,
        /// while GetListadoPromociones takes agrupa as an int?. detaItems is a bool? between
        /// claseDocs and agrupa.
        /// </summary>
        List<ERP.Entities.Results.CierrePOSUsuarios_Result> GetCierrePOSUsuarios(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CierrePOSUsuarios_Result> GetCierrePOSUsuarios(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CierrePOSUsuarios_Result>> GetCierrePOSUsuariosAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CierrePOSVentas_Result> GetCierrePOSVentas(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CierrePOSVentas_Result> GetCierrePOSVentas(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CierrePOSVentas_Result>> GetCierrePOSVentasAsync(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, bool? detaItems, string agrupa, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID);
        /// <summary>
        /// All seven inputs are strings, including the value fields, and there is no empresaID or
        /// areadatosID. Amounts must be turned into text before the call, and the signature does
        /// not fix the number format.
        /// </summary>
        List<ERP.Entities.Results.ConteoCaja_Result> GetConteoCaja(string vrEfectivo, string vrTarjetas, string vrOtros, string tarjetas, string otros, string vrTotalConteo, string vrBase);
        List<ERP.Entities.Results.ConteoCaja_Result> GetConteoCaja(string vrEfectivo, string vrTarjetas, string vrOtros, string tarjetas, string otros, string vrTotalConteo, string vrBase, out int procResult);
        Task<List<ERP.Entities.Results.ConteoCaja_Result>> GetConteoCajaAsync(string vrEfectivo, string vrTarjetas, string vrOtros, string tarjetas, string otros, string vrTotalConteo, string vrBase);
        List<ERP.Entities.Results.ConteoInvFisico_Result> GetConteoInvFisico(string idConteo, string empresaID);
        List<ERP.Entities.Results.ConteoInvFisico_Result> GetConteoInvFisico(string idConteo, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ConteoInvFisico_Result>> GetConteoInvFisicoAsync(string idConteo, string empresaID);
        /// <summary>
        /// Takes a single start date, perini, with no end date. GetInventCostoPromedioArticulo
        /// takes a fecha and an articuloID but no areadatosID.
        /// </summary>
        List<ERP.Entities.Results.CostoPromArt_Result> GetCostoPromArt(DateTime? perini, string articuloID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CostoPromArt_Result> GetCostoPromArt(DateTime? perini, string articuloID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CostoPromArt_Result>> GetCostoPromArtAsync(DateTime? perini, string articuloID, string areadatosID, string empresaID);
        /// <summary>
        /// longitud is an int? between tipocuentaEnum and empresaID. GetCtasTipo takes the same
        /// list without it.
        /// </summary>
        List<ERP.Entities.Results.CtasSeleccion_Result> GetCtasSeleccion(string tipocuentaEnum, int? longitud, string empresaID);
        List<ERP.Entities.Results.CtasSeleccion_Result> GetCtasSeleccion(string tipocuentaEnum, int? longitud, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CtasSeleccion_Result>> GetCtasSeleccionAsync(string tipocuentaEnum, int? longitud, string empresaID);
        List<ERP.Entities.Results.CtasTipo_Result> GetCtasTipo(string tipocuentaEnum, string empresaID);
        List<ERP.Entities.Results.CtasTipo_Result> GetCtasTipo(string tipocuentaEnum, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CtasTipo_Result>> GetCtasTipoAsync(string tipocuentaEnum, string empresaID);
        /// <summary>
        /// sinCruzar, a bool?, separates clasedoc from tipo and numero. Those two are both strings,
        /// so they can be swapped without a compile error.
        /// </summary>
        List<ERP.Entities.Results.DocsResursiv_Result> GetDocsResursiv(DateTime? perini, DateTime? perfin, string terceroID, string clasedoc, bool? sinCruzar, string tipo, string numero, string areadatosID, string empresaID);
        List<ERP.Entities.Results.DocsResursiv_Result> GetDocsResursiv(DateTime? perini, DateTime? perfin, string terceroID, string clasedoc, bool? sinCruzar, string tipo, string numero, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.DocsResursiv_Result>> GetDocsResursivAsync(DateTime? perini, DateTime? perfin, string terceroID, string clasedoc, bool? sinCruzar, string tipo, string numero, string areadatosID, string empresaID);
        /// <summary>
        /// GetEstadoCaja and GetEstadoCajaTurnos have the same types in the same order, but the
        /// flag after resumenComprob is resumenFPAgo here and resumenFPago there. C# names are
        /// case-sensitive, so a named argument written for one will not compile against the other.
        /// </summary>
        List<ERP.Entities.Results.EstadoCaja_Result> GetEstadoCaja(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPAgo, string bodegaID, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.EstadoCaja_Result> GetEstadoCaja(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPAgo, string bodegaID, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.EstadoCaja_Result>> GetEstadoCajaAsync(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPAgo, string bodegaID, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.EstadoCajaTurnos_Result> GetEstadoCajaTurnos(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPago, string bodegaID, string turnos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.EstadoCajaTurnos_Result> GetEstadoCajaTurnos(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPago, string bodegaID, string turnos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.EstadoCajaTurnos_Result>> GetEstadoCajaTurnosAsync(DateTime? perini, DateTime? perfin, string agrupa, string cuentas, string tipoDocs, string usuarios, string pcs, bool? fechaReal, bool? detallar, bool? resumenComprob, bool? resumenFPago, string bodegaID, string turnos, string areadatosID, string empresaID);
        /// <summary>
        /// empresaID is not last here: numhasta follows it. numero and numhasta are both strings,
        /// with several inputs between them, so the pair is easy to misplace in a positional call.
        /// </summary>
        List<ERP.Entities.Results.ExamDoc_Result> GetExamDoc(DateTime? fdesde, DateTime? fhasta, string tipo, string numero, string terceroID, string numexterno, bool? docSinImputar, int? numimpre, string usuarioactual, string clasedoc, bool? revisado, string areadatosID, string empresaID, string numhasta);
        List<ERP.Entities.Results.ExamDoc_Result> GetExamDoc(DateTime? fdesde, DateTime? fhasta, string tipo, string numero, string terceroID, string numexterno, bool? docSinImputar, int? numimpre, string usuarioactual, string clasedoc, bool? revisado, string areadatosID, string empresaID, string numhasta, out int procResult);
        Task<List<ERP.Entities.Results.ExamDoc_Result>> GetExamDocAsync(DateTime? fdesde, DateTime? fhasta, string tipo, string numero, string terceroID, string numexterno, bool? docSinImputar, int? numimpre, string usuarioactual, string clasedoc, bool? revisado, string areadatosID, string empresaID, string numhasta);
        /// <summary>
        /// Begins like GetLogPrecio, with fechaHoraD, fechaHoraH and evento, but adds filtPorHora
        /// and areadatosID before empresaID and two more bool? flags after it.
        /// </summary>
        List<ERP.Entities.Results.HistPrecio_Result> GetHistPrecio(DateTime? fechaHoraD, DateTime? fechaHoraH, string evento, bool? filtPorHora, string areadatosID, string empresaID, bool? aplazados, bool? numimprecero);
        List<ERP.Entities.Results.HistPrecio_Result> GetHistPrecio(DateTime? fechaHoraD, DateTime? fechaHoraH, string evento, bool? filtPorHora, string areadatosID, string empresaID, bool? aplazados, bool? numimprecero, out int procResult);
        Task<List<ERP.Entities.Results.HistPrecio_Result>> GetHistPrecioAsync(DateTime? fechaHoraD, DateTime? fechaHoraH, string evento, bool? filtPorHora, string areadatosID, string empresaID, bool? aplazados, bool? numimprecero);
        List<ERP.Entities.Results.InfoArticulo_Result> GetInfoArticulo(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.InfoArticulo_Result> GetInfoArticulo(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InfoArticulo_Result>> GetInfoArticuloAsync(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID);
        /// <summary>
        /// The method name and result type differ: this call returns ExamDocItcontab_Result rows.
        /// documentID is an int? here, while GetNomiLiquidacionFinalAjuste takes a string
        /// documentID.
        /// </summary>
        List<ERP.Entities.Results.ExamDocItcontab_Result> GetItcontab(int? documentID, string empresaID);
        List<ERP.Entities.Results.ExamDocItcontab_Result> GetItcontab(int? documentID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ExamDocItcontab_Result>> GetItcontabAsync(int? documentID, string empresaID);
        /// <summary>
        /// Returns ExamDocItems_Result rows and takes the same int? documentID and empresaID as
        /// GetItcontab, so one pair of values serves both calls.
        /// </summary>
        List<ERP.Entities.Results.ExamDocItems_Result> GetItemscruza(int? documentID, string empresaID);
        List<ERP.Entities.Results.ExamDocItems_Result> GetItemscruza(int? documentID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ExamDocItems_Result>> GetItemscruzaAsync(int? documentID, string empresaID);
        /// <summary>
        /// cuentaID, articuloID and bodegaID sit together between the dates and areadatosID. All
        /// three are strings, so only the caller checks their order.
        /// </summary>
        List<ERP.Entities.Results.Kardex_Result> GetKardex(DateTime? perini, DateTime? perfin, string cuentaID, string articuloID, string bodegaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.Kardex_Result> GetKardex(DateTime? perini, DateTime? perfin, string cuentaID, string articuloID, string bodegaID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.Kardex_Result>> GetKardexAsync(DateTime? perini, DateTime? perfin, string cuentaID, string articuloID, string bodegaID, string areadatosID, string empresaID);
        /// <summary>
        /// inactivos comes third, before bodegaID, and espos comes just before areadatosID.
        /// GetExamInvenX uses the same two flag names at other positions.
        /// </summary>
        List<ERP.Entities.Results.ListadoArticulos_Result> GetListadoArticulos(DateTime? perini, DateTime? perfin, bool? inactivos, string bodegaID, string articulos, string proveedorID, string lineaID, string grupoID, string marcaID, bool? espos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListadoArticulos_Result> GetListadoArticulos(DateTime? perini, DateTime? perfin, bool? inactivos, string bodegaID, string articulos, string proveedorID, string lineaID, string grupoID, string marcaID, bool? espos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ListadoArticulos_Result>> GetListadoArticulosAsync(DateTime? perini, DateTime? perfin, bool? inactivos, string bodegaID, string articulos, string proveedorID, string lineaID, string grupoID, string marcaID, bool? espos, string areadatosID, string empresaID);
        /// <summary>
        /// GetListComp, GetListCompEG, GetListCompFC, GetListCompNI, GetListCompRC and
        /// GetListCompSCNI take identical lists and differ only in the result row type. The same
        /// argument values can therefore be passed to whichever of these calls is needed.
        /// </summary>
        List<ERP.Entities.Results.ListComp_Result> GetListComp(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListComp_Result> GetListComp(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ListComp_Result>> GetListCompAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompEG_Result> GetListCompEG(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompEG_Result> GetListCompEG(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ListCompEG_Result>> GetListCompEGAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompFC_Result> GetListCompFC(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompFC_Result> GetListCompFC(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ListCompFC_Result>> GetListCompFCAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompNI_Result> GetListCompNI(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompNI_Result> GetListCompNI(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ListCompNI_Result>> GetListCompNIAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompRC_Result> GetListCompRC(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompRC_Result> GetListCompRC(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ListCompRC_Result>> GetListCompRCAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompSCNI_Result> GetListCompSCNI(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListCompSCNI_Result> GetListCompSCNI(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ListCompSCNI_Result>> GetListCompSCNIAsync(DateTime? perini, DateTime? perfin, string tipodocID, string clasedocs, string terceroID, bool? detalle, bool? anulados, string areadatosID, string empresaID);
        /// <summary>
        /// Takes the first three inputs of GetHistPrecio in the same order, then only empresaID,
        /// with no areadatosID.
        /// </summary>
        List<ERP.Entities.Results.LogPrecio_Result> GetLogPrecio(DateTime? fechaHoraD, DateTime? fechaHoraH, string evento, string empresaID);
        List<ERP.Entities.Results.LogPrecio_Result> GetLogPrecio(DateTime? fechaHoraD, DateTime? fechaHoraH, string evento, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.LogPrecio_Result>> GetLogPrecioAsync(DateTime? fechaHoraD, DateTime? fechaHoraH, string evento, string empresaID);
        /// <summary>
        /// tipo/numero and tipo2/numero2 are two pairs of strings after terceroID. All six inputs
        /// are strings, so a swapped pair still compiles.
        /// </summary>
        List<ERP.Entities.Results.LogPrecioPendiente_Result> GetLogPrecioPendiente(string terceroID, string tipo, string numero, string tipo2, string numero2, string empresaID);
        List<ERP.Entities.Results.LogPrecioPendiente_Result> GetLogPrecioPendiente(string terceroID, string tipo, string numero, string tipo2, string numero2, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.LogPrecioPendiente_Result>> GetLogPrecioPendienteAsync(string terceroID, string tipo, string numero, string tipo2, string numero2, string empresaID);
        /// <summary>
        /// Same list as GetInfoArticulo and GetInfVentasxArticulo, so one set of arguments fits all
        /// three calls.
        /// </summary>
        List<ERP.Entities.Results.MovArticuloFecha_Result> GetMovArticuloFecha(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.MovArticuloFecha_Result> GetMovArticuloFecha(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.MovArticuloFecha_Result>> GetMovArticuloFechaAsync(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID);
        /// <summary>
        /// The dates are named periniD and perfinD, and consolidado comes after empresaID. cxcp is
        /// an int? between documentos and anticipos.
        /// </summary>
        List<ERP.Entities.Results.MoviCXCP_Result> GetMoviCXCP(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, int? cxcp, bool? anticipos, bool? vercarterasuc, string areadatosID, string empresaID, bool? consolidado);
        List<ERP.Entities.Results.MoviCXCP_Result> GetMoviCXCP(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, int? cxcp, bool? anticipos, bool? vercarterasuc, string areadatosID, string empresaID, bool? consolidado, out int procResult);
        Task<List<ERP.Entities.Results.MoviCXCP_Result>> GetMoviCXCPAsync(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, int? cxcp, bool? anticipos, bool? vercarterasuc, string areadatosID, string empresaID, bool? consolidado);
        /// <summary>
        /// The two leading dates, fechasaldo and fechaparaproxcosto, are both DateTime?, so
        /// swapping them compiles. articuloID sits after areadatosID rather than with the other
        /// IDs.
        /// </summary>
        List<ERP.Entities.Results.NivelaCosto_Result> GetNivelaCosto(DateTime? fechasaldo, DateTime? fechaparaproxcosto, string grupoctasID, string bodegaID, string grupoID, string areadatosID, string articuloID, string empresaID);
        List<ERP.Entities.Results.NivelaCosto_Result> GetNivelaCosto(DateTime? fechasaldo, DateTime? fechaparaproxcosto, string grupoctasID, string bodegaID, string grupoID, string areadatosID, string articuloID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.NivelaCosto_Result>> GetNivelaCostoAsync(DateTime? fechasaldo, DateTime? fechaparaproxcosto, string grupoctasID, string bodegaID, string grupoID, string areadatosID, string articuloID, string empresaID);
        List<ERP.Entities.Results.PCs_Result> GetPCs(string empresaID);
        List<ERP.Entities.Results.PCs_Result> GetPCs(string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.PCs_Result>> GetPCsAsync(string empresaID);
        /// <summary>
        /// After the dates come proveedorID, bodegaID and bodegarotacionID as strings, then
        /// clasePed, diasMuestra and diasPedido as int?. restarSaldo, diasMinimos, diasMaximos,
        /// articuloIds and a further date, periodoSaldoArt, follow before areadatosID and
        /// empresaID.
        /// </summary>
        List<ERP.Entities.Results.PedProv_Result> GetPedProv(DateTime? perini, DateTime? perfin, string proveedorID, string bodegaID, string bodegarotacionID, int? clasePed, int? diasMuestra, int? diasPedido, bool? restarSaldo, int? diasMinimos, int? diasMaximos, string articuloIds, DateTime? periodoSaldoArt, string areadatosID, string empresaID);
        List<ERP.Entities.Results.PedProv_Result> GetPedProv(DateTime? perini, DateTime? perfin, string proveedorID, string bodegaID, string bodegarotacionID, int? clasePed, int? diasMuestra, int? diasPedido, bool? restarSaldo, int? diasMinimos, int? diasMaximos, string articuloIds, DateTime? periodoSaldoArt, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.PedProv_Result>> GetPedProvAsync(DateTime? perini, DateTime? perfin, string proveedorID, string bodegaID, string bodegarotacionID, int? clasePed, int? diasMuestra, int? diasPedido, bool? restarSaldo, int? diasMinimos, int? diasMaximos, string articuloIds, DateTime? periodoSaldoArt, string areadatosID, string empresaID);
        /// <summary>
        /// tipoCosto is an int? right after periodo. The bool? flags esListprecioGeneral and
        /// esPrePos sit on either side of listprecioID, and compras is a string just before
        /// areadatosID.
        /// </summary>
        List<ERP.Entities.Results.PreciosArticulo_Result> GetPreciosArticulo(DateTime? periodo, int? tipoCosto, string bodegaID, bool? esListprecioGeneral, string listprecioID, bool? esPrePos, string lineaID, string tarivaID, string grupoID, string marcaID, string proveedorID, string compras, string areadatosID, string empresaID);
        List<ERP.Entities.Results.PreciosArticulo_Result> GetPreciosArticulo(DateTime? periodo, int? tipoCosto, string bodegaID, bool? esListprecioGeneral, string listprecioID, bool? esPrePos, string lineaID, string tarivaID, string grupoID, string marcaID, string proveedorID, string compras, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.PreciosArticulo_Result>> GetPreciosArticuloAsync(DateTime? periodo, int? tipoCosto, string bodegaID, bool? esListprecioGeneral, string listprecioID, bool? esPrePos, string lineaID, string tarivaID, string grupoID, string marcaID, string proveedorID, string compras, string areadatosID, string empresaID);
        /// <summary>
        /// Filters by both articuloID and proveedorID. GetProvArt2 takes only articuloID and
        /// empresaID and returns its own ProvArt2_Result rows.
        /// </summary>
        List<ERP.Entities.Results.ProvArt_Result> GetProvArt(string articuloID, string proveedorID, string empresaID);
        List<ERP.Entities.Results.ProvArt_Result> GetProvArt(string articuloID, string proveedorID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ProvArt_Result>> GetProvArtAsync(string articuloID, string proveedorID, string empresaID);
        List<ERP.Entities.Results.ProvArt2_Result> GetProvArt2(string articuloID, string empresaID);
        List<ERP.Entities.Results.ProvArt2_Result> GetProvArt2(string articuloID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ProvArt2_Result>> GetProvArt2Async(string articuloID, string empresaID);
        /// <summary>
        /// camp1 to camp3 are int? here, while GetCxCCarteraEstandar's camp1 to camp3 are strings.
        /// empresaID is followed by grupoctasID, tipodocs and verNombreComercial, so it is not the
        /// last argument.
        /// </summary>
        List<ERP.Entities.Results.RecordVentas_Result> GetRecordVentas(DateTime? perini, DateTime? perfin, bool? discri, int? camp1, int? camp2, int? camp3, string movimiento, bool? sumaIva, string articuloID, string marcaID, string zonaID, string lineaID, string grupoID, string proveedorID, string clienteID, string vendedores, string grupoterID, string ciudadID, string ccostoID, string bodegaID, string refprovee, string tarivaID, bool? utilidadNegativa, string areadatosID, string empresaID, string grupoctasID, string tipodocs, bool? verNombreComercial);
        List<ERP.Entities.Results.RecordVentas_Result> GetRecordVentas(DateTime? perini, DateTime? perfin, bool? discri, int? camp1, int? camp2, int? camp3, string movimiento, bool? sumaIva, string articuloID, string marcaID, string zonaID, string lineaID, string grupoID, string proveedorID, string clienteID, string vendedores, string grupoterID, string ciudadID, string ccostoID, string bodegaID, string refprovee, string tarivaID, bool? utilidadNegativa, string areadatosID, string empresaID, string grupoctasID, string tipodocs, bool? verNombreComercial, out int procResult);
        Task<List<ERP.Entities.Results.RecordVentas_Result>> GetRecordVentasAsync(DateTime? perini, DateTime? perfin, bool? discri, int? camp1, int? camp2, int? camp3, string movimiento, bool? sumaIva, string articuloID, string marcaID, string zonaID, string lineaID, string grupoID, string proveedorID, string clienteID, string vendedores, string grupoterID, string ciudadID, string ccostoID, string bodegaID, string refprovee, string tarivaID, bool? utilidadNegativa, string areadatosID, string empresaID, string grupoctasID, string tipodocs, bool? verNombreComercial);
        List<ERP.Entities.Results.ReCostear_Result> GetReCostear(DateTime? perIni, DateTime? perFin, string articuloFiltID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ReCostear_Result> GetReCostear(DateTime? perIni, DateTime? perFin, string articuloFiltID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ReCostear_Result>> GetReCostearAsync(DateTime? perIni, DateTime? perFin, string articuloFiltID, string areadatosID, string empresaID);
        /// <summary>
        /// Filters by a single tipodocID and takes no areadatosID.
        /// </summary>
        List<ERP.Entities.Results.Resumen_Result> GetResumen(DateTime? perini, DateTime? perfin, string tipodocID, string empresaID);
        List<ERP.Entities.Results.Resumen_Result> GetResumen(DateTime? perini, DateTime? perfin, string tipodocID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.Resumen_Result>> GetResumenAsync(DateTime? perini, DateTime? perfin, string tipodocID, string empresaID);
        /// <summary>
        /// Takes the year and month as int? values instead of dates, and bodegasID comes after
        /// empresaID.
        /// </summary>
        List<ERP.Entities.Results.ResumenMovArt_Result> GetResumenMovArt(int? ano, int? mes, string articuloID, string empresaID, string bodegasID);
        List<ERP.Entities.Results.ResumenMovArt_Result> GetResumenMovArt(int? ano, int? mes, string articuloID, string empresaID, string bodegasID, out int procResult);
        Task<List<ERP.Entities.Results.ResumenMovArt_Result>> GetResumenMovArtAsync(int? ano, int? mes, string articuloID, string empresaID, string bodegasID);
        /// <summary>
        /// listprecioID and four bool? flags follow empresaID. soloConMovimiento and
        /// soloSinMovimiento are adjacent and of the same type, so positional order alone tells
        /// them apart.
        /// </summary>
        List<ERP.Entities.Results.RotacionInven_Result> GetRotacionInven(DateTime? perini, DateTime? perfin, string articulos, bool? inactivos, string lineaID, string marcaID, string grupoID, string bodegaID, string proveedorID, bool? preciopos, string areadatosID, string empresaID, string listprecioID, bool? soloConMovimiento, bool? soloSinMovimiento, bool? valorizarACostoPromedio, bool? agruparBodegas);
        List<ERP.Entities.Results.RotacionInven_Result> GetRotacionInven(DateTime? perini, DateTime? perfin, string articulos, bool? inactivos, string lineaID, string marcaID, string grupoID, string bodegaID, string proveedorID, bool? preciopos, string areadatosID, string empresaID, string listprecioID, bool? soloConMovimiento, bool? soloSinMovimiento, bool? valorizarACostoPromedio, bool? agruparBodegas, out int procResult);
        Task<List<ERP.Entities.Results.RotacionInven_Result>> GetRotacionInvenAsync(DateTime? perini, DateTime? perfin, string articulos, bool? inactivos, string lineaID, string marcaID, string grupoID, string bodegaID, string proveedorID, bool? preciopos, string areadatosID, string empresaID, string listprecioID, bool? soloConMovimiento, bool? soloSinMovimiento, bool? valorizarACostoPromedio, bool? agruparBodegas);
        /// <summary>
        /// Takes a single fecha. GetSaldoTotalCuenta takes a perini–perfin range for the same kind
        /// of account filter.
        /// </summary>
        List<ERP.Entities.Results.SaldoCuenta_Result> GetSaldoCuenta(DateTime? fecha, string cuentaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldoCuenta_Result> GetSaldoCuenta(DateTime? fecha, string cuentaID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldoCuenta_Result>> GetSaldoCuentaAsync(DateTime? fecha, string cuentaID, string areadatosID, string empresaID);
        /// <summary>
        /// Compared with GetSaldoCuenta, this call adds terceroID, moramayora as an int?, and
        /// vercarterasuc between cuentaID and areadatosID.
        /// </summary>
        List<ERP.Entities.Results.SaldoCuentaTer_Result> GetSaldoCuentaTer(DateTime? fecha, string cuentaID, string terceroID, int? moramayora, bool? vercarterasuc, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldoCuentaTer_Result> GetSaldoCuentaTer(DateTime? fecha, string cuentaID, string terceroID, int? moramayora, bool? vercarterasuc, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldoCuentaTer_Result>> GetSaldoCuentaTerAsync(DateTime? fecha, string cuentaID, string terceroID, int? moramayora, bool? vercarterasuc, string areadatosID, string empresaID);
        /// <summary>
        /// historico, a bool?, comes after the dates. cuentas, articulos and bodegas are
        /// plural-named single strings, and the signature does not fix how several values are
        /// packed into one.
        /// </summary>
        List<ERP.Entities.Results.SaldosArt_Result> GetSaldosArt(DateTime? perini, DateTime? perfin, bool? historico, string cuentas, string articulos, string bodegas, string lineaID, string grupoID, string marcaID, string tarivaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosArt_Result> GetSaldosArt(DateTime? perini, DateTime? perfin, bool? historico, string cuentas, string articulos, string bodegas, string lineaID, string grupoID, string marcaID, string tarivaID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldosArt_Result>> GetSaldosArtAsync(DateTime? perini, DateTime? perfin, bool? historico, string cuentas, string articulos, string bodegas, string lineaID, string grupoID, string marcaID, string tarivaID, string areadatosID, string empresaID);
        /// <summary>
        /// GetSaldosArtBod, GetSaldosArtBodCuenta and GetSaldosArtKitProd share this list exactly.
        /// GetInventSaldosInventario takes bodegaID before articuloID instead and has no
        /// areadatosID.
        /// </summary>
        List<ERP.Entities.Results.SaldosArtBod_Result> GetSaldosArtBod(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosArtBod_Result> GetSaldosArtBod(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldosArtBod_Result>> GetSaldosArtBodAsync(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosArtBodCuenta_Result> GetSaldosArtBodCuenta(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosArtBodCuenta_Result> GetSaldosArtBodCuenta(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldosArtBodCuenta_Result>> GetSaldosArtBodCuentaAsync(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosArtKitProd_Result> GetSaldosArtKitProd(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosArtKitProd_Result> GetSaldosArtKitProd(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldosArtKitProd_Result>> GetSaldosArtKitProdAsync(DateTime? fecha, string articuloID, string bodegaID, string areadatosID, string empresaID);
        /// <summary>
        /// periodoExcluirIds is a string here and in GetPyGx, but a bool? in
        /// GetLibroAuxiliarCuentas and GetMovimientoContable. The same name carries different types
        /// across these methods.
        /// </summary>
        List<ERP.Entities.Results.SaldosCtas_Result> GetSaldosCtas(DateTime? perini, DateTime? perfin, bool? historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, string periodoExcluirIds);
        List<ERP.Entities.Results.SaldosCtas_Result> GetSaldosCtas(DateTime? perini, DateTime? perfin, bool? historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, string periodoExcluirIds, out int procResult);
        Task<List<ERP.Entities.Results.SaldosCtas_Result>> GetSaldosCtasAsync(DateTime? perini, DateTime? perfin, bool? historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, string periodoExcluirIds);
        /// <summary>
        /// Has no historico flag, unlike GetSaldosCXCPTer and GetSaldosCXCPEmpleado. It ends with
        /// veranticipos in lower case, where GetSaldosCXCPTer ends with verAnticipos.
        /// </summary>
        List<ERP.Entities.Results.SaldosCXCP_Result> GetSaldosCXCP(DateTime? perIniD, DateTime? perFinD, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, bool? veranticipos);
        List<ERP.Entities.Results.SaldosCXCP_Result> GetSaldosCXCP(DateTime? perIniD, DateTime? perFinD, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, bool? veranticipos, out int procResult);
        Task<List<ERP.Entities.Results.SaldosCXCP_Result>> GetSaldosCXCPAsync(DateTime? perIniD, DateTime? perFinD, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, bool? veranticipos);
        /// <summary>
        /// GetSaldosCXCPEmpleado takes this list without the trailing verAnticipos, so its
        /// arguments are a prefix of these.
        /// </summary>
        List<ERP.Entities.Results.SaldosCXCPTer_Result> GetSaldosCXCPTer(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, bool? verAnticipos);
        List<ERP.Entities.Results.SaldosCXCPTer_Result> GetSaldosCXCPTer(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, bool? verAnticipos, out int procResult);
        Task<List<ERP.Entities.Results.SaldosCXCPTer_Result>> GetSaldosCXCPTerAsync(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, bool? verAnticipos);
        /// <summary>
        /// consolidado and valorizacionInventario, an int?, follow empresaID. GetSalinvX5V3 ends
        /// with the same pair, followed by a final ubica string.
        /// </summary>
        List<ERP.Entities.Results.SaldosInventarioX_Result> GetSaldosInventarioX(DateTime? perini, DateTime? perfin, string bodegaID, string proveedorID, bool? inactivos, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? costopromedio, string articuloID, string lineaID, string grupoID, string marcaID, string tarivaID, bool? espos, string listprecioID, string areadatosID, string empresaID, bool? consolidado, int? valorizacionInventario);
        List<ERP.Entities.Results.SaldosInventarioX_Result> GetSaldosInventarioX(DateTime? perini, DateTime? perfin, string bodegaID, string proveedorID, bool? inactivos, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? costopromedio, string articuloID, string lineaID, string grupoID, string marcaID, string tarivaID, bool? espos, string listprecioID, string areadatosID, string empresaID, bool? consolidado, int? valorizacionInventario, out int procResult);
        Task<List<ERP.Entities.Results.SaldosInventarioX_Result>> GetSaldosInventarioXAsync(DateTime? perini, DateTime? perfin, string bodegaID, string proveedorID, bool? inactivos, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? costopromedio, string articuloID, string lineaID, string grupoID, string marcaID, string tarivaID, bool? espos, string listprecioID, string areadatosID, string empresaID, bool? consolidado, int? valorizacionInventario);
        /// <summary>
        /// Uses a single fechaCorte instead of a range, followed by six string filters before
        /// areadatosID.
        /// </summary>
        List<ERP.Entities.Results.SaldosParaDepreciar_Result> GetSaldosParaDepreciar(DateTime? fechaCorte, string cuentaID, string articuloID, string bodegaID, string lineaID, string terceroID, string ccostoID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosParaDepreciar_Result> GetSaldosParaDepreciar(DateTime? fechaCorte, string cuentaID, string articuloID, string bodegaID, string lineaID, string terceroID, string ccostoID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldosParaDepreciar_Result>> GetSaldosParaDepreciarAsync(DateTime? fechaCorte, string cuentaID, string articuloID, string bodegaID, string lineaID, string terceroID, string ccostoID, string areadatosID, string empresaID);
        /// <summary>
        /// Same shape as GetSaldosCtas up to empresaID, but with perIniD and perFinD naming, and it
        /// ends with consolidado where GetSaldosCtas ends with periodoExcluirIds.
        /// </summary>
        List<ERP.Entities.Results.SaldosTer_Result> GetSaldosTer(DateTime? perIniD, DateTime? perFinD, bool? historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, bool? consolidado);
        List<ERP.Entities.Results.SaldosTer_Result> GetSaldosTer(DateTime? perIniD, DateTime? perFinD, bool? historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, bool? consolidado, out int procResult);
        Task<List<ERP.Entities.Results.SaldosTer_Result>> GetSaldosTerAsync(DateTime? perIniD, DateTime? perFinD, bool? historico, string cuentas, string terceros, string ccostos, string areadatosID, string empresaID, bool? consolidado);
        /// <summary>
        /// Unlike GetSaldoCuenta, which takes one fecha, this call takes a perini–perfin range.
        /// </summary>
        List<ERP.Entities.Results.SaldoTotalCuenta_Result> GetSaldoTotalCuenta(DateTime? perini, DateTime? perfin, string cuentaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldoTotalCuenta_Result> GetSaldoTotalCuenta(DateTime? perini, DateTime? perfin, string cuentaID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldoTotalCuenta_Result>> GetSaldoTotalCuentaAsync(DateTime? perini, DateTime? perfin, string cuentaID, string areadatosID, string empresaID);
        /// <summary>
        /// Takes no inputs, so the Task form has no arguments and the out overload has only
        /// procResult. GetNomiResuLiquidaNomina has the same shape.
        /// </summary>
        List<ERP.Entities.Results.seguridad_ObtenerUsuarios_Result> Getseguridad_ObtenerUsuarios();
        List<ERP.Entities.Results.seguridad_ObtenerUsuarios_Result> Getseguridad_ObtenerUsuarios(out int procResult);
        Task<List<ERP.Entities.Results.seguridad_ObtenerUsuarios_Result>> Getseguridad_ObtenerUsuariosAsync();
        /// <summary>
        /// Takes one membername string and no empresaID.
        /// </summary>
        List<ERP.Entities.Results.seguridad_Roles_Result> Getseguridad_Roles(string membername);
        List<ERP.Entities.Results.seguridad_Roles_Result> Getseguridad_Roles(string membername, out int procResult);
        Task<List<ERP.Entities.Results.seguridad_Roles_Result>> Getseguridad_RolesAsync(string membername);
        List<ERP.Entities.Results.Usuarios_Result> GetUsuarios(string empresaID);
        List<ERP.Entities.Results.Usuarios_Result> GetUsuarios(string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.Usuarios_Result>> GetUsuariosAsync(string empresaID);
        List<ERP.Entities.Results.AproPedCarte_Result> GetAproPedCarte(DateTime? perini, DateTime? perfin, string areadatosID, string empresaID);
        List<ERP.Entities.Results.AproPedCarte_Result> GetAproPedCarte(DateTime? perini, DateTime? perfin, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.AproPedCarte_Result>> GetAproPedCarteAsync(DateTime? perini, DateTime? perfin, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ArtiSeries_Result> GetArtiSeries(string articuloID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ArtiSeries_Result> GetArtiSeries(string articuloID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ArtiSeries_Result>> GetArtiSeriesAsync(string articuloID, string areadatosID, string empresaID);
        /// <summary>
        /// tipo is the first argument here but the third in GetArtUltCostoCompra, and fechacompra
        /// follows it. The party filter is proveedorID here, where GetArtUltCostoCompra uses
        /// terceroID.
        /// </summary>
        List<ERP.Entities.Results.ArtUltCostoCompraRelativo_Result> GetArtUltCostoCompraRelativo(int? tipo, DateTime? fechacompra, string articuloID, string proveedorID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ArtUltCostoCompraRelativo_Result> GetArtUltCostoCompraRelativo(int? tipo, DateTime? fechacompra, string articuloID, string proveedorID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ArtUltCostoCompraRelativo_Result>> GetArtUltCostoCompraRelativoAsync(int? tipo, DateTime? fechacompra, string articuloID, string proveedorID, string areadatosID, string empresaID);
        /// <summary>
        /// Takes a single end date, fechahasta, followed by the plural-named articulos and bodegas
        /// strings.
        /// </summary>
        List<ERP.Entities.Results.BloquearExistencias_Result> GetBloquearExistencias(DateTime? fechahasta, string articulos, string bodegas, string areadatosID, string empresaID);
        List<ERP.Entities.Results.BloquearExistencias_Result> GetBloquearExistencias(DateTime? fechahasta, string articulos, string bodegas, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.BloquearExistencias_Result>> GetBloquearExistenciasAsync(DateTime? fechahasta, string articulos, string bodegas, string areadatosID, string empresaID);
        /// <summary>
        /// cuentaID comes before the date perfin. GetLiquidarTerceros also puts its account filter,
        /// cuentas, before perfin, then adds ccostoID and terceroID.
        /// </summary>
        List<ERP.Entities.Results.CancelarTerceros_Result> GetCancelarTerceros(string cuentaID, DateTime? perfin, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CancelarTerceros_Result> GetCancelarTerceros(string cuentaID, DateTime? perfin, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CancelarTerceros_Result>> GetCancelarTercerosAsync(string cuentaID, DateTime? perfin, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CIDItFpagosV2_Result> GetCIDItFpagosV2(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, string campo1);
        List<ERP.Entities.Results.CIDItFpagosV2_Result> GetCIDItFpagosV2(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, string campo1, out int procResult);
        Task<List<ERP.Entities.Results.CIDItFpagosV2_Result>> GetCIDItFpagosV2Async(DateTime? perini, DateTime? perfin, string bodegaID, string claseDocs, string tipoDocs, string pCs, string usuarios, string turnos, string areadatosID, string empresaID, string campo1);
        /// <summary>
        /// Returns a bare int and has no out or Task form, so it can only be called synchronously.
        /// The inputs mix a date, string IDs, two bool? flags and an int? documentID. ctaUtilidad
        /// and ctaPerdida are adjacent strings, so swapping them compiles.
        /// </summary>
        int GetCierreAnual(DateTime? perfin, string iDCancela, string cuentas, bool? canTer, bool? canCuenResul, int? documentID, string ctaUtilidad, string ctaPerdida, string areadatosID, string empresaID);
        /// <summary>
        /// Takes the same vendedorID and empresaID pair as GetZonasVendedor.
        /// </summary>
        List<ERP.Entities.Results.ClientesSinRuta_Result> GetClientesSinRuta(string vendedorID, string empresaID);
        List<ERP.Entities.Results.ClientesSinRuta_Result> GetClientesSinRuta(string vendedorID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ClientesSinRuta_Result>> GetClientesSinRutaAsync(string vendedorID, string empresaID);
        /// <summary>
        /// GetComprobanteLento takes this list plus tipo, numero and numero2 after empresaID.
        /// ncopias is an int?.
        /// </summary>
        List<ERP.Entities.Results.Comprobante_Result> GetComprobante(string documentos, int? ncopias, string empresaID);
        List<ERP.Entities.Results.Comprobante_Result> GetComprobante(string documentos, int? ncopias, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.Comprobante_Result>> GetComprobanteAsync(string documentos, int? ncopias, string empresaID);
        List<ERP.Entities.Results.ComprobanteLento_Result> GetComprobanteLento(string documentos, int? ncopias, string empresaID, string tipo, string numero, string numero2);
        List<ERP.Entities.Results.ComprobanteLento_Result> GetComprobanteLento(string documentos, int? ncopias, string empresaID, string tipo, string numero, string numero2, out int procResult);
        Task<List<ERP.Entities.Results.ComprobanteLento_Result>> GetComprobanteLentoAsync(string documentos, int? ncopias, string empresaID, string tipo, string numero, string numero2);
        /// <summary>
        /// reqter, reqart and reqcco are three adjacent bool? flags, and the compiler does not
        /// check their order.
        /// </summary>
        List<ERP.Entities.Results.ComprobSinRequerido_Result> GetComprobSinRequerido(DateTime? perini, DateTime? perfin, bool? reqter, bool? reqart, bool? reqcco, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ComprobSinRequerido_Result> GetComprobSinRequerido(DateTime? perini, DateTime? perfin, bool? reqter, bool? reqart, bool? reqcco, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ComprobSinRequerido_Result>> GetComprobSinRequeridoAsync(DateTime? perini, DateTime? perfin, bool? reqter, bool? reqart, bool? reqcco, string areadatosID, string empresaID);
        /// <summary>
        /// The dates are named dpDesdeP and dpHastaP and the account pcuentaID. porfechareal is a
        /// bool? between the account and areadatosID.
        /// </summary>
        List<ERP.Entities.Results.Conciliabanco_Result> GetConciliabanco(DateTime? dpDesdeP, DateTime? dpHastaP, string pcuentaID, bool? porfechareal, string areadatosID, string empresaID);
        List<ERP.Entities.Results.Conciliabanco_Result> GetConciliabanco(DateTime? dpDesdeP, DateTime? dpHastaP, string pcuentaID, bool? porfechareal, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.Conciliabanco_Result>> GetConciliabancoAsync(DateTime? dpDesdeP, DateTime? dpHastaP, string pcuentaID, bool? porfechareal, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ContabSaldosCuentasInventario_Result> GetContabSaldosCuentasInventario(DateTime? perfin, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ContabSaldosCuentasInventario_Result> GetContabSaldosCuentasInventario(DateTime? perfin, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ContabSaldosCuentasInventario_Result>> GetContabSaldosCuentasInventarioAsync(DateTime? perfin, string areadatosID, string empresaID);
        /// <summary>
        /// Takes only two dates, with no company or data-area ID. GetTiempolaboralGeneralPeriodo
        /// takes the same fechaini and fechafin pair.
        /// </summary>
        List<ERP.Entities.Results.Contrato_Result> GetContrato(DateTime? fechaini, DateTime? fechafin);
        List<ERP.Entities.Results.Contrato_Result> GetContrato(DateTime? fechaini, DateTime? fechafin, out int procResult);
        Task<List<ERP.Entities.Results.Contrato_Result>> GetContratoAsync(DateTime? fechaini, DateTime? fechafin);
        /// <summary>
        /// porcentaje is a decimal?, and clasedocs is a string between it and areadatosID.
        /// </summary>
        List<ERP.Entities.Results.CostosMalos_Result> GetCostosMalos(DateTime? fecha, decimal? porcentaje, string clasedocs, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CostosMalos_Result> GetCostosMalos(DateTime? fecha, decimal? porcentaje, string clasedocs, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CostosMalos_Result>> GetCostosMalosAsync(DateTime? fecha, decimal? porcentaje, string clasedocs, string areadatosID, string empresaID);
        /// <summary>
        /// The three CRM calls take no empresaID or areadatosID. palabrabusc comes first here but
        /// last in GetCRMIncidencias. clienteID there and in GetCRMTagsdefIncid is an int?, while
        /// the sales calls take clienteID as a string.
        /// </summary>
        List<ERP.Entities.Results.CRMFaqs_Result> GetCRMFaqs(string palabrabusc, int? faqID, string vistaEstado, string vistaEstadoExclu, string tagsdefc);
        List<ERP.Entities.Results.CRMFaqs_Result> GetCRMFaqs(string palabrabusc, int? faqID, string vistaEstado, string vistaEstadoExclu, string tagsdefc, out int procResult);
        Task<List<ERP.Entities.Results.CRMFaqs_Result>> GetCRMFaqsAsync(string palabrabusc, int? faqID, string vistaEstado, string vistaEstadoExclu, string tagsdefc);
        List<ERP.Entities.Results.CRMIncidencias_Result> GetCRMIncidencias(int? incidenciaID, int? clienteID, string vistaEstado, string vistaEstadoExclu, string tagsdefc, string palabrabusc);
        List<ERP.Entities.Results.CRMIncidencias_Result> GetCRMIncidencias(int? incidenciaID, int? clienteID, string vistaEstado, string vistaEstadoExclu, string tagsdefc, string palabrabusc, out int procResult);
        Task<List<ERP.Entities.Results.CRMIncidencias_Result>> GetCRMIncidenciasAsync(int? incidenciaID, int? clienteID, string vistaEstado, string vistaEstadoExclu, string tagsdefc, string palabrabusc);
        List<ERP.Entities.Results.CRMTagsdefIncid_Result> GetCRMTagsdefIncid(string incidEstadoExclu, int? clienteID);
        List<ERP.Entities.Results.CRMTagsdefIncid_Result> GetCRMTagsdefIncid(string incidEstadoExclu, int? clienteID, out int procResult);
        Task<List<ERP.Entities.Results.CRMTagsdefIncid_Result>> GetCRMTagsdefIncidAsync(string incidEstadoExclu, int? clienteID);
        /// <summary>
        /// Takes a single int? taxocomponenteID and no company filter.
        /// </summary>
        List<ERP.Entities.Results.CuentaMapNifPvt_Result> GetCuentaMapNifPvt(int? taxocomponenteID);
        List<ERP.Entities.Results.CuentaMapNifPvt_Result> GetCuentaMapNifPvt(int? taxocomponenteID, out int procResult);
        Task<List<ERP.Entities.Results.CuentaMapNifPvt_Result>> GetCuentaMapNifPvtAsync(int? taxocomponenteID);
        /// <summary>
        /// Long runs of same-typed inputs: p1 to p4 and pn are adjacent int? values, ordenar to
        /// ordenar4 are four adjacent strings, and vrsaldo1/vrsaldo2 and vrporce1/vrporce2 are
        /// decimal? pairs. camp1 to camp3 are strings here, and consolidado follows empresaID.
        /// </summary>
        List<ERP.Entities.Results.CxCCarteraEstandar_Result> GetCxCCarteraEstandar(string camp1, string camp2, string camp3, DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string ccostos, bool? edadFact, int? p1, int? p2, int? p3, int? p4, int? pn, string zonas, string ciudades, string barrios, string clientes, string vendedores, string cobradores, int? diasp, int? diash, bool? vencidas, bool? novencidas, string tipolike, DateTime? fComp1D, DateTime? fComp2D, string gruposter, DateTime? fVenci1D, DateTime? fVenci2D, string dptos, string fpagos, string ordenar, string ordenar2, string ordenar3, string ordenar4, int? cxcp, decimal? pite, int? diasm, bool? itex, bool? verantici, bool? vercuotas, decimal? vrsaldo1, decimal? vrsaldo2, decimal? vrporce1, decimal? vrporce2, string areadatosID, string empresaID, bool? consolidado);
        List<ERP.Entities.Results.CxCCarteraEstandar_Result> GetCxCCarteraEstandar(string camp1, string camp2, string camp3, DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string ccostos, bool? edadFact, int? p1, int? p2, int? p3, int? p4, int? pn, string zonas, string ciudades, string barrios, string clientes, string vendedores, string cobradores, int? diasp, int? diash, bool? vencidas, bool? novencidas, string tipolike, DateTime? fComp1D, DateTime? fComp2D, string gruposter, DateTime? fVenci1D, DateTime? fVenci2D, string dptos, string fpagos, string ordenar, string ordenar2, string ordenar3, string ordenar4, int? cxcp, decimal? pite, int? diasm, bool? itex, bool? verantici, bool? vercuotas, decimal? vrsaldo1, decimal? vrsaldo2, decimal? vrporce1, decimal? vrporce2, string areadatosID, string empresaID, bool? consolidado, out int procResult);
        Task<List<ERP.Entities.Results.CxCCarteraEstandar_Result>> GetCxCCarteraEstandarAsync(string camp1, string camp2, string camp3, DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string ccostos, bool? edadFact, int? p1, int? p2, int? p3, int? p4, int? pn, string zonas, string ciudades, string barrios, string clientes, string vendedores, string cobradores, int? diasp, int? diash, bool? vencidas, bool? novencidas, string tipolike, DateTime? fComp1D, DateTime? fComp2D, string gruposter, DateTime? fVenci1D, DateTime? fVenci2D, string dptos, string fpagos, string ordenar, string ordenar2, string ordenar3, string ordenar4, int? cxcp, decimal? pite, int? diasm, bool? itex, bool? verantici, bool? vercuotas, decimal? vrsaldo1, decimal? vrsaldo2, decimal? vrporce1, decimal? vrporce2, string areadatosID, string empresaID, bool? consolidado);
        /// <summary>
        /// ccostos comes before cuentas here, the reverse of the cuentas, terceros, ccostos order
        /// in GetSaldosCtas. vendedorID is a single string before documentos.
        /// </summary>
        List<ERP.Entities.Results.CxCComi_Result> GetCxCComi(DateTime? perini, DateTime? perfin, string ccostos, string cuentas, string vendedorID, string documentos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.CxCComi_Result> GetCxCComi(DateTime? perini, DateTime? perfin, string ccostos, string cuentas, string vendedorID, string documentos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.CxCComi_Result>> GetCxCComiAsync(DateTime? perini, DateTime? perfin, string ccostos, string cuentas, string vendedorID, string documentos, string areadatosID, string empresaID);
        /// <summary>
        /// Close to GetCxCCarteraEstandar, but without camp1 to camp3, zonas, ciudades, barrios,
        /// cobradores, tipolike, gruposter, dptos, fpagos and the ordenar strings. consolidado
        /// comes before areadatosID and empresaID here, and verCCostos is last, so a positional
        /// call cannot be copied between the two.
        /// </summary>
        List<ERP.Entities.Results.CxCX_Result> GetCxCX(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string ccostos, bool? edadFact, int? p1, int? p2, int? p3, int? p4, int? pn, string clientes, string vendedores, int? diasp, int? diash, bool? vencidas, bool? novencidas, DateTime? fComp1D, DateTime? fComp2D, DateTime? fVenci1D, DateTime? fVenci2D, int? cxcp, decimal? pite, int? diasm, bool? itex, bool? verantici, bool? vercuotas, decimal? vrsaldo1, decimal? vrsaldo2, decimal? vrporce1, decimal? vrporce2, bool? consolidado, string areadatosID, string empresaID, bool? verCCostos);
        List<ERP.Entities.Results.CxCX_Result> GetCxCX(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string ccostos, bool? edadFact, int? p1, int? p2, int? p3, int? p4, int? pn, string clientes, string vendedores, int? diasp, int? diash, bool? vencidas, bool? novencidas, DateTime? fComp1D, DateTime? fComp2D, DateTime? fVenci1D, DateTime? fVenci2D, int? cxcp, decimal? pite, int? diasm, bool? itex, bool? verantici, bool? vercuotas, decimal? vrsaldo1, decimal? vrsaldo2, decimal? vrporce1, decimal? vrporce2, bool? consolidado, string areadatosID, string empresaID, bool? verCCostos, out int procResult);
        Task<List<ERP.Entities.Results.CxCX_Result>> GetCxCXAsync(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string ccostos, bool? edadFact, int? p1, int? p2, int? p3, int? p4, int? pn, string clientes, string vendedores, int? diasp, int? diash, bool? vencidas, bool? novencidas, DateTime? fComp1D, DateTime? fComp2D, DateTime? fVenci1D, DateTime? fVenci2D, int? cxcp, decimal? pite, int? diasm, bool? itex, bool? verantici, bool? vercuotas, decimal? vrsaldo1, decimal? vrsaldo2, decimal? vrporce1, decimal? vrporce2, bool? consolidado, string areadatosID, string empresaID, bool? verCCostos);
        /// <summary>
        /// Takes the GetInfRiesgoDet list unchanged and adds verantici at the end, so an
        /// InfRiesgoDet argument set plus one flag fits here. per1, per2 and fechaedad are further
        /// dates alongside perini and perfin, making five DateTime? inputs.
        /// </summary>
        List<ERP.Entities.Results.DataCredito_Result> GetDataCredito(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID, bool? verantici);
        List<ERP.Entities.Results.DataCredito_Result> GetDataCredito(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID, bool? verantici, out int procResult);
        Task<List<ERP.Entities.Results.DataCredito_Result>> GetDataCreditoAsync(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID, bool? verantici);
        /// <summary>
        /// areadatosID comes first and there is no empresaID. grupoActivoID and ubicacionID are
        /// int?, while activoID is a string.
        /// </summary>
        List<ERP.Entities.Results.DepreciacionActivosFijos_Result> GetDepreciacionActivosFijos(string areadatosID, string activoID, int? grupoActivoID, int? ubicacionID);
        List<ERP.Entities.Results.DepreciacionActivosFijos_Result> GetDepreciacionActivosFijos(string areadatosID, string activoID, int? grupoActivoID, int? ubicacionID, out int procResult);
        Task<List<ERP.Entities.Results.DepreciacionActivosFijos_Result>> GetDepreciacionActivosFijosAsync(string areadatosID, string activoID, int? grupoActivoID, int? ubicacionID);
        /// <summary>
        /// areadatosID sits in the middle, after articuloID, rather than next to empresaID. piva is
        /// a decimal? and resumido a bool?, just before the final empresaID.
        /// </summary>
        List<ERP.Entities.Results.DescuentosDetallados_Result> GetDescuentosDetallados(DateTime? perini, DateTime? perfin, string zonaID, string ciudadID, string articuloID, string areadatosID, string bodegaID, string refprovee, string clienteID, string vendedorID, string cobradorID, string gruposter, string ccostoID, string grupoID, string lineaID, string marcaID, string proveedorID, decimal? piva, bool? resumido, string empresaID);
        List<ERP.Entities.Results.DescuentosDetallados_Result> GetDescuentosDetallados(DateTime? perini, DateTime? perfin, string zonaID, string ciudadID, string articuloID, string areadatosID, string bodegaID, string refprovee, string clienteID, string vendedorID, string cobradorID, string gruposter, string ccostoID, string grupoID, string lineaID, string marcaID, string proveedorID, decimal? piva, bool? resumido, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.DescuentosDetallados_Result>> GetDescuentosDetalladosAsync(DateTime? perini, DateTime? perfin, string zonaID, string ciudadID, string articuloID, string areadatosID, string bodegaID, string refprovee, string clienteID, string vendedorID, string cobradorID, string gruposter, string ccostoID, string grupoID, string lineaID, string marcaID, string proveedorID, decimal? piva, bool? resumido, string empresaID);
        /// <summary>
        /// GetItems takes this list without areadatosID.
        /// </summary>
        List<ERP.Entities.Results.Documentos_Result> GetDocumentos(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.Documentos_Result> GetDocumentos(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.Documentos_Result>> GetDocumentosAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string areadatosID, string empresaID);
        /// <summary>
        /// presentacion is an int? among a run of bool? flags, and tipodocID is a string right
        /// before areadatosID. espos appears earlier here than in GetListadoArticulos.
        /// </summary>
        List<ERP.Entities.Results.ExamInvenX_Result> GetExamInvenX(DateTime? perini, DateTime? perfin, string lineaID, string grupoID, string grupoterID, string articuloID, string proveedorID, string bodegaID, string marcaID, string tarivaID, bool? inactivos, string listprecioID, bool? espos, bool? porBodega, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? precioPromedio, bool? costopromedio, int? presentacion, string tipodocID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ExamInvenX_Result> GetExamInvenX(DateTime? perini, DateTime? perfin, string lineaID, string grupoID, string grupoterID, string articuloID, string proveedorID, string bodegaID, string marcaID, string tarivaID, bool? inactivos, string listprecioID, bool? espos, bool? porBodega, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? precioPromedio, bool? costopromedio, int? presentacion, string tipodocID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ExamInvenX_Result>> GetExamInvenXAsync(DateTime? perini, DateTime? perfin, string lineaID, string grupoID, string grupoterID, string articuloID, string proveedorID, string bodegaID, string marcaID, string tarivaID, bool? inactivos, string listprecioID, bool? espos, bool? porBodega, bool? impoconsimple, bool? porcerenta, bool? saldosCero, bool? precioPromedio, bool? costopromedio, int? presentacion, string tipodocID, string areadatosID, string empresaID);
        /// <summary>
        /// GetExogenaDIANmovSaldos takes this list without areadatosID and the trailing
        /// verTipoYClasedoc, ending at empresaID. cuantiasMenores is a decimal? between the two
        /// exclusion flags and formato.
        /// </summary>
        List<ERP.Entities.Results.ExogenaDIANmov_Result> GetExogenaDIANmov(DateTime? perini, DateTime? perfin, string tipodocs, string documentos, string cuentas, bool? noDian, string nitDIAN, bool? excluirTipoDocs, bool? excluirDocumentos, decimal? cuantiasMenores, string formato, string terceroID, bool? resumenCuentas, string areadatosID, string empresaID, bool? verTipoYClasedoc);
        List<ERP.Entities.Results.ExogenaDIANmov_Result> GetExogenaDIANmov(DateTime? perini, DateTime? perfin, string tipodocs, string documentos, string cuentas, bool? noDian, string nitDIAN, bool? excluirTipoDocs, bool? excluirDocumentos, decimal? cuantiasMenores, string formato, string terceroID, bool? resumenCuentas, string areadatosID, string empresaID, bool? verTipoYClasedoc, out int procResult);
        Task<List<ERP.Entities.Results.ExogenaDIANmov_Result>> GetExogenaDIANmovAsync(DateTime? perini, DateTime? perfin, string tipodocs, string documentos, string cuentas, bool? noDian, string nitDIAN, bool? excluirTipoDocs, bool? excluirDocumentos, decimal? cuantiasMenores, string formato, string terceroID, bool? resumenCuentas, string areadatosID, string empresaID, bool? verTipoYClasedoc);
        List<ERP.Entities.Results.ExogenaDIANmovSaldos_Result> GetExogenaDIANmovSaldos(DateTime? perini, DateTime? perfin, string tipodocs, string documentos, string cuentas, bool? noDian, string nitDIAN, bool? excluirTipoDocs, bool? excluirDocumentos, decimal? cuantiasMenores, string formato, string terceroID, bool? resumenCuentas, string empresaID);
        List<ERP.Entities.Results.ExogenaDIANmovSaldos_Result> GetExogenaDIANmovSaldos(DateTime? perini, DateTime? perfin, string tipodocs, string documentos, string cuentas, bool? noDian, string nitDIAN, bool? excluirTipoDocs, bool? excluirDocumentos, decimal? cuantiasMenores, string formato, string terceroID, bool? resumenCuentas, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ExogenaDIANmovSaldos_Result>> GetExogenaDIANmovSaldosAsync(DateTime? perini, DateTime? perfin, string tipodocs, string documentos, string cuentas, bool? noDian, string nitDIAN, bool? excluirTipoDocs, bool? excluirDocumentos, decimal? cuantiasMenores, string formato, string terceroID, bool? resumenCuentas, string empresaID);
        /// <summary>
        /// The warehouse parameter is spelled bodegaid here, so a named argument written as
        /// bodegaID will not compile against it.
        /// </summary>
        List<ERP.Entities.Results.ExtractoBodega_Result> GetExtractoBodega(DateTime? perini, DateTime? perfin, string bodegaid, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ExtractoBodega_Result> GetExtractoBodega(DateTime? perini, DateTime? perfin, string bodegaid, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ExtractoBodega_Result>> GetExtractoBodegaAsync(DateTime? perini, DateTime? perfin, string bodegaid, string areadatosID, string empresaID);
        /// <summary>
        /// Takes a single int? docID and no company filter.
        /// </summary>
        List<ERP.Entities.Results.Flujodoc_Result> GetFlujodoc(int? docID);
        List<ERP.Entities.Results.Flujodoc_Result> GetFlujodoc(int? docID, out int procResult);
        Task<List<ERP.Entities.Results.Flujodoc_Result>> GetFlujodocAsync(int? docID);
        /// <summary>
        /// GetInfCxc2 shares most parameter names but not their order. It inserts p1 to p5 after
        /// documentos, moves vencidas, novencidas, vercuota, dias and tipolike ahead of
        /// areadatosID, and puts vercarterasuc after empresaID. Positional calls therefore do not
        /// carry over; both lists end with diasp, diash, fVenci1D and fVenci2D.
        /// </summary>
        List<ERP.Entities.Results.InfCxc_Result> GetInfCxc(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, string tipolike, int? dias, bool? vercarterasuc, bool? vencidas, bool? novencidas, bool? vercuota, string areadatosID, string empresaID, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D);
        List<ERP.Entities.Results.InfCxc_Result> GetInfCxc(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, string tipolike, int? dias, bool? vercarterasuc, bool? vencidas, bool? novencidas, bool? vercuota, string areadatosID, string empresaID, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D, out int procResult);
        Task<List<ERP.Entities.Results.InfCxc_Result>> GetInfCxcAsync(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, string tipolike, int? dias, bool? vercarterasuc, bool? vencidas, bool? novencidas, bool? vercuota, string areadatosID, string empresaID, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D);
        List<ERP.Entities.Results.InfCxc2_Result> GetInfCxc2(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, int? p1, int? p2, int? p3, int? p4, int? p5, bool? vencidas, bool? novencidas, bool? vercuota, int? dias, string tipolike, string areadatosID, string empresaID, bool? vercarterasuc, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D);
        List<ERP.Entities.Results.InfCxc2_Result> GetInfCxc2(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, int? p1, int? p2, int? p3, int? p4, int? p5, bool? vencidas, bool? novencidas, bool? vercuota, int? dias, string tipolike, string areadatosID, string empresaID, bool? vercarterasuc, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D, out int procResult);
        Task<List<ERP.Entities.Results.InfCxc2_Result>> GetInfCxc2Async(DateTime? perini, DateTime? perfin, string cuentas, string terceros, string ccostos, string ciudades, string documentos, int? p1, int? p2, int? p3, int? p4, int? p5, bool? vencidas, bool? novencidas, bool? vercuota, int? dias, string tipolike, string areadatosID, string empresaID, bool? vercarterasuc, int? diasp, int? diash, DateTime? fVenci1D, DateTime? fVenci2D);
        /// <summary>
        /// metaID, an int?, is the first argument, ahead of the dates.
        /// </summary>
        List<ERP.Entities.Results.InfMetas_Result> GetInfMetas(int? metaID, DateTime? perini, DateTime? perfin, string vendedorID, string empresaID);
        List<ERP.Entities.Results.InfMetas_Result> GetInfMetas(int? metaID, DateTime? perini, DateTime? perfin, string vendedorID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InfMetas_Result>> GetInfMetasAsync(int? metaID, DateTime? perini, DateTime? perfin, string vendedorID, string empresaID);
        List<ERP.Entities.Results.InfoComprasLantarix_Result> GetInfoComprasLantarix(DateTime? perini, DateTime? perfin, string marcaID, string empresaID);
        List<ERP.Entities.Results.InfoComprasLantarix_Result> GetInfoComprasLantarix(DateTime? perini, DateTime? perfin, string marcaID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InfoComprasLantarix_Result>> GetInfoComprasLantarixAsync(DateTime? perini, DateTime? perfin, string marcaID, string empresaID);
        List<ERP.Entities.Results.InfoVentasLantarix_Result> GetInfoVentasLantarix(DateTime? perini, DateTime? perfin, string marcaID, string vendeID, string empresaID);
        List<ERP.Entities.Results.InfoVentasLantarix_Result> GetInfoVentasLantarix(DateTime? perini, DateTime? perfin, string marcaID, string vendeID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InfoVentasLantarix_Result>> GetInfoVentasLantarixAsync(DateTime? perini, DateTime? perfin, string marcaID, string vendeID, string empresaID);
        List<ERP.Entities.Results.InfPromociones_Result> GetInfPromociones(bool? soloActivas, string empresaID);
        List<ERP.Entities.Results.InfPromociones_Result> GetInfPromociones(bool? soloActivas, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InfPromociones_Result>> GetInfPromocionesAsync(bool? soloActivas, string empresaID);
        List<ERP.Entities.Results.InfRiesgoDet_Result> GetInfRiesgoDet(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID);
        List<ERP.Entities.Results.InfRiesgoDet_Result> GetInfRiesgoDet(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InfRiesgoDet_Result>> GetInfRiesgoDetAsync(DateTime? perini, DateTime? perfin, string cuentas, DateTime? per1, DateTime? per2, DateTime? fechaedad, bool? vencida, bool? nvencida, int? diasp, int? diash, int? riesgoID, int? milaje, bool? incluirCodeudor, string areadatosID, string empresaID);
        List<ERP.Entities.Results.InfTrasladosBodega_Result> GetInfTrasladosBodega(DateTime? perini, DateTime? perfin, string articuloID, string tipodocID, string bodegaID, string lineaID, string grupoID, string marcaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.InfTrasladosBodega_Result> GetInfTrasladosBodega(DateTime? perini, DateTime? perfin, string articuloID, string tipodocID, string bodegaID, string lineaID, string grupoID, string marcaID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InfTrasladosBodega_Result>> GetInfTrasladosBodegaAsync(DateTime? perini, DateTime? perfin, string articuloID, string tipodocID, string bodegaID, string lineaID, string grupoID, string marcaID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.InfVentasxArticulo_Result> GetInfVentasxArticulo(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.InfVentasxArticulo_Result> GetInfVentasxArticulo(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InfVentasxArticulo_Result>> GetInfVentasxArticuloAsync(DateTime? perini, DateTime? perfin, string articuloID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.Invenfis_Result> GetInvenfis(string empresaID);
        List<ERP.Entities.Results.Invenfis_Result> GetInvenfis(string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.Invenfis_Result>> GetInvenfisAsync(string empresaID);
        /// <summary>
        /// empresaID is an int? here, as in GetTablaCostos, while the other methods here take
        /// empresaID as a string.
        /// </summary>
        List<ERP.Entities.Results.InventariosSeparados_Result> GetInventariosSeparados(bool? soloCantidadesMayoresACero, int? empresaID);
        List<ERP.Entities.Results.InventariosSeparados_Result> GetInventariosSeparados(bool? soloCantidadesMayoresACero, int? empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InventariosSeparados_Result>> GetInventariosSeparadosAsync(bool? soloCantidadesMayoresACero, int? empresaID);
        List<ERP.Entities.Results.InventCostoPromedioArticulo_Result> GetInventCostoPromedioArticulo(DateTime? fecha, string articuloID, string empresaID);
        List<ERP.Entities.Results.InventCostoPromedioArticulo_Result> GetInventCostoPromedioArticulo(DateTime? fecha, string articuloID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InventCostoPromedioArticulo_Result>> GetInventCostoPromedioArticuloAsync(DateTime? fecha, string articuloID, string empresaID);
        /// <summary>
        /// bodegaID comes before articuloID, the reverse of GetSaldosArtBod, and there is no
        /// areadatosID.
        /// </summary>
        List<ERP.Entities.Results.InventSaldosInventario_Result> GetInventSaldosInventario(DateTime? fechahasta, string bodegaID, string articuloID, string empresaID);
        List<ERP.Entities.Results.InventSaldosInventario_Result> GetInventSaldosInventario(DateTime? fechahasta, string bodegaID, string articuloID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.InventSaldosInventario_Result>> GetInventSaldosInventarioAsync(DateTime? fechahasta, string bodegaID, string articuloID, string empresaID);
        /// <summary>
        /// ctadesde and ctahasta are adjacent strings. GetLibroAuxiliarCuentas spells its similar
        /// pair ctadesdeID and ctahastaID.
        /// </summary>
        List<ERP.Entities.Results.Itcontab2_Result> GetItcontab2(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string ctadesde, string ctahasta, string empresaID);
        List<ERP.Entities.Results.Itcontab2_Result> GetItcontab2(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string ctadesde, string ctahasta, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.Itcontab2_Result>> GetItcontab2Async(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string ctadesde, string ctahasta, string empresaID);
        List<ERP.Entities.Results.Items_Result> GetItems(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string empresaID);
        List<ERP.Entities.Results.Items_Result> GetItems(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.Items_Result>> GetItemsAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocID, string empresaID);
        /// <summary>
        /// contratos comes before the dates and there is no empresaID. GetSaldoprestacionsocialList
        /// takes the identical list.
        /// </summary>
        List<ERP.Entities.Results.ItprestacionsocialList_Result> GetItprestacionsocialList(string contratos, DateTime? perini, DateTime? perfin);
        List<ERP.Entities.Results.ItprestacionsocialList_Result> GetItprestacionsocialList(string contratos, DateTime? perini, DateTime? perfin, out int procResult);
        Task<List<ERP.Entities.Results.ItprestacionsocialList_Result>> GetItprestacionsocialListAsync(string contratos, DateTime? perini, DateTime? perfin);
        /// <summary>
        /// periodoExcluirIds is a bool? here, and consolidado comes before empresaID.
        /// GetMovimientoContable has the same inputs without the ctadesdeID/ctahastaID pair, and
        /// adds movCuentaID and three flags after empresaID.
        /// </summary>
        List<ERP.Entities.Results.LibroAuxiliarCuentas_Result> GetLibroAuxiliarCuentas(DateTime? perini, DateTime? perfin, string terceroID, string ctadesdeID, string ctahastaID, string tipoctasexte, bool? periodoExcluirIds, string areadatosID, bool? consolidado, string empresaID);
        List<ERP.Entities.Results.LibroAuxiliarCuentas_Result> GetLibroAuxiliarCuentas(DateTime? perini, DateTime? perfin, string terceroID, string ctadesdeID, string ctahastaID, string tipoctasexte, bool? periodoExcluirIds, string areadatosID, bool? consolidado, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.LibroAuxiliarCuentas_Result>> GetLibroAuxiliarCuentasAsync(DateTime? perini, DateTime? perfin, string terceroID, string ctadesdeID, string ctahastaID, string tipoctasexte, bool? periodoExcluirIds, string areadatosID, bool? consolidado, string empresaID);
        /// <summary>
        /// cuentas is first, ahead of the single date perfin, with ccostoID and terceroID before
        /// areadatosID.
        /// </summary>
        List<ERP.Entities.Results.LiquidarTerceros_Result> GetLiquidarTerceros(string cuentas, DateTime? perfin, string ccostoID, string terceroID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.LiquidarTerceros_Result> GetLiquidarTerceros(string cuentas, DateTime? perfin, string ccostoID, string terceroID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.LiquidarTerceros_Result>> GetLiquidarTercerosAsync(string cuentas, DateTime? perfin, string ccostoID, string terceroID, string areadatosID, string empresaID);
        /// <summary>
        /// Takes no empresaID. causalDevolID is an int? after articuloID, and the dates are named
        /// fechaIni and fechaFin.
        /// </summary>
        List<ERP.Entities.Results.ListadoDevolucionesItart_Result> GetListadoDevolucionesItart(DateTime? fechaIni, DateTime? fechaFin, string articuloID, int? causalDevolID);
        List<ERP.Entities.Results.ListadoDevolucionesItart_Result> GetListadoDevolucionesItart(DateTime? fechaIni, DateTime? fechaFin, string articuloID, int? causalDevolID, out int procResult);
        Task<List<ERP.Entities.Results.ListadoDevolucionesItart_Result>> GetListadoDevolucionesItartAsync(DateTime? fechaIni, DateTime? fechaFin, string articuloID, int? causalDevolID);
        /// <summary>
        /// agrupa is an int? here but a string in GetCierrePOSUsuarios and GetCierrePOSVentas.
        /// </summary>
        List<ERP.Entities.Results.ListadoPromociones_Result> GetListadoPromociones(DateTime? perini, DateTime? perfin, string clienteID, string vendedorID, string articuloID, string proveedorID, string marcaID, string lineaID, string grupoID, int? agrupa, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ListadoPromociones_Result> GetListadoPromociones(DateTime? perini, DateTime? perfin, string clienteID, string vendedorID, string articuloID, string proveedorID, string marcaID, string lineaID, string grupoID, int? agrupa, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ListadoPromociones_Result>> GetListadoPromocionesAsync(DateTime? perini, DateTime? perfin, string clienteID, string vendedorID, string articuloID, string proveedorID, string marcaID, string lineaID, string grupoID, int? agrupa, string areadatosID, string empresaID);
        /// <summary>
        /// Starts with a tercero string, then mixes bool? flags with the zonaID and ciudadID
        /// strings. empleados comes after ciudadID, and two more bool? flags follow empresaID.
        /// </summary>
        List<ERP.Entities.Results.LTer_Result> GetLTer(string tercero, string grupoterID, bool? activos, bool? clientes, bool? vendedores, bool? proveedores, bool? inactivos, string zonaID, string ciudadID, bool? empleados, string empresaID, bool? soloClientesConVendedorAsignado, bool? soloClientesSinVendedorAsignado);
        List<ERP.Entities.Results.LTer_Result> GetLTer(string tercero, string grupoterID, bool? activos, bool? clientes, bool? vendedores, bool? proveedores, bool? inactivos, string zonaID, string ciudadID, bool? empleados, string empresaID, bool? soloClientesConVendedorAsignado, bool? soloClientesSinVendedorAsignado, out int procResult);
        Task<List<ERP.Entities.Results.LTer_Result>> GetLTerAsync(string tercero, string grupoterID, bool? activos, bool? clientes, bool? vendedores, bool? proveedores, bool? inactivos, string zonaID, string ciudadID, bool? empleados, string empresaID, bool? soloClientesConVendedorAsignado, bool? soloClientesSinVendedorAsignado);
        List<ERP.Entities.Results.MovimientoContable_Result> GetMovimientoContable(DateTime? perini, DateTime? perfin, string terceroID, string tipoctasexte, bool? periodoExcluirIds, string areadatosID, bool? consolidado, string empresaID, string movCuentaID, bool? ocultarAnulados, bool? acumSalAnt, bool? acumSaldo);
        List<ERP.Entities.Results.MovimientoContable_Result> GetMovimientoContable(DateTime? perini, DateTime? perfin, string terceroID, string tipoctasexte, bool? periodoExcluirIds, string areadatosID, bool? consolidado, string empresaID, string movCuentaID, bool? ocultarAnulados, bool? acumSalAnt, bool? acumSaldo, out int procResult);
        Task<List<ERP.Entities.Results.MovimientoContable_Result>> GetMovimientoContableAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipoctasexte, bool? periodoExcluirIds, string areadatosID, bool? consolidado, string empresaID, string movCuentaID, bool? ocultarAnulados, bool? acumSalAnt, bool? acumSaldo);
        /// <summary>
        /// Returns a List of rows like the other calls rather than a single value, so callers must
        /// handle zero or several rows.
        /// </summary>
        List<ERP.Entities.Results.MovimientoCuentaTer_scalar_Result> GetMovimientoCuentaTer_scalar(DateTime? perini, DateTime? perfin, string cuentaID, string terceroID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.MovimientoCuentaTer_scalar_Result> GetMovimientoCuentaTer_scalar(DateTime? perini, DateTime? perfin, string cuentaID, string terceroID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.MovimientoCuentaTer_scalar_Result>> GetMovimientoCuentaTer_scalarAsync(DateTime? perini, DateTime? perfin, string cuentaID, string terceroID, string areadatosID, string empresaID);
        /// <summary>
        /// Takes four adjacent DateTime? inputs, perini/perfin and perinir/perfinr, so swapping a
        /// pair compiles.
        /// </summary>
        List<ERP.Entities.Results.NomiDirectorioContratos_Result> GetNomiDirectorioContratos(DateTime? perini, DateTime? perfin, DateTime? perinir, DateTime? perfinr, string nominas, string contrato, bool? soloretiros, string empresaID);
        List<ERP.Entities.Results.NomiDirectorioContratos_Result> GetNomiDirectorioContratos(DateTime? perini, DateTime? perfin, DateTime? perinir, DateTime? perfinr, string nominas, string contrato, bool? soloretiros, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.NomiDirectorioContratos_Result>> GetNomiDirectorioContratosAsync(DateTime? perini, DateTime? perfin, DateTime? perinir, DateTime? perfinr, string nominas, string contrato, bool? soloretiros, string empresaID);
        /// <summary>
        /// diasProyectados is a decimal?, contratoID an int?, and documentID a string.
        /// </summary>
        List<ERP.Entities.Results.NomiLiquidacionFinalAjuste_Result> GetNomiLiquidacionFinalAjuste(DateTime? perini, DateTime? perfin, int? contratoID, decimal? diasProyectados, string documentID, string empresaID);
        List<ERP.Entities.Results.NomiLiquidacionFinalAjuste_Result> GetNomiLiquidacionFinalAjuste(DateTime? perini, DateTime? perfin, int? contratoID, decimal? diasProyectados, string documentID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.NomiLiquidacionFinalAjuste_Result>> GetNomiLiquidacionFinalAjusteAsync(DateTime? perini, DateTime? perfin, int? contratoID, decimal? diasProyectados, string documentID, string empresaID);
        /// <summary>
        /// bancoID and soloEfectivo follow the contratos, nominas and comprobantes strings.
        /// </summary>
        List<ERP.Entities.Results.NomiOrdenPago_Result> GetNomiOrdenPago(string contratos, string nominas, string comprobantes, string bancoID, bool? soloEfectivo, string areadatosID, string empresaID);
        List<ERP.Entities.Results.NomiOrdenPago_Result> GetNomiOrdenPago(string contratos, string nominas, string comprobantes, string bancoID, bool? soloEfectivo, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.NomiOrdenPago_Result>> GetNomiOrdenPagoAsync(string contratos, string nominas, string comprobantes, string bancoID, bool? soloEfectivo, string areadatosID, string empresaID);
        /// <summary>
        /// GetPlanillaIntegrada takes the identical list, so the same arguments fit both calls.
        /// </summary>
        List<ERP.Entities.Results.NomiPlanillaResumen_Result> GetNomiPlanillaResumen(DateTime? perini, DateTime? perfin, string comprobantes, string areadatosID, string empresaID);
        List<ERP.Entities.Results.NomiPlanillaResumen_Result> GetNomiPlanillaResumen(DateTime? perini, DateTime? perfin, string comprobantes, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.NomiPlanillaResumen_Result>> GetNomiPlanillaResumenAsync(DateTime? perini, DateTime? perfin, string comprobantes, string areadatosID, string empresaID);
        /// <summary>
        /// cesantias, prima and vacaciones are three adjacent bool? flags after empresaID.
        /// </summary>
        List<ERP.Entities.Results.NomiPromediosDetalle_Result> GetNomiPromediosDetalle(DateTime? perini, DateTime? perfin, string contratos, string nominas, string conceptoID, string empresaID, bool? cesantias, bool? prima, bool? vacaciones);
        List<ERP.Entities.Results.NomiPromediosDetalle_Result> GetNomiPromediosDetalle(DateTime? perini, DateTime? perfin, string contratos, string nominas, string conceptoID, string empresaID, bool? cesantias, bool? prima, bool? vacaciones, out int procResult);
        Task<List<ERP.Entities.Results.NomiPromediosDetalle_Result>> GetNomiPromediosDetalleAsync(DateTime? perini, DateTime? perfin, string contratos, string nominas, string conceptoID, string empresaID, bool? cesantias, bool? prima, bool? vacaciones);
        /// <summary>
        /// All seven inputs are strings, so the compiler cannot catch any reordering.
        /// </summary>
        List<ERP.Entities.Results.NomiProvisiones_Result> GetNomiProvisiones(string comprobantes, string contratos, string nominas, string cuentas, string terceros, string fondos, string empresaID);
        List<ERP.Entities.Results.NomiProvisiones_Result> GetNomiProvisiones(string comprobantes, string contratos, string nominas, string cuentas, string terceros, string fondos, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.NomiProvisiones_Result>> GetNomiProvisionesAsync(string comprobantes, string contratos, string nominas, string cuentas, string terceros, string fondos, string empresaID);
        List<ERP.Entities.Results.NomiResuLiquidaNomina_Result> GetNomiResuLiquidaNomina();
        List<ERP.Entities.Results.NomiResuLiquidaNomina_Result> GetNomiResuLiquidaNomina(out int procResult);
        Task<List<ERP.Entities.Results.NomiResuLiquidaNomina_Result>> GetNomiResuLiquidaNominaAsync();
        /// <summary>
        /// ano, mes, mesesPromediar, contratofID and periodonomiID are five adjacent int? values,
        /// and any of them can be swapped without a compile error.
        /// </summary>
        List<ERP.Entities.Results.NomiSalarioBase_Result> GetNomiSalarioBase(int? ano, int? mes, int? mesesPromediar, int? contratofID, int? periodonomiID, string empresaID, bool? validarHorasMaximasxQuincenaOPeriodo);
        List<ERP.Entities.Results.NomiSalarioBase_Result> GetNomiSalarioBase(int? ano, int? mes, int? mesesPromediar, int? contratofID, int? periodonomiID, string empresaID, bool? validarHorasMaximasxQuincenaOPeriodo, out int procResult);
        Task<List<ERP.Entities.Results.NomiSalarioBase_Result>> GetNomiSalarioBaseAsync(int? ano, int? mes, int? mesesPromediar, int? contratofID, int? periodonomiID, string empresaID, bool? validarHorasMaximasxQuincenaOPeriodo);
        /// <summary>
        /// docID is a long?, while id, contratoID and docrelaID are int?. There is no empresaID.
        /// </summary>
        List<ERP.Entities.Results.NomiSaldoPrestamosDCEmpleados_Result> GetNomiSaldoPrestamosDCEmpleados(long? docID, int? id, int? contratoID, DateTime? fechaCorte, int? docrelaID);
        List<ERP.Entities.Results.NomiSaldoPrestamosDCEmpleados_Result> GetNomiSaldoPrestamosDCEmpleados(long? docID, int? id, int? contratoID, DateTime? fechaCorte, int? docrelaID, out int procResult);
        Task<List<ERP.Entities.Results.NomiSaldoPrestamosDCEmpleados_Result>> GetNomiSaldoPrestamosDCEmpleadosAsync(long? docID, int? id, int? contratoID, DateTime? fechaCorte, int? docrelaID);
        /// <summary>
        /// areadatosID sits after bodegaID, before the lineaID to proveedorID filters, and
        /// empresaID is last.
        /// </summary>
        List<ERP.Entities.Results.PedidoConAgotados_Result> GetPedidoConAgotados(DateTime? fechaIni, DateTime? fechaFin, string articuloID, string bodegaID, string areadatosID, string lineaID, string grupoID, string marcaID, string tarivaID, string proveedorID, bool? excluirNoAprobado, bool? soloAgotados, string empresaID);
        List<ERP.Entities.Results.PedidoConAgotados_Result> GetPedidoConAgotados(DateTime? fechaIni, DateTime? fechaFin, string articuloID, string bodegaID, string areadatosID, string lineaID, string grupoID, string marcaID, string tarivaID, string proveedorID, bool? excluirNoAprobado, bool? soloAgotados, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.PedidoConAgotados_Result>> GetPedidoConAgotadosAsync(DateTime? fechaIni, DateTime? fechaFin, string articuloID, string bodegaID, string areadatosID, string lineaID, string grupoID, string marcaID, string tarivaID, string proveedorID, bool? excluirNoAprobado, bool? soloAgotados, string empresaID);
        List<ERP.Entities.Results.PlanillaIntegrada_Result> GetPlanillaIntegrada(DateTime? perini, DateTime? perfin, string comprobantes, string areadatosID, string empresaID);
        List<ERP.Entities.Results.PlanillaIntegrada_Result> GetPlanillaIntegrada(DateTime? perini, DateTime? perfin, string comprobantes, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.PlanillaIntegrada_Result>> GetPlanillaIntegradaAsync(DateTime? perini, DateTime? perfin, string comprobantes, string areadatosID, string empresaID);
        /// <summary>
        /// The four dates are ordered perini, perini2, perfin, perfin2, not pair by pair, so both
        /// start dates come first. periodoExcluirIds is the trailing string.
        /// </summary>
        List<ERP.Entities.Results.PyGx_Result> GetPyGx(DateTime? perini, DateTime? perini2, DateTime? perfin, DateTime? perfin2, string modo, bool? parcial1, bool? parcial2, bool? porCCo, string ccostos, string titulo, bool? comparar, bool? verCuentas, bool? prueba, bool? nocierre, bool? incluirCCostoNull, string nivelcuenta, string areadatosID, string empresaID, bool? consolidado, string periodoExcluirIds);
        List<ERP.Entities.Results.PyGx_Result> GetPyGx(DateTime? perini, DateTime? perini2, DateTime? perfin, DateTime? perfin2, string modo, bool? parcial1, bool? parcial2, bool? porCCo, string ccostos, string titulo, bool? comparar, bool? verCuentas, bool? prueba, bool? nocierre, bool? incluirCCostoNull, string nivelcuenta, string areadatosID, string empresaID, bool? consolidado, string periodoExcluirIds, out int procResult);
        Task<List<ERP.Entities.Results.PyGx_Result>> GetPyGxAsync(DateTime? perini, DateTime? perini2, DateTime? perfin, DateTime? perfin2, string modo, bool? parcial1, bool? parcial2, bool? porCCo, string ccostos, string titulo, bool? comparar, bool? verCuentas, bool? prueba, bool? nocierre, bool? incluirCCostoNull, string nivelcuenta, string areadatosID, string empresaID, bool? consolidado, string periodoExcluirIds);
        /// <summary>
        /// metodo is an int? between areadatosID and empresaID, placed as in GetVentasComi.
        /// moraEntrega and moraVencimiento are adjacent bool? flags.
        /// </summary>
        List<ERP.Entities.Results.RecaudoComi_Result> GetRecaudoComi(DateTime? perini, DateTime? perfin, bool? parcial, bool? real, bool? calcomoND, int? tercomi, bool? moraEntrega, bool? moraVencimiento, string tipodocs, string fpagosvend, string vendedorID, string grupovendedorID, string terceros, string ccostos, string cuentas, string lineas, string areadatosID, int? metodo, string empresaID);
        List<ERP.Entities.Results.RecaudoComi_Result> GetRecaudoComi(DateTime? perini, DateTime? perfin, bool? parcial, bool? real, bool? calcomoND, int? tercomi, bool? moraEntrega, bool? moraVencimiento, string tipodocs, string fpagosvend, string vendedorID, string grupovendedorID, string terceros, string ccostos, string cuentas, string lineas, string areadatosID, int? metodo, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.RecaudoComi_Result>> GetRecaudoComiAsync(DateTime? perini, DateTime? perfin, bool? parcial, bool? real, bool? calcomoND, int? tercomi, bool? moraEntrega, bool? moraVencimiento, string tipodocs, string fpagosvend, string vendedorID, string grupovendedorID, string terceros, string ccostos, string cuentas, string lineas, string areadatosID, int? metodo, string empresaID);
        /// <summary>
        /// p1 to p3 are adjacent int? values. ciudad and zona are strings without the ID suffix
        /// used elsewhere.
        /// </summary>
        List<ERP.Entities.Results.RecaudoxEdades_Result> GetRecaudoxEdades(DateTime? perini, DateTime? perfin, int? p1, int? p2, int? p3, string vendedores, string cobradores, string ciudad, string zona, string areadatosID, string empresaID);
        List<ERP.Entities.Results.RecaudoxEdades_Result> GetRecaudoxEdades(DateTime? perini, DateTime? perfin, int? p1, int? p2, int? p3, string vendedores, string cobradores, string ciudad, string zona, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.RecaudoxEdades_Result>> GetRecaudoxEdadesAsync(DateTime? perini, DateTime? perfin, int? p1, int? p2, int? p3, string vendedores, string cobradores, string ciudad, string zona, string areadatosID, string empresaID);
        /// <summary>
        /// Uses areasdatos rather than areadatosID, as does GetRecordVentasCompactoGrupos.
        /// GetRecordVentasCompactoMovimiento uses areadatosID and a different order, so named
        /// arguments must follow each method's own spelling.
        /// </summary>
        List<ERP.Entities.Results.RecordVentasCompacto_Result> GetRecordVentasCompacto(DateTime? perini, DateTime? perfin, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoterID, string ccostoID, string areasdatos, string empresaID);
        List<ERP.Entities.Results.RecordVentasCompacto_Result> GetRecordVentasCompacto(DateTime? perini, DateTime? perfin, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoterID, string ccostoID, string areasdatos, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.RecordVentasCompacto_Result>> GetRecordVentasCompactoAsync(DateTime? perini, DateTime? perfin, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoterID, string ccostoID, string areasdatos, string empresaID);
        /// <summary>
        /// Compared with GetRecordVentasCompacto, this call adds vendedorID after the dates and
        /// grupoID after nomprov.
        /// </summary>
        List<ERP.Entities.Results.RecordVentasCompactoGrupos_Result> GetRecordVentasCompactoGrupos(DateTime? perini, DateTime? perfin, string vendedorID, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoID, string grupoterID, string ccostoID, string areasdatos, string empresaID);
        List<ERP.Entities.Results.RecordVentasCompactoGrupos_Result> GetRecordVentasCompactoGrupos(DateTime? perini, DateTime? perfin, string vendedorID, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoID, string grupoterID, string ccostoID, string areasdatos, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.RecordVentasCompactoGrupos_Result>> GetRecordVentasCompactoGruposAsync(DateTime? perini, DateTime? perfin, string vendedorID, string movimiento, bool? consolidado, string proveedorID, string nomprov, string grupoID, string grupoterID, string ccostoID, string areasdatos, string empresaID);
        /// <summary>
        /// movimiento comes before vendedorID here, but after it in GetRecordVentasCompactoGrupos,
        /// and consolidado is last.
        /// </summary>
        List<ERP.Entities.Results.RecordVentasCompactoMovimiento_Result> GetRecordVentasCompactoMovimiento(DateTime? perini, DateTime? perfin, string movimiento, string vendedorID, string proveedorID, string nomprov, string areadatosID, string empresaID, string grupoID, string grupoterID, string ccostoID, bool? verNombreComercial, bool? consolidado);
        List<ERP.Entities.Results.RecordVentasCompactoMovimiento_Result> GetRecordVentasCompactoMovimiento(DateTime? perini, DateTime? perfin, string movimiento, string vendedorID, string proveedorID, string nomprov, string areadatosID, string empresaID, string grupoID, string grupoterID, string ccostoID, bool? verNombreComercial, bool? consolidado, out int procResult);
        Task<List<ERP.Entities.Results.RecordVentasCompactoMovimiento_Result>> GetRecordVentasCompactoMovimientoAsync(DateTime? perini, DateTime? perfin, string movimiento, string vendedorID, string proveedorID, string nomprov, string areadatosID, string empresaID, string grupoID, string grupoterID, string ccostoID, bool? verNombreComercial, bool? consolidado);
        List<ERP.Entities.Results.RecordVentasDinamico_Result> GetRecordVentasDinamico(DateTime? perini, DateTime? perfin, bool? discri, string movimiento, string areadatosID, string empresaID, bool? verNombreComercial);
        List<ERP.Entities.Results.RecordVentasDinamico_Result> GetRecordVentasDinamico(DateTime? perini, DateTime? perfin, bool? discri, string movimiento, string areadatosID, string empresaID, bool? verNombreComercial, out int procResult);
        Task<List<ERP.Entities.Results.RecordVentasDinamico_Result>> GetRecordVentasDinamicoAsync(DateTime? perini, DateTime? perfin, bool? discri, string movimiento, string areadatosID, string empresaID, bool? verNombreComercial);
        /// <summary>
        /// areadatosID is first, and the dates are named fechaini and fechafin. vendedoresID is a
        /// single string.
        /// </summary>
        List<ERP.Entities.Results.RentabArt_Result> GetRentabArt(string areadatosID, DateTime? fechaini, DateTime? fechafin, string vendedoresID, string empresaID);
        List<ERP.Entities.Results.RentabArt_Result> GetRentabArt(string areadatosID, DateTime? fechaini, DateTime? fechafin, string vendedoresID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.RentabArt_Result>> GetRentabArtAsync(string areadatosID, DateTime? fechaini, DateTime? fechafin, string vendedoresID, string empresaID);
        /// <summary>
        /// GetResumenVentasWP and its Boni, Caja, Contab, Dto and Ivas forms take identical lists
        /// and differ only in the result type.
        /// </summary>
        List<ERP.Entities.Results.ResumenVentasWP_Result> GetResumenVentasWP(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWP_Result> GetResumenVentasWP(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ResumenVentasWP_Result>> GetResumenVentasWPAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPBoni_Result> GetResumenVentasWPBoni(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPBoni_Result> GetResumenVentasWPBoni(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ResumenVentasWPBoni_Result>> GetResumenVentasWPBoniAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPCaja_Result> GetResumenVentasWPCaja(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPCaja_Result> GetResumenVentasWPCaja(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ResumenVentasWPCaja_Result>> GetResumenVentasWPCajaAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPContab_Result> GetResumenVentasWPContab(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPContab_Result> GetResumenVentasWPContab(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ResumenVentasWPContab_Result>> GetResumenVentasWPContabAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPDto_Result> GetResumenVentasWPDto(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPDto_Result> GetResumenVentasWPDto(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ResumenVentasWPDto_Result>> GetResumenVentasWPDtoAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPIvas_Result> GetResumenVentasWPIvas(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        List<ERP.Entities.Results.ResumenVentasWPIvas_Result> GetResumenVentasWPIvas(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ResumenVentasWPIvas_Result>> GetResumenVentasWPIvasAsync(DateTime? perini, DateTime? perfin, string terceroID, string tipodocs, string vendedores, string areadatosID, string empresaID);
        /// <summary>
        /// Returns a bare int with no out or Task form, and takes no empresaID.
        /// </summary>
        int GetReteporceaplica(string terceroID, DateTime? fechaAplica);
        List<ERP.Entities.Results.RptDef_Result> GetRptDef(DateTime? perIni, DateTime? perFin, string empresaID);
        List<ERP.Entities.Results.RptDef_Result> GetRptDef(DateTime? perIni, DateTime? perFin, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.RptDef_Result>> GetRptDefAsync(DateTime? perIni, DateTime? perFin, string empresaID);
        /// <summary>
        /// Takes cuentas and documentos as single strings, with no date inputs.
        /// </summary>
        List<ERP.Entities.Results.SaldoDocumento_Result> GetSaldoDocumento(string cuentas, string documentos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldoDocumento_Result> GetSaldoDocumento(string cuentas, string documentos, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldoDocumento_Result>> GetSaldoDocumentoAsync(string cuentas, string documentos, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldoprestacionsocialList_Result> GetSaldoprestacionsocialList(string contratos, DateTime? perini, DateTime? perfin);
        List<ERP.Entities.Results.SaldoprestacionsocialList_Result> GetSaldoprestacionsocialList(string contratos, DateTime? perini, DateTime? perfin, out int procResult);
        Task<List<ERP.Entities.Results.SaldoprestacionsocialList_Result>> GetSaldoprestacionsocialListAsync(string contratos, DateTime? perini, DateTime? perfin);
        List<ERP.Entities.Results.SaldoPuntos_Result> GetSaldoPuntos(string terceros, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldoPuntos_Result> GetSaldoPuntos(string terceros, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldoPuntos_Result>> GetSaldoPuntosAsync(string terceros, string areadatosID, string empresaID);
        /// <summary>
        /// The Task form is named GetSaldosCXCP_TRMAsync. Unlike GetSaldosCXCP, this call takes no
        /// documentos, solosaldos or veranticipos inputs.
        /// </summary>
        List<ERP.Entities.Results.SaldosCXCP_TRM_Result> GetSaldosCXCP_TRM(DateTime? perIniD, DateTime? perFinD, string cuentas, string terceros, string ccostos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosCXCP_TRM_Result> GetSaldosCXCP_TRM(DateTime? perIniD, DateTime? perFinD, string cuentas, string terceros, string ccostos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldosCXCP_TRM_Result>> GetSaldosCXCP_TRMAsync(DateTime? perIniD, DateTime? perFinD, string cuentas, string terceros, string ccostos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosCXCPEmpleado_Result> GetSaldosCXCPEmpleado(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID);
        List<ERP.Entities.Results.SaldosCXCPEmpleado_Result> GetSaldosCXCPEmpleado(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldosCXCPEmpleado_Result>> GetSaldosCXCPEmpleadoAsync(DateTime? periniD, DateTime? perfinD, bool? historico, string cuentas, string terceros, string ccostos, string documentos, bool? solosaldos, int? cxcp, bool? vercarterasuc, string areadatosID, string empresaID);
        /// <summary>
        /// fecha is a single date, and cuentaID sits between bodegaID and grupoID.
        /// </summary>
        List<ERP.Entities.Results.SaldosInventariosParaCancelacionTotal_Result> GetSaldosInventariosParaCancelacionTotal(DateTime? fecha, string bodegaID, string cuentaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID);
        List<ERP.Entities.Results.SaldosInventariosParaCancelacionTotal_Result> GetSaldosInventariosParaCancelacionTotal(DateTime? fecha, string bodegaID, string cuentaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.SaldosInventariosParaCancelacionTotal_Result>> GetSaldosInventariosParaCancelacionTotalAsync(DateTime? fecha, string bodegaID, string cuentaID, string grupoID, string lineaID, string proveedorID, string marcaID, string areadatosID, bool? cantnegativas, bool? cantcerocosto, string empresaID);
        /// <summary>
        /// Four leading dates, perini, perfin, periniV and perfinV, are followed by the campo1,
        /// campo2 and ordenar strings and nine string filters from bodegaID to listprecioID. A run
        /// of bool? flags follows, broken only by the string valorinve. ubica is the final
        /// argument, after consolidado and valorizacionInventario.
        /// </summary>
        List<ERP.Entities.Results.SalinvX5V3_Result> GetSalinvX5V3(DateTime? perini, DateTime? perfin, DateTime? periniV, DateTime? perfinV, string campo1, string campo2, string ordenar, string bodegaID, string tarivaID, string lineaID, string articuloID, string marcaID, string grupoID, string proveedorID, string refprovee, string listprecioID, bool? saldosCero, string valorinve, bool? exsincant, bool? verrefprov, bool? ocusaldo, bool? ocucosto, bool? vermarca, bool? solocantnega, bool? solocostonega, bool? incluirinactivos, bool? vercodbar, bool? sumimpocon, bool? porcerenta, bool? costopromedio, bool? espos, bool? verpresentaciones, bool? versoloinactivos, string areadatosID, string empresaID, bool? consolidado, int? valorizacionInventario, string ubica);
        List<ERP.Entities.Results.SalinvX5V3_Result> GetSalinvX5V3(DateTime? perini, DateTime? perfin, DateTime? periniV, DateTime? perfinV, string campo1, string campo2, string ordenar, string bodegaID, string tarivaID, string lineaID, string articuloID, string marcaID, string grupoID, string proveedorID, string refprovee, string listprecioID, bool? saldosCero, string valorinve, bool? exsincant, bool? verrefprov, bool? ocusaldo, bool? ocucosto, bool? vermarca, bool? solocantnega, bool? solocostonega, bool? incluirinactivos, bool? vercodbar, bool? sumimpocon, bool? porcerenta, bool? costopromedio, bool? espos, bool? verpresentaciones, bool? versoloinactivos, string areadatosID, string empresaID, bool? consolidado, int? valorizacionInventario, string ubica, out int procResult);
        Task<List<ERP.Entities.Results.SalinvX5V3_Result>> GetSalinvX5V3Async(DateTime? perini, DateTime? perfin, DateTime? periniV, DateTime? perfinV, string campo1, string campo2, string ordenar, string bodegaID, string tarivaID, string lineaID, string articuloID, string marcaID, string grupoID, string proveedorID, string refprovee, string listprecioID, bool? saldosCero, string valorinve, bool? exsincant, bool? verrefprov, bool? ocusaldo, bool? ocucosto, bool? vermarca, bool? solocantnega, bool? solocostonega, bool? incluirinactivos, bool? vercodbar, bool? sumimpocon, bool? porcerenta, bool? costopromedio, bool? espos, bool? verpresentaciones, bool? versoloinactivos, string areadatosID, string empresaID, bool? consolidado, int? valorizacionInventario, string ubica);
        /// <summary>
        /// empresaID is an int? here, as in GetInventariosSeparados.
        /// </summary>
        List<ERP.Entities.Results.TablaCostos_Result> GetTablaCostos(DateTime? fechasaldo, int? empresaID);
        List<ERP.Entities.Results.TablaCostos_Result> GetTablaCostos(DateTime? fechasaldo, int? empresaID, out int procResult);
        Task<List<ERP.Entities.Results.TablaCostos_Result>> GetTablaCostosAsync(DateTime? fechasaldo, int? empresaID);
        List<ERP.Entities.Results.TiempolaboralGeneralPeriodo_Result> GetTiempolaboralGeneralPeriodo(DateTime? fechaini, DateTime? fechafin);
        List<ERP.Entities.Results.TiempolaboralGeneralPeriodo_Result> GetTiempolaboralGeneralPeriodo(DateTime? fechaini, DateTime? fechafin, out int procResult);
        Task<List<ERP.Entities.Results.TiempolaboralGeneralPeriodo_Result>> GetTiempolaboralGeneralPeriodoAsync(DateTime? fechaini, DateTime? fechafin);
        List<ERP.Entities.Results.UltCostoCompraPromedio_Result> GetUltCostoCompraPromedio(DateTime? periodo, string articuloID, string proveedorID, string areadatosID, string empresaID);
        List<ERP.Entities.Results.UltCostoCompraPromedio_Result> GetUltCostoCompraPromedio(DateTime? periodo, string articuloID, string proveedorID, string areadatosID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.UltCostoCompraPromedio_Result>> GetUltCostoCompraPromedioAsync(DateTime? periodo, string articuloID, string proveedorID, string areadatosID, string empresaID);
        /// <summary>
        /// GetVentappSeguimientoRutaDetalle names its dates perini and perfin instead of
        /// fechainicio and fechafin, and adds empresaID; this call takes no empresaID.
        /// </summary>
        List<ERP.Entities.Results.VentappSeguimientoRuta_Result> GetVentappSeguimientoRuta(DateTime? fechainicio, DateTime? fechafin, string vendedorID, string clienteID);
        List<ERP.Entities.Results.VentappSeguimientoRuta_Result> GetVentappSeguimientoRuta(DateTime? fechainicio, DateTime? fechafin, string vendedorID, string clienteID, out int procResult);
        Task<List<ERP.Entities.Results.VentappSeguimientoRuta_Result>> GetVentappSeguimientoRutaAsync(DateTime? fechainicio, DateTime? fechafin, string vendedorID, string clienteID);
        List<ERP.Entities.Results.VentappSeguimientoRutaDetalle_Result> GetVentappSeguimientoRutaDetalle(DateTime? perini, DateTime? perfin, string vendedorID, string clienteID, string empresaID);
        List<ERP.Entities.Results.VentappSeguimientoRutaDetalle_Result> GetVentappSeguimientoRutaDetalle(DateTime? perini, DateTime? perfin, string vendedorID, string clienteID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.VentappSeguimientoRutaDetalle_Result>> GetVentappSeguimientoRutaDetalleAsync(DateTime? perini, DateTime? perfin, string vendedorID, string clienteID, string empresaID);
        /// <summary>
        /// fpagos and fpagosvend are adjacent strings, and excluir is a bool? after lineas.
        /// </summary>
        List<ERP.Entities.Results.VentasComi_Result> GetVentasComi(DateTime? perini, DateTime? perfin, string tipodocs, string fpagos, string fpagosvend, string vendedores, string grupovendedorID, string lineas, bool? excluir, string areadatosID, int? metodo, string empresaID);
        List<ERP.Entities.Results.VentasComi_Result> GetVentasComi(DateTime? perini, DateTime? perfin, string tipodocs, string fpagos, string fpagosvend, string vendedores, string grupovendedorID, string lineas, bool? excluir, string areadatosID, int? metodo, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.VentasComi_Result>> GetVentasComiAsync(DateTime? perini, DateTime? perfin, string tipodocs, string fpagos, string fpagosvend, string vendedores, string grupovendedorID, string lineas, bool? excluir, string areadatosID, int? metodo, string empresaID);
        /// <summary>
        /// Four dates come first: perini, perfin, perini2, perfin3. A named call must use perfin3
        /// for the fourth date.
        /// </summary>
        List<ERP.Entities.Results.VentasSinCompra_Result> GetVentasSinCompra(DateTime? perini, DateTime? perfin, DateTime? perini2, DateTime? perfin3, string bodegaID, bool? discriDoc, bool? discriFecha, string articuloID, string empresaID);
        List<ERP.Entities.Results.VentasSinCompra_Result> GetVentasSinCompra(DateTime? perini, DateTime? perfin, DateTime? perini2, DateTime? perfin3, string bodegaID, bool? discriDoc, bool? discriFecha, string articuloID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.VentasSinCompra_Result>> GetVentasSinCompraAsync(DateTime? perini, DateTime? perfin, DateTime? perini2, DateTime? perfin3, string bodegaID, bool? discriDoc, bool? discriFecha, string articuloID, string empresaID);
        List<ERP.Entities.Results.ZonasVendedor_Result> GetZonasVendedor(string vendedorID, string empresaID);
        List<ERP.Entities.Results.ZonasVendedor_Result> GetZonasVendedor(string vendedorID, string empresaID, out int procResult);
        Task<List<ERP.Entities.Results.ZonasVendedor_Result>> GetZonasVendedorAsync(string vendedorID, string empresaID);
        #endregion
    }
    #endregion

}
