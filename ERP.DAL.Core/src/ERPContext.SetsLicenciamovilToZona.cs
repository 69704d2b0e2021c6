/*
 * Declares one part of the Entity Framework Core context: a long run of DbSet properties for
 * entity types, a fallback SQL Server connection that is used only when the context was given no
 * provider, and a helper that tells whether a SqlParameter carries a SQL null. EF Core scans the
 * DbSet properties to add their entity types to its model. Callers query and add entities through
 * those same properties, and other partial files of ERPContext can add further sets and members to
 * this class. OnConfiguring runs while each context instance is being configured, so the
 * connection written here applies only if the builder is still unconfigured at that point. The
 * null check stands alone and shares no state with the sets or the configuration.
 */
using Microsoft.EntityFrameworkCore;
using System;
using ERP.Entities;
using Microsoft.Data.SqlClient;
using System.Data.SqlTypes;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
         /// <summary>
         /// Each set gives LINQ queries and change tracking for its entity type. EF Core finds
         /// public DbSet properties on the context and adds their types to the model. By EF Core
         /// convention, a set's property name becomes its default table name unless the model maps
         /// another one. Every property here has exactly the same name as its entity type.
         /// </summary>
         public DbSet<licenciamovil> licenciamovil { get; set; }
         public DbSet<licmoduloaplicacion> licmoduloaplicacion { get; set; }
         public DbSet<licmoduloempresa> licmoduloempresa { get; set; }
         public DbSet<licrecurso> licrecurso { get; set; }
         public DbSet<licrecursoempresa> licrecursoempresa { get; set; }
         public DbSet<licrecursoversionaplicacion> licrecursoversionaplicacion { get; set; }
         public DbSet<licusuariomodulo> licusuariomodulo { get; set; }
         public DbSet<licversionaplicacion> licversionaplicacion { get; set; }
         public DbSet<limite> limite { get; set; }
         public DbSet<limitepromo> limitepromo { get; set; }
         public DbSet<linea> linea { get; set; }
         public DbSet<listprecio> listprecio { get; set; }
         public DbSet<lockflag> lockflag { get; set; }
         public DbSet<logaudit> logaudit { get; set; }
         public DbSet<logerror> logerror { get; set; }
         public DbSet<logoempresa> logoempresa { get; set; }
         public DbSet<logprecio> logprecio { get; set; }
         public DbSet<logpreciopendiente> logpreciopendiente { get; set; }
         public DbSet<logsueldocontrato> logsueldocontrato { get; set; }
         public DbSet<logtransac> logtransac { get; set; }
         public DbSet<logtransacits> logtransacits { get; set; }
         public DbSet<marca> marca { get; set; }
         public DbSet<meta> meta { get; set; }
         public DbSet<metaitem> metaitem { get; set; }
         public DbSet<modeloprecio> modeloprecio { get; set; }
         public DbSet<niifcuentamapxbrl> niifcuentamapxbrl { get; set; }
         public DbSet<niiftaxocalc> niiftaxocalc { get; set; }
         public DbSet<niiftaxocomponente> niiftaxocomponente { get; set; }
         public DbSet<niiftaxonomia> niiftaxonomia { get; set; }
         public DbSet<niifxbrlc> niifxbrlc { get; set; }
         public DbSet<nomina> nomina { get; set; }
         public DbSet<nomiresuliquidanomina> nomiresuliquidanomina { get; set; }
         public DbSet<novedad> novedad { get; set; }
         public DbSet<novepuntos> novepuntos { get; set; }
         public DbSet<objrecresultado> objrecresultado { get; set; }
         public DbSet<objvenresultado> objvenresultado { get; set; }
         public DbSet<oportunidad> oportunidad { get; set; }
         public DbSet<orden> orden { get; set; }
         public DbSet<origencontacto> origencontacto { get; set; }
         public DbSet<pais> pais { get; set; }
         public DbSet<paramconfig> paramconfig { get; set; }
         public DbSet<parammedios> parammedios { get; set; }
         public DbSet<pda> pda { get; set; }
         public DbSet<pdasaldoscxc> pdasaldoscxc { get; set; }
         public DbSet<pdasincrosaldosart> pdasincrosaldosart { get; set; }
         public DbSet<pdatipodocgrupo> pdatipodocgrupo { get; set; }
         public DbSet<pediprov> pediprov { get; set; }
         public DbSet<pediprovdet> pediprovdet { get; set; }
         public DbSet<periocidadesnomina> periocidadesnomina { get; set; }
         public DbSet<periocidadnomina> periocidadnomina { get; set; }
         public DbSet<periodonomi> periodonomi { get; set; }
         public DbSet<periodos> periodos { get; set; }
         public DbSet<permiso> permiso { get; set; }
         public DbSet<permisoapp> permisoapp { get; set; }
         public DbSet<pextendida> pextendida { get; set; }
         public DbSet<planfideliza> planfideliza { get; set; }
         public DbSet<planientrega> planientrega { get; set; }
         public DbSet<planientregadt> planientregadt { get; set; }
         public DbSet<precio> precio { get; set; }
         public DbSet<presentacion> presentacion { get; set; }
         public DbSet<presentacionpredef> presentacionpredef { get; set; }
         public DbSet<prestamo> prestamo { get; set; }
         public DbSet<presupuesto> presupuesto { get; set; }
         public DbSet<presupuestom> presupuestom { get; set; }
         public DbSet<procenegocio> procenegocio { get; set; }
         public DbSet<proceso> proceso { get; set; }
         public DbSet<productloyaltyprogram> productloyaltyprogram { get; set; }
         public DbSet<promocion> promocion { get; set; }
         public DbSet<prospecto> prospecto { get; set; }
         public DbSet<provart> provart { get; set; }
         public DbSet<provartdetalle> provartdetalle { get; set; }
         public DbSet<proyeccionvacacion> proyeccionvacacion { get; set; }
         public DbSet<proyecto> proyecto { get; set; }
         public DbSet<publiapp> publiapp { get; set; }
         public DbSet<razonventa> razonventa { get; set; }
         public DbSet<recaudosDw> recaudosDw { get; set; }
         public DbSet<refarchivo> refarchivo { get; set; }
         public DbSet<refarchivoadjunto> refarchivoadjunto { get; set; }
         public DbSet<regla> regla { get; set; }
         public DbSet<reglaart> reglaart { get; set; }
         public DbSet<reglapuntos> reglapuntos { get; set; }
         public DbSet<resulcomi> resulcomi { get; set; }
         public DbSet<resulcomidet> resulcomidet { get; set; }
         public DbSet<retecodigo> retecodigo { get; set; }
         public DbSet<retededucmensual> retededucmensual { get; set; }
         public DbSet<retencionminima> retencionminima { get; set; }
         public DbSet<retepoliticaaplica> retepoliticaaplica { get; set; }
         public DbSet<reteporcefijo> reteporcefijo { get; set; }
         public DbSet<reteresultado> reteresultado { get; set; }
         public DbSet<revelacion> revelacion { get; set; }
         public DbSet<riesgo> riesgo { get; set; }
         public DbSet<rptdef> rptdef { get; set; }
         public DbSet<rutaentrega> rutaentrega { get; set; }
         public DbSet<rutaven> rutaven { get; set; }
         public DbSet<rutavendet> rutavendet { get; set; }
         public DbSet<rutavenprogramacion> rutavenprogramacion { get; set; }
         public DbSet<rutavenvigencia> rutavenvigencia { get; set; }
         public DbSet<saldoprestacionsocial> saldoprestacionsocial { get; set; }
         public DbSet<saldos> saldos { get; set; }
         public DbSet<scriptcambiosdb> scriptcambiosdb { get; set; }
         public DbSet<segincidencia> segincidencia { get; set; }
         public DbSet<seguimientoimagen> seguimientoimagen { get; set; }
         public DbSet<seguimientoruta> seguimientoruta { get; set; }
         public DbSet<separado> separado { get; set; }
         public DbSet<solicitudaprobacionconfiguracion> solicitudaprobacionconfiguracion { get; set; }
         public DbSet<solicitudaprobacionoperacion> solicitudaprobacionoperacion { get; set; }
         public DbSet<supervision> supervision { get; set; }
         public DbSet<tagdef> tagdef { get; set; }
         public DbSet<tarbomb> tarbomb { get; set; }
         public DbSet<tarete> tarete { get; set; }
         public DbSet<tarica> tarica { get; set; }
         public DbSet<tariva> tariva { get; set; }
         public DbSet<tarjeta> tarjeta { get; set; }
         public DbSet<tarjetabonocliente> tarjetabonocliente { get; set; }
         public DbSet<tarjetapuntocliente> tarjetapuntocliente { get; set; }
         public DbSet<tasacambiopar> tasacambiopar { get; set; }
         /// <summary>
         /// The sets are ordered alphabetically without regard to case. That is why Tenant sits
         /// between tasacambiopar and tercero, UserAccount follows unidadorganizativa, and
         /// VentappProgramacionSeguimientoRutaResultado comes between vehiculo and ventasDw.
         /// </summary>
         public DbSet<Tenant> Tenant { get; set; }
         public DbSet<tercero> tercero { get; set; }
         public DbSet<tercerobase> tercerobase { get; set; }
         public DbSet<tercob> tercob { get; set; }
         public DbSet<terdircontactrela> terdircontactrela { get; set; }
         public DbSet<tergrupo> tergrupo { get; set; }
         public DbSet<tervend> tervend { get; set; }
         public DbSet<Tiempo> Tiempo { get; set; }
         public DbSet<tiempolaboral> tiempolaboral { get; set; }
         public DbSet<tiempolaboral_personalizado> tiempolaboral_personalizado { get; set; }
         public DbSet<tipocont> tipocont { get; set; }
         public DbSet<tipodoc> tipodoc { get; set; }
         public DbSet<tipodocgrupo> tipodocgrupo { get; set; }
         public DbSet<tipodocp> tipodocp { get; set; }
         public DbSet<tipovehiculo> tipovehiculo { get; set; }
         public DbSet<tmpartsustituto> tmpartsustituto { get; set; }
         public DbSet<tmpcartera> tmpcartera { get; set; }
         public DbSet<tmpcodbar> tmpcodbar { get; set; }
         public DbSet<tmpfacturas> tmpfacturas { get; set; }
         public DbSet<tmpinventario> tmpinventario { get; set; }
         public DbSet<tmprecio> tmprecio { get; set; }
         public DbSet<tmptercero> tmptercero { get; set; }
         public DbSet<transcostoenvio> transcostoenvio { get; set; }
         public DbSet<turnocaja> turnocaja { get; set; }
         public DbSet<turnocajarecogida> turnocajarecogida { get; set; }
         public DbSet<unegocio> unegocio { get; set; }
         public DbSet<unidadorganizativa> unidadorganizativa { get; set; }
         public DbSet<UserAccount> UserAccount { get; set; }
         public DbSet<UserAccountPermission> UserAccountPermission { get; set; }
         public DbSet<UserAccountResource> UserAccountResource { get; set; }
         public DbSet<UserAccountResourceAppVersion> UserAccountResourceAppVersion { get; set; }
         public DbSet<UserAccountResourceCompany> UserAccountResourceCompany { get; set; }
         public DbSet<UserAccountResourceModule> UserAccountResourceModule { get; set; }
         public DbSet<UserGroup> UserGroup { get; set; }
         public DbSet<usuario> usuario { get; set; }
         public DbSet<usuariopos> usuariopos { get; set; }
         public DbSet<uvt> uvt { get; set; }
         public DbSet<varformula> varformula { get; set; }
         public DbSet<vehiculo> vehiculo { get; set; }
         public DbSet<VentappProgramacionSeguimientoRutaResultado> VentappProgramacionSeguimientoRutaResultado { get; set; }
         public DbSet<ventasDw> ventasDw { get; set; }
         public DbSet<ventasefecasa> ventasefecasa { get; set; }
         public DbSet<ventasefecg> ventasefecg { get; set; }
         public DbSet<versionsincro> versionsincro { get; set; }
         public DbSet<WebhookConfiguration> WebhookConfiguration { get; set; }
         public DbSet<WebhookEventStatus> WebhookEventStatus { get; set; }
         public DbSet<WebhookEventStatusLog> WebhookEventStatusLog { get; set; }
         public DbSet<zona> zona { get; set; }

        /// <summary>
        /// EF Core calls this while it builds the options for each context instance, after any
        /// options passed to the constructor have already been applied. That ordering is what lets
        /// the check below see whether a provider is already set.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // IsConfigured is true once a database provider has been chosen, for example through
            // options passed to the constructor or supplied by dependency injection. In that case
            // the connection below is skipped, so a connection configured by the host application
            // takes precedence over this one.
            if (!optionsBuilder.IsConfigured)
            {
                // This fallback is used only when the context is created with no provider. It
                // points at a SQL Server LocalDB instance and signs in with a SQL login rather
                // than Windows credentials, so that login must exist on the LocalDB instance
                // before the context can open a connection.
                optionsBuilder.UseSqlServer(@"Data Source=(localdb)\MSSQLLocalDb;Initial Catalog=maestraerp;Persist Security Info=True;User ID=genmodelo;Password=<password>");
            }
        }

        /// <summary>
        /// Reports whether a parameter's value stands for a database null. It covers both the typed
        /// nulls of System.Data.SqlTypes and the plain null and DBNull forms. The parameter itself
        /// must not be null, because its SqlValue is read without a check.
        /// </summary>
        public bool IsSqlParameterNull(SqlParameter param)
        {
            // SqlValue presents the parameter's value as a provider-specific SQL type, such as
            // SqlInt32 or SqlString. That is why a typed null can show up here instead of DBNull.
            var sqlValue = param.SqlValue;
            // The SqlTypes structures implement INullable, so a boxed SqlInt32.Null passes this
            // cast. It is neither a null reference nor DBNull.Value, so it would fail both
            // equality checks on the final line and be reported as not null.
            var nullableValue = sqlValue as INullable;
            // Example: for SqlInt32.Null, IsNull is true and the method returns true. For a
            // SqlInt32 holding 42, IsNull is false and the method returns false at once, without
            // reaching the final line.
            if (nullableValue != null)
                return nullableValue.IsNull;
            // Only values that do not implement INullable reach this line. Here a null reference
            // or DBNull.Value counts as null, and anything else does not. The comparison with
            // DBNull.Value is by reference, which works because DBNull exposes a single shared
            // instance.
            return (sqlValue == null || sqlValue == DBNull.Value);
        }
    }
}
