/*
 * Declares the Entity Framework Core context ERPContext, which maps the application's entity types
 * to database sets and is the object through which they are queried and saved. It has two
 * constructors: one takes typed options from the caller, such as those registered by AddDbContext,
 * and the other takes none and leaves provider setup to the context's own configuration. Each
 * public DbSet property names one entity type, from __trackentitiesdeleted through licencia in
 * case-insensitive alphabetical order. EF Core fills these properties when the base constructor
 * runs and registers each type in the model it builds on first use. Reads go through LINQ on a
 * set, while adds, updates and removals are held by the shared change tracker until SaveChanges
 * writes them.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using ERP.Constants;
using System.Data.Common;
using Fennetix.Common.Core;
using ERP.Entities;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {

        /// <summary>
        /// No options reach the base DbContext here, so no provider or connection string comes
        /// through this path; EF Core throws on the first query or save unless an OnConfiguring
        /// override supplies one. The base constructor still initializes every DbSet property, so
        /// the sets are non-null even before any database is reached.
        /// </summary>
        public ERPContext()
        {
        }

        /// <summary>
        /// DbContextOptions&lt;ERPContext&gt; ties the options to this context type, which is the
        /// form AddDbContext&lt;ERPContext&gt; registers. Passing them to base applies the
        /// provider, connection and any logging or interceptors the caller configured. One instance
        /// tracks entities for its whole lifetime and does not support concurrent operations, so
        /// parallel work needs separate instances.
        /// </summary>
        public ERPContext(DbContextOptions<ERPContext> options)
            : base(options)
        {
        }


        /// <summary>
        /// By EF Core convention each set maps to a table named after its property, so
        /// __trackentitiesdeleted and __VERSION are looked up under those exact names unless model
        /// configuration renames them. Every entity type needs a primary key, found by an Id or
        /// &lt;type&gt;Id property or set in configuration, or it must be marked keyless; otherwise
        /// building the model throws the first time the context is used.
        /// </summary>
        public DbSet<__trackentitiesdeleted> __trackentitiesdeleted { get; set; }
        public DbSet<__VERSION> __VERSION { get; set; }
        /// <summary>
        /// Sets are listed in case-insensitive alphabetical order, which is why AppVersion sits
        /// between amortiza and archivo. Declaration order does not change the mapping, so a new
        /// set works anywhere, but keeping the order keeps the list searchable.
        /// </summary>
        public DbSet<actiecon> actiecon { get; set; }
        public DbSet<actividad> actividad { get; set; }
        public DbSet<amordif> amordif { get; set; }
        public DbSet<amortiza> amortiza { get; set; }
        /// <summary>
        /// A PascalCase name such as AppVersion keeps its casing as the conventional table name;
        /// whether casing matters when the table is resolved depends on the database's identifier
        /// rules.
        /// </summary>
        public DbSet<AppVersion> AppVersion { get; set; }
        public DbSet<archivo> archivo { get; set; }
        public DbSet<areacosto> areacosto { get; set; }
        public DbSet<areadatos> areadatos { get; set; }
        public DbSet<artatributo> artatributo { get; set; }
        public DbSet<artcatalogo> artcatalogo { get; set; }
        public DbSet<artcolor> artcolor { get; set; }
        public DbSet<artconfiguracion> artconfiguracion { get; set; }
        public DbSet<artcostoarticulo> artcostoarticulo { get; set; }
        public DbSet<artdimvariantearticulo> artdimvariantearticulo { get; set; }
        public DbSet<artestilo> artestilo { get; set; }
        public DbSet<artgrupoctasvigencia> artgrupoctasvigencia { get; set; }
        public DbSet<artgrupodimalmacenamiento> artgrupodimalmacenamiento { get; set; }
        public DbSet<artgrupodimalmacenamientoarticulo> artgrupodimalmacenamientoarticulo { get; set; }
        public DbSet<artgrupodimalmacenamientoconfig> artgrupodimalmacenamientoconfig { get; set; }
        public DbSet<artgrupodimarticulo> artgrupodimarticulo { get; set; }
        public DbSet<artgrupodimarticuloarticulo> artgrupodimarticuloarticulo { get; set; }
        public DbSet<artgrupodimarticuloconfig> artgrupodimarticuloconfig { get; set; }
        public DbSet<artgrupodimseguimiento> artgrupodimseguimiento { get; set; }
        public DbSet<artgrupodimseguimientoarticulo> artgrupodimseguimientoarticulo { get; set; }
        public DbSet<artgrupodimseguimientoconfig> artgrupodimseguimientoconfig { get; set; }
        public DbSet<arthistocompra> arthistocompra { get; set; }
        /// <summary>
        /// Each property shares its entity type's name. C# still resolves type positions such as
        /// the generic argument to the type, while a plain value use of articulo inside this class
        /// binds to the property.
        /// </summary>
        public DbSet<articulo> articulo { get; set; }
        public DbSet<articuloarttag> articuloarttag { get; set; }
        public DbSet<articulobase> articulobase { get; set; }
        public DbSet<articulorelacion> articulorelacion { get; set; }
        public DbSet<articulotiporelacion> articulotiporelacion { get; set; }
        public DbSet<artkit> artkit { get; set; }
        public DbSet<artopcionesvalortipoatributo> artopcionesvalortipoatributo { get; set; }
        public DbSet<artsfavoritovend> artsfavoritovend { get; set; }
        public DbSet<artsmodelopre> artsmodelopre { get; set; }
        public DbSet<artspromo> artspromo { get; set; }
        public DbSet<arttag> arttag { get; set; }
        public DbSet<arttamano> arttamano { get; set; }
        public DbSet<arttipoatributo> arttipoatributo { get; set; }
        public DbSet<arttipocaducidad> arttipocaducidad { get; set; }
        public DbSet<arttipocatalogo> arttipocatalogo { get; set; }
        public DbSet<artvalor> artvalor { get; set; }
        public DbSet<artvaloratributoarticulobase> artvaloratributoarticulobase { get; set; }
        public DbSet<artvaloratributoarticulomaestro> artvaloratributoarticulomaestro { get; set; }
        public DbSet<artvalortexto> artvalortexto { get; set; }
        public DbSet<artvariantecombinacion> artvariantecombinacion { get; set; }
        public DbSet<atfaccesorioactivo> atfaccesorioactivo { get; set; }
        public DbSet<atfactivo> atfactivo { get; set; }
        public DbSet<atfctasperfilcontab> atfctasperfilcontab { get; set; }
        public DbSet<atffactorconsumo> atffactorconsumo { get; set; }
        public DbSet<atfgrupoactivo> atfgrupoactivo { get; set; }
        public DbSet<atfitfactorconsumo> atfitfactorconsumo { get; set; }
        public DbSet<atflibrodeprecia> atflibrodeprecia { get; set; }
        public DbSet<atflibrodepreciaactivo> atflibrodepreciaactivo { get; set; }
        public DbSet<atfperfilcontab> atfperfilcontab { get; set; }
        public DbSet<atfubicacionactivo> atfubicacionactivo { get; set; }
        public DbSet<barrio> barrio { get; set; }
        public DbSet<baseivadoc> baseivadoc { get; set; }
        public DbSet<bodega> bodega { get; set; }
        public DbSet<cajamenor> cajamenor { get; set; }
        public DbSet<cajapos> cajapos { get; set; }
        public DbSet<cambiosapp> cambiosapp { get; set; }
        public DbSet<campana> campana { get; set; }
        public DbSet<canalventa> canalventa { get; set; }
        public DbSet<cargo> cargo { get; set; }
        public DbSet<categoria> categoria { get; set; }
        public DbSet<categoriagasto> categoriagasto { get; set; }
        public DbSet<categoriaproyecto> categoriaproyecto { get; set; }
        public DbSet<causperdioportu> causperdioportu { get; set; }
        public DbSet<ccosto> ccosto { get; set; }
        public DbSet<cheque> cheque { get; set; }
        public DbSet<chequecausaldev> chequecausaldev { get; set; }
        public DbSet<ciudad> ciudad { get; set; }
        public DbSet<clasifidoc> clasifidoc { get; set; }
        public DbSet<cliente> cliente { get; set; }
        public DbSet<clientemarcavend> clientemarcavend { get; set; }
        public DbSet<cntactivirel> cntactivirel { get; set; }
        public DbSet<codbar> codbar { get; set; }
        public DbSet<coddian> coddian { get; set; }
        public DbSet<coddiancatalogonombrevalor> coddiancatalogonombrevalor { get; set; }
        public DbSet<coddianvalor> coddianvalor { get; set; }
        public DbSet<codeudor> codeudor { get; set; }
        public DbSet<codigos> codigos { get; set; }
        public DbSet<color> color { get; set; }
        /// <summary>
        /// CompanyInformation and Country follow the same convention as the lowercase sets; their
        /// PascalCase names become the table names exactly as written.
        /// </summary>
        public DbSet<CompanyInformation> CompanyInformation { get; set; }
        public DbSet<concepto> concepto { get; set; }
        public DbSet<conceptofijo> conceptofijo { get; set; }
        public DbSet<conceptonomina> conceptonomina { get; set; }
        public DbSet<conceptonov> conceptonov { get; set; }
        public DbSet<conceptoretecod> conceptoretecod { get; set; }
        public DbSet<conceptosporausentismo> conceptosporausentismo { get; set; }
        public DbSet<conciliabanco> conciliabanco { get; set; }
        public DbSet<condicionpromo> condicionpromo { get; set; }
        public DbSet<condipago> condipago { get; set; }
        public DbSet<consservicio> consservicio { get; set; }
        public DbSet<contacto> contacto { get; set; }
        public DbSet<contrato> contrato { get; set; }
        public DbSet<contratocop> contratocop { get; set; }
        public DbSet<copropiedad> copropiedad { get; set; }
        public DbSet<costeo_artstmp> costeo_artstmp { get; set; }
        public DbSet<costeo_seguimiento> costeo_seguimiento { get; set; }
        /// <summary>
        /// costeoTmp and costeo_artstmp keep their mixed casing and underscore in the conventional
        /// table name. Renaming a property therefore renames the expected table, so a rename needs
        /// either matching configuration or a matching change to the schema.
        /// </summary>
        public DbSet<costeoTmp> costeoTmp { get; set; }
        public DbSet<costoart> costoart { get; set; }
        public DbSet<Country> Country { get; set; }
        public DbSet<crmactivirel> crmactivirel { get; set; }
        public DbSet<crmentidad> crmentidad { get; set; }
        public DbSet<ctaimpuesto> ctaimpuesto { get; set; }
        public DbSet<ctas> ctas { get; set; }
        public DbSet<ctasconceptonomi> ctasconceptonomi { get; set; }
        public DbSet<ctasflu> ctasflu { get; set; }
        public DbSet<ctasingredev> ctasingredev { get; set; }
        public DbSet<cuenta> cuenta { get; set; }
        public DbSet<cuentatipocuenta> cuentatipocuenta { get; set; }
        public DbSet<depend> depend { get; set; }
        public DbSet<deprecia> deprecia { get; set; }
        public DbSet<devolcausal> devolcausal { get; set; }
        public DbSet<dianolaboral> dianolaboral { get; set; }
        public DbSet<dircontactbase> dircontactbase { get; set; }
        public DbSet<direccionpostal> direccionpostal { get; set; }
        public DbSet<distriactividad> distriactividad { get; set; }
        public DbSet<distrisepara> distrisepara { get; set; }
        public DbSet<distriseparavalor> distriseparavalor { get; set; }
        public DbSet<docnomicontrato> docnomicontrato { get; set; }
        /// <summary>
        /// Find on a set such as documento first checks the entities this context already tracks by
        /// primary key and queries the database only when none matches; it returns null when the
        /// row does not exist.
        /// </summary>
        public DbSet<documento> documento { get; set; }
        /// <summary>
        /// documento_aux is its own entity type with its own set, as are itart_aux, itcontab_aux
        /// and itfpago_aux. Saving through one set does not touch rows of the similarly named set.
        /// </summary>
        public DbSet<documento_aux> documento_aux { get; set; }
        public DbSet<docuref> docuref { get; set; }
        public DbSet<dpto> dpto { get; set; }
        public DbSet<empleado> empleado { get; set; }
        public DbSet<empresa> empresa { get; set; }
        public DbSet<enumeracion> enumeracion { get; set; }
        public DbSet<estadocontacto> estadocontacto { get; set; }
        public DbSet<estadofludoc> estadofludoc { get; set; }
        public DbSet<etiquetabar> etiquetabar { get; set; }
        public DbSet<extractob> extractob { get; set; }
        public DbSet<faq> faq { get; set; }
        public DbSet<favrecurrconfigprogramacion> favrecurrconfigprogramacion { get; set; }
        public DbSet<favrecurrplantilla> favrecurrplantilla { get; set; }
        public DbSet<favrecurrplantilladetalle> favrecurrplantilladetalle { get; set; }
        public DbSet<favrecurrprogramacion> favrecurrprogramacion { get; set; }
        public DbSet<fideprograma> fideprograma { get; set; }
        public DbSet<flujocheque> flujocheque { get; set; }
        public DbSet<flujodoc> flujodoc { get; set; }
        public DbSet<fondoempleado> fondoempleado { get; set; }
        public DbSet<formatodian> formatodian { get; set; }
        public DbSet<formdiandet> formdiandet { get; set; }
        public DbSet<formula> formula { get; set; }
        public DbSet<fototercero> fototercero { get; set; }
        public DbSet<fpago> fpago { get; set; }
        public DbSet<grupo> grupo { get; set; }
        public DbSet<grupoctas> grupoctas { get; set; }
        public DbSet<grupoctasfideprograma> grupoctasfideprograma { get; set; }
        public DbSet<grupoimpto> grupoimpto { get; set; }
        public DbSet<grupoimptodetalle> grupoimptodetalle { get; set; }
        public DbSet<grupoinvenfis> grupoinvenfis { get; set; }
        public DbSet<grupopromo> grupopromo { get; set; }
        public DbSet<gruporegla> gruporegla { get; set; }
        public DbSet<gruporestricvend> gruporestricvend { get; set; }
        public DbSet<grupoter> grupoter { get; set; }
        public DbSet<gsareadiagnostico> gsareadiagnostico { get; set; }
        public DbSet<gsareasintoma> gsareasintoma { get; set; }
        public DbSet<gscondicion> gscondicion { get; set; }
        public DbSet<gsdiagnostico> gsdiagnostico { get; set; }
        public DbSet<gsetapareparacion> gsetapareparacion { get; set; }
        public DbSet<gsgrupoobjetoservicio> gsgrupoobjetoservicio { get; set; }
        public DbSet<gsitpedidoservicio> gsitpedidoservicio { get; set; }
        public DbSet<gsitreparapedidoservicio> gsitreparapedidoservicio { get; set; }
        public DbSet<gsobjetoservicio> gsobjetoservicio { get; set; }
        public DbSet<gspedidoservicio> gspedidoservicio { get; set; }
        public DbSet<gsrelacionobjetoservicio> gsrelacionobjetoservicio { get; set; }
        public DbSet<gsresolucion> gsresolucion { get; set; }
        public DbSet<gssintoma> gssintoma { get; set; }
        public DbSet<gstareaservicio> gstareaservicio { get; set; }
        /// <summary>
        /// GuestUser and GuestUserGroup are mapped independently. Any relation between them comes
        /// from navigation properties or configuration on the entity types, not from the placement
        /// of their sets here.
        /// </summary>
        public DbSet<GuestUser> GuestUser { get; set; }
        public DbSet<GuestUserGroup> GuestUserGroup { get; set; }
        public DbSet<histosalario> histosalario { get; set; }
        public DbSet<horaslab> horaslab { get; set; }
        public DbSet<imagenarticulo> imagenarticulo { get; set; }
        public DbSet<imptoimpuesto> imptoimpuesto { get; set; }
        public DbSet<imptovalorimpuesto> imptovalorimpuesto { get; set; }
        public DbSet<imptovalorimpuestoregion> imptovalorimpuestoregion { get; set; }
        public DbSet<incidencia> incidencia { get; set; }
        public DbSet<infocontacto> infocontacto { get; set; }
        public DbSet<inforiesgo> inforiesgo { get; set; }
        public DbSet<inforiesgodet> inforiesgodet { get; set; }
        public DbSet<informebinx> informebinx { get; set; }
        public DbSet<infousuario> infousuario { get; set; }
        public DbSet<invenfis> invenfis { get; set; }
        public DbSet<invenfisdet> invenfisdet { get; set; }
        public DbSet<inventdim> inventdim { get; set; }
        public DbSet<inventdimcombinacion> inventdimcombinacion { get; set; }
        /// <summary>
        /// A query over a set such as itart is a LINQ expression translated to SQL only when it is
        /// enumerated. Results are tracked by default, so large read-only reads can use
        /// AsNoTracking to skip change-tracking cost.
        /// </summary>
        public DbSet<itart> itart { get; set; }
        public DbSet<itart_aux> itart_aux { get; set; }
        public DbSet<itartimpto> itartimpto { get; set; }
        public DbSet<itcajamenor> itcajamenor { get; set; }
        public DbSet<itcheque> itcheque { get; set; }
        public DbSet<itconcilia> itconcilia { get; set; }
        public DbSet<itcontab> itcontab { get; set; }
        public DbSet<itcontab_aux> itcontab_aux { get; set; }
        public DbSet<itcontabrela> itcontabrela { get; set; }
        public DbSet<itemscambio> itemscambio { get; set; }
        public DbSet<itestadofe> itestadofe { get; set; }
        public DbSet<itformula> itformula { get; set; }
        public DbSet<itfpago> itfpago { get; set; }
        public DbSet<itfpago_aux> itfpago_aux { get; set; }
        public DbSet<itimptoresu> itimptoresu { get; set; }
        public DbSet<itimptorete> itimptorete { get; set; }
        /// <summary>
        /// Add, Update and Remove on a set only change an entity's tracked state. Nothing reaches
        /// the database until SaveChanges runs, and that call writes the pending changes of every
        /// set on this context together.
        /// </summary>
        public DbSet<itinvent> itinvent { get; set; }
        public DbSet<itnomi> itnomi { get; set; }
        public DbSet<itnomiresolformula> itnomiresolformula { get; set; }
        public DbSet<itnovedad> itnovedad { get; set; }
        public DbSet<itordcomprarelaitpedido> itordcomprarelaitpedido { get; set; }
        public DbSet<itpedreladoccedi> itpedreladoccedi { get; set; }
        public DbSet<itpedrelafactuprog> itpedrelafactuprog { get; set; }
        public DbSet<itprestacionsocial> itprestacionsocial { get; set; }
        public DbSet<ittran> ittran { get; set; }
        public DbSet<ittranactivo> ittranactivo { get; set; }
        public DbSet<itunegocio> itunegocio { get; set; }
        public DbSet<jornadafis> jornadafis { get; set; }
        /// <summary>
        /// An entity type reachable only through navigation properties would still be mapped, but
        /// declaring its set here makes it directly queryable through the context.
        /// </summary>
        public DbSet<Language> Language { get; set; }
        public DbSet<liccuentausuario> liccuentausuario { get; set; }
        /// <summary>
        /// licencia ends the list. A new entity type added after it should keep the alphabetical
        /// order and needs a matching table in the database before queries against it succeed.
        /// </summary>
        public DbSet<licencia> licencia { get; set; }

    }
}
