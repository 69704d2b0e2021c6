/*
 * Builds the Entity Framework Core model for ERPContext. It first runs the base DbContext setup,
 * then declares one integer sequence, then hands each entity type to its own configuration class
 * from ERP.DAL.Core.Mapping. After that it registers the query-result types from
 * ERP.Entities.Results as keyless, so raw query results can be read into them. Last, it calls a
 * partial hook that another part of the class can implement. Each step can override the ones
 * before it, so base settings lose to the mapping classes, and the hook has the final word. The
 * finished model is built once per context type and reused.
 */
using Microsoft.EntityFrameworkCore;
using ERP.DAL.Core.Mapping;
using ERP.Entities;
using Microsoft.Extensions.Logging;
using ERP.Entities.Results;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {
        #region Protected

        /// <summary>
        /// DbContext calls this override itself the first time it needs the model, and application
        /// code never calls it. By default the model is cached per context type, not per instance,
        /// so the method runs once and later ERPContext instances reuse the result. A value read
        /// from an instance field here would therefore stay fixed at whatever the first instance
        /// held, unless a custom model cache key is registered. The long list below makes this
        /// first build one of the slower calls on a fresh process.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Calling the base first matters: whatever it configures is applied before the
            // explicit settings below, which can then override it. If the call were moved to the
            // end, base behaviour could silently undo settings made by the mapping classes for the
            // same facets.
            base.OnModelCreating(modelBuilder); // No se elimina, en caso de que las entidades hagan algun tipo de implementacion en el OnModelCreating.

            #region Secuencias

            // Declares a database sequence named TenantSeq in the lic schema that produces int
            // values. With StartsAt(1) and IncrementsBy(1), successive requests return 1, 2, 3 and
            // so on. Because IsCyclic(false) is set, the database refuses further values once
            // 2,147,483,647 is reached, instead of wrapping back to 1 and handing out numbers
            // already used. Any column that draws its default from this sequence must name it with
            // the same schema and name. Changing the start or increment here changes the model
            // that migrations compare against.
            modelBuilder.HasSequence<int>("TenantSeq", schema: "lic")
                .StartsAt(1)
                .IncrementsBy(1)
                .IsCyclic(false);

            #endregion

            #region Mapping

            // Each call passes an instance of a configuration class to
            // ModelBuilder.ApplyConfiguration. That method runs the class's Configure method
            // against the builder for its entity type, which also registers the type in the model.
            // Nothing in this method scans for configuration classes, so a new map has effect only
            // after a line is added here. Without that line, an entity enters the model only
            // through conventions, such as a DbSet property or a navigation from another mapped
            // type, and none of its explicit table, key or column settings apply.
            modelBuilder.ApplyConfiguration(new __trackentitiesdeletedMap());
            // The generic entity type of ApplyConfiguration is inferred from the interface the map
            // implements. A map class that implemented configuration for two entity types would
            // make that inference ambiguous, and this line would no longer compile without an
            // explicit type argument. The return value, the same ModelBuilder, is not needed,
            // because every call mutates the one builder passed into this method.
            modelBuilder.ApplyConfiguration(new __VERSIONMap());
            modelBuilder.ApplyConfiguration(new actieconMap());
            modelBuilder.ApplyConfiguration(new actividadMap());
            modelBuilder.ApplyConfiguration(new amordifMap());
            modelBuilder.ApplyConfiguration(new amortizaMap());
            modelBuilder.ApplyConfiguration(new AppVersionMap());
            modelBuilder.ApplyConfiguration(new archivoMap());
            modelBuilder.ApplyConfiguration(new areacostoMap());
            modelBuilder.ApplyConfiguration(new areadatosMap());
            modelBuilder.ApplyConfiguration(new artatributoMap());
            modelBuilder.ApplyConfiguration(new artcatalogoMap());
            modelBuilder.ApplyConfiguration(new artcolorMap());
            modelBuilder.ApplyConfiguration(new artconfiguracionMap());
            modelBuilder.ApplyConfiguration(new artcostoarticuloMap());
            modelBuilder.ApplyConfiguration(new artdimvariantearticuloMap());
            modelBuilder.ApplyConfiguration(new artestiloMap());
            modelBuilder.ApplyConfiguration(new artgrupoctasvigenciaMap());
            modelBuilder.ApplyConfiguration(new artgrupodimalmacenamientoMap());
            modelBuilder.ApplyConfiguration(new artgrupodimalmacenamientoarticuloMap());
            modelBuilder.ApplyConfiguration(new artgrupodimalmacenamientoconfigMap());
            modelBuilder.ApplyConfiguration(new artgrupodimarticuloMap());
            modelBuilder.ApplyConfiguration(new artgrupodimarticuloarticuloMap());
            modelBuilder.ApplyConfiguration(new artgrupodimarticuloconfigMap());
            modelBuilder.ApplyConfiguration(new artgrupodimseguimientoMap());
            modelBuilder.ApplyConfiguration(new artgrupodimseguimientoarticuloMap());
            modelBuilder.ApplyConfiguration(new artgrupodimseguimientoconfigMap());
            modelBuilder.ApplyConfiguration(new arthistocompraMap());
            // Maps may declare relationships to types whose own map comes later in this list. EF
            // creates the target entity type the first time it is referenced, and the later map
            // then refines it. So moving a line up or down does not break such links. Order
            // matters only when two maps set the same facet of the same type: both run, and the
            // later one wins.
            modelBuilder.ApplyConfiguration(new articuloMap());
            modelBuilder.ApplyConfiguration(new articuloarttagMap());
            modelBuilder.ApplyConfiguration(new articulobaseMap());
            modelBuilder.ApplyConfiguration(new articulorelacionMap());
            modelBuilder.ApplyConfiguration(new articulotiporelacionMap());
            modelBuilder.ApplyConfiguration(new artkitMap());
            modelBuilder.ApplyConfiguration(new artopcionesvalortipoatributoMap());
            modelBuilder.ApplyConfiguration(new artsfavoritovendMap());
            modelBuilder.ApplyConfiguration(new artsmodelopreMap());
            modelBuilder.ApplyConfiguration(new artspromoMap());
            modelBuilder.ApplyConfiguration(new arttagMap());
            modelBuilder.ApplyConfiguration(new arttamanoMap());
            modelBuilder.ApplyConfiguration(new arttipoatributoMap());
            modelBuilder.ApplyConfiguration(new arttipocaducidadMap());
            modelBuilder.ApplyConfiguration(new arttipocatalogoMap());
            modelBuilder.ApplyConfiguration(new artvalorMap());
            modelBuilder.ApplyConfiguration(new artvaloratributoarticulobaseMap());
            modelBuilder.ApplyConfiguration(new artvaloratributoarticulomaestroMap());
            modelBuilder.ApplyConfiguration(new artvalortextoMap());
            modelBuilder.ApplyConfiguration(new artvariantecombinacionMap());
            modelBuilder.ApplyConfiguration(new atfaccesorioactivoMap());
            modelBuilder.ApplyConfiguration(new atfactivoMap());
            modelBuilder.ApplyConfiguration(new atfctasperfilcontabMap());
            modelBuilder.ApplyConfiguration(new atffactorconsumoMap());
            modelBuilder.ApplyConfiguration(new atfgrupoactivoMap());
            modelBuilder.ApplyConfiguration(new atfitfactorconsumoMap());
            modelBuilder.ApplyConfiguration(new atflibrodepreciaMap());
            modelBuilder.ApplyConfiguration(new atflibrodepreciaactivoMap());
            modelBuilder.ApplyConfiguration(new atfperfilcontabMap());
            modelBuilder.ApplyConfiguration(new atfubicacionactivoMap());
            modelBuilder.ApplyConfiguration(new barrioMap());
            modelBuilder.ApplyConfiguration(new baseivadocMap());
            modelBuilder.ApplyConfiguration(new bodegaMap());
            modelBuilder.ApplyConfiguration(new cajamenorMap());
            modelBuilder.ApplyConfiguration(new cajaposMap());
            modelBuilder.ApplyConfiguration(new cambiosappMap());
            modelBuilder.ApplyConfiguration(new campanaMap());
            modelBuilder.ApplyConfiguration(new canalventaMap());
            modelBuilder.ApplyConfiguration(new cargoMap());
            modelBuilder.ApplyConfiguration(new categoriaMap());
            modelBuilder.ApplyConfiguration(new categoriagastoMap());
            modelBuilder.ApplyConfiguration(new categoriaproyectoMap());
            modelBuilder.ApplyConfiguration(new causperdioportuMap());
            modelBuilder.ApplyConfiguration(new ccostoMap());
            modelBuilder.ApplyConfiguration(new chequeMap());
            modelBuilder.ApplyConfiguration(new chequecausaldevMap());
            modelBuilder.ApplyConfiguration(new ciudadMap());
            modelBuilder.ApplyConfiguration(new clasifidocMap());
            modelBuilder.ApplyConfiguration(new clienteMap());
            modelBuilder.ApplyConfiguration(new clientemarcavendMap());
            modelBuilder.ApplyConfiguration(new cntactivirelMap());
            modelBuilder.ApplyConfiguration(new codbarMap());
            modelBuilder.ApplyConfiguration(new coddianMap());
            modelBuilder.ApplyConfiguration(new coddiancatalogonombrevalorMap());
            modelBuilder.ApplyConfiguration(new coddianvalorMap());
            modelBuilder.ApplyConfiguration(new codeudorMap());
            modelBuilder.ApplyConfiguration(new codigosMap());
            modelBuilder.ApplyConfiguration(new colorMap());
            modelBuilder.ApplyConfiguration(new CompanyInformationMap());
            modelBuilder.ApplyConfiguration(new conceptoMap());
            modelBuilder.ApplyConfiguration(new conceptofijoMap());
            modelBuilder.ApplyConfiguration(new conceptonominaMap());
            modelBuilder.ApplyConfiguration(new conceptonovMap());
            modelBuilder.ApplyConfiguration(new conceptoretecodMap());
            modelBuilder.ApplyConfiguration(new conceptosporausentismoMap());
            modelBuilder.ApplyConfiguration(new conciliabancoMap());
            modelBuilder.ApplyConfiguration(new condicionpromoMap());
            modelBuilder.ApplyConfiguration(new condipagoMap());
            modelBuilder.ApplyConfiguration(new consservicioMap());
            modelBuilder.ApplyConfiguration(new contactoMap());
            modelBuilder.ApplyConfiguration(new contratoMap());
            modelBuilder.ApplyConfiguration(new contratocopMap());
            modelBuilder.ApplyConfiguration(new copropiedadMap());
            modelBuilder.ApplyConfiguration(new costeo_artstmpMap());
            modelBuilder.ApplyConfiguration(new costeo_seguimientoMap());
            modelBuilder.ApplyConfiguration(new costeoTmpMap());
            modelBuilder.ApplyConfiguration(new costoartMap());
            modelBuilder.ApplyConfiguration(new CountryMap());
            modelBuilder.ApplyConfiguration(new crmactivirelMap());
            modelBuilder.ApplyConfiguration(new crmentidadMap());
            modelBuilder.ApplyConfiguration(new ctaimpuestoMap());
            modelBuilder.ApplyConfiguration(new ctasMap());
            modelBuilder.ApplyConfiguration(new ctasconceptonomiMap());
            modelBuilder.ApplyConfiguration(new ctasfluMap());
            modelBuilder.ApplyConfiguration(new ctasingredevMap());
            modelBuilder.ApplyConfiguration(new cuentaMap());
            modelBuilder.ApplyConfiguration(new cuentatipocuentaMap());
            modelBuilder.ApplyConfiguration(new dependMap());
            modelBuilder.ApplyConfiguration(new depreciaMap());
            modelBuilder.ApplyConfiguration(new devolcausalMap());
            modelBuilder.ApplyConfiguration(new dianolaboralMap());
            modelBuilder.ApplyConfiguration(new dircontactbaseMap());
            modelBuilder.ApplyConfiguration(new direccionpostalMap());
            modelBuilder.ApplyConfiguration(new distriactividadMap());
            modelBuilder.ApplyConfiguration(new distriseparaMap());
            modelBuilder.ApplyConfiguration(new distriseparavalorMap());
            modelBuilder.ApplyConfiguration(new docnomicontratoMap());
            // Each map is created with new at the moment it is applied and is not kept afterwards.
            // Any state a map holds exists only for the duration of its own Configure call, and no
            // two calls in this list share an instance.
            modelBuilder.ApplyConfiguration(new documentoMap());
            modelBuilder.ApplyConfiguration(new documento_auxMap());
            modelBuilder.ApplyConfiguration(new docurefMap());
            modelBuilder.ApplyConfiguration(new dptoMap());
            modelBuilder.ApplyConfiguration(new empleadoMap());
            modelBuilder.ApplyConfiguration(new empresaMap());
            modelBuilder.ApplyConfiguration(new enumeracionMap());
            modelBuilder.ApplyConfiguration(new estadocontactoMap());
            modelBuilder.ApplyConfiguration(new estadofludocMap());
            modelBuilder.ApplyConfiguration(new etiquetabarMap());
            modelBuilder.ApplyConfiguration(new extractobMap());
            modelBuilder.ApplyConfiguration(new faqMap());
            modelBuilder.ApplyConfiguration(new favrecurrconfigprogramacionMap());
            modelBuilder.ApplyConfiguration(new favrecurrplantillaMap());
            modelBuilder.ApplyConfiguration(new favrecurrplantilladetalleMap());
            modelBuilder.ApplyConfiguration(new favrecurrprogramacionMap());
            modelBuilder.ApplyConfiguration(new fideprogramaMap());
            modelBuilder.ApplyConfiguration(new flujochequeMap());
            modelBuilder.ApplyConfiguration(new flujodocMap());
            modelBuilder.ApplyConfiguration(new fondoempleadoMap());
            modelBuilder.ApplyConfiguration(new formatodianMap());
            modelBuilder.ApplyConfiguration(new formdiandetMap());
            modelBuilder.ApplyConfiguration(new formulaMap());
            modelBuilder.ApplyConfiguration(new fototerceroMap());
            modelBuilder.ApplyConfiguration(new fpagoMap());
            modelBuilder.ApplyConfiguration(new grupoMap());
            modelBuilder.ApplyConfiguration(new grupoctasMap());
            modelBuilder.ApplyConfiguration(new grupoctasfideprogramaMap());
            modelBuilder.ApplyConfiguration(new grupoimptoMap());
            modelBuilder.ApplyConfiguration(new grupoimptodetalleMap());
            modelBuilder.ApplyConfiguration(new grupoinvenfisMap());
            modelBuilder.ApplyConfiguration(new grupopromoMap());
            modelBuilder.ApplyConfiguration(new gruporeglaMap());
            modelBuilder.ApplyConfiguration(new gruporestricvendMap());
            modelBuilder.ApplyConfiguration(new grupoterMap());
            modelBuilder.ApplyConfiguration(new gsareadiagnosticoMap());
            modelBuilder.ApplyConfiguration(new gsareasintomaMap());
            modelBuilder.ApplyConfiguration(new gscondicionMap());
            modelBuilder.ApplyConfiguration(new gsdiagnosticoMap());
            modelBuilder.ApplyConfiguration(new gsetapareparacionMap());
            modelBuilder.ApplyConfiguration(new gsgrupoobjetoservicioMap());
            modelBuilder.ApplyConfiguration(new gsitpedidoservicioMap());
            modelBuilder.ApplyConfiguration(new gsitreparapedidoservicioMap());
            modelBuilder.ApplyConfiguration(new gsobjetoservicioMap());
            modelBuilder.ApplyConfiguration(new gspedidoservicioMap());
            modelBuilder.ApplyConfiguration(new gsrelacionobjetoservicioMap());
            modelBuilder.ApplyConfiguration(new gsresolucionMap());
            modelBuilder.ApplyConfiguration(new gssintomaMap());
            modelBuilder.ApplyConfiguration(new gstareaservicioMap());
            modelBuilder.ApplyConfiguration(new GuestUserMap());
            modelBuilder.ApplyConfiguration(new GuestUserGroupMap());
            modelBuilder.ApplyConfiguration(new histosalarioMap());
            modelBuilder.ApplyConfiguration(new horaslabMap());
            modelBuilder.ApplyConfiguration(new imagenarticuloMap());
            modelBuilder.ApplyConfiguration(new imptoimpuestoMap());
            modelBuilder.ApplyConfiguration(new imptovalorimpuestoMap());
            modelBuilder.ApplyConfiguration(new imptovalorimpuestoregionMap());
            modelBuilder.ApplyConfiguration(new incidenciaMap());
            modelBuilder.ApplyConfiguration(new infocontactoMap());
            modelBuilder.ApplyConfiguration(new inforiesgoMap());
            modelBuilder.ApplyConfiguration(new inforiesgodetMap());
            modelBuilder.ApplyConfiguration(new informebinxMap());
            modelBuilder.ApplyConfiguration(new infousuarioMap());
            modelBuilder.ApplyConfiguration(new invenfisMap());
            modelBuilder.ApplyConfiguration(new invenfisdetMap());
            modelBuilder.ApplyConfiguration(new inventdimMap());
            modelBuilder.ApplyConfiguration(new inventdimcombinacionMap());
            modelBuilder.ApplyConfiguration(new itartMap());
            modelBuilder.ApplyConfiguration(new itart_auxMap());
            modelBuilder.ApplyConfiguration(new itartimptoMap());
            modelBuilder.ApplyConfiguration(new itcajamenorMap());
            modelBuilder.ApplyConfiguration(new itchequeMap());
            modelBuilder.ApplyConfiguration(new itconciliaMap());
            modelBuilder.ApplyConfiguration(new itcontabMap());
            modelBuilder.ApplyConfiguration(new itcontab_auxMap());
            modelBuilder.ApplyConfiguration(new itcontabrelaMap());
            modelBuilder.ApplyConfiguration(new itemscambioMap());
            modelBuilder.ApplyConfiguration(new itestadofeMap());
            modelBuilder.ApplyConfiguration(new itformulaMap());
            modelBuilder.ApplyConfiguration(new itfpagoMap());
            modelBuilder.ApplyConfiguration(new itfpago_auxMap());
            modelBuilder.ApplyConfiguration(new itimptoresuMap());
            modelBuilder.ApplyConfiguration(new itimptoreteMap());
            modelBuilder.ApplyConfiguration(new itinventMap());
            modelBuilder.ApplyConfiguration(new itnomiMap());
            modelBuilder.ApplyConfiguration(new itnomiresolformulaMap());
            modelBuilder.ApplyConfiguration(new itnovedadMap());
            modelBuilder.ApplyConfiguration(new itordcomprarelaitpedidoMap());
            modelBuilder.ApplyConfiguration(new itpedreladoccediMap());
            modelBuilder.ApplyConfiguration(new itpedrelafactuprogMap());
            modelBuilder.ApplyConfiguration(new itprestacionsocialMap());
            modelBuilder.ApplyConfiguration(new ittranMap());
            modelBuilder.ApplyConfiguration(new ittranactivoMap());
            modelBuilder.ApplyConfiguration(new itunegocioMap());
            modelBuilder.ApplyConfiguration(new jornadafisMap());
            modelBuilder.ApplyConfiguration(new LanguageMap());
            modelBuilder.ApplyConfiguration(new liccuentausuarioMap());
            modelBuilder.ApplyConfiguration(new licenciaMap());
            modelBuilder.ApplyConfiguration(new licenciamovilMap());
            modelBuilder.ApplyConfiguration(new licmoduloaplicacionMap());
            modelBuilder.ApplyConfiguration(new licmoduloempresaMap());
            modelBuilder.ApplyConfiguration(new licrecursoMap());
            modelBuilder.ApplyConfiguration(new licrecursoempresaMap());
            modelBuilder.ApplyConfiguration(new licrecursoversionaplicacionMap());
            modelBuilder.ApplyConfiguration(new licusuariomoduloMap());
            modelBuilder.ApplyConfiguration(new licversionaplicacionMap());
            modelBuilder.ApplyConfiguration(new limiteMap());
            modelBuilder.ApplyConfiguration(new limitepromoMap());
            modelBuilder.ApplyConfiguration(new lineaMap());
            modelBuilder.ApplyConfiguration(new listprecioMap());
            modelBuilder.ApplyConfiguration(new lockflagMap());
            modelBuilder.ApplyConfiguration(new logauditMap());
            modelBuilder.ApplyConfiguration(new logerrorMap());
            modelBuilder.ApplyConfiguration(new logoempresaMap());
            modelBuilder.ApplyConfiguration(new logprecioMap());
            modelBuilder.ApplyConfiguration(new logpreciopendienteMap());
            modelBuilder.ApplyConfiguration(new logsueldocontratoMap());
            modelBuilder.ApplyConfiguration(new logtransacMap());
            modelBuilder.ApplyConfiguration(new logtransacitsMap());
            modelBuilder.ApplyConfiguration(new marcaMap());
            modelBuilder.ApplyConfiguration(new metaMap());
            modelBuilder.ApplyConfiguration(new metaitemMap());
            modelBuilder.ApplyConfiguration(new modeloprecioMap());
            modelBuilder.ApplyConfiguration(new niifcuentamapxbrlMap());
            modelBuilder.ApplyConfiguration(new niiftaxocalcMap());
            modelBuilder.ApplyConfiguration(new niiftaxocomponenteMap());
            modelBuilder.ApplyConfiguration(new niiftaxonomiaMap());
            modelBuilder.ApplyConfiguration(new niifxbrlcMap());
            modelBuilder.ApplyConfiguration(new nominaMap());
            modelBuilder.ApplyConfiguration(new nomiresuliquidanominaMap());
            modelBuilder.ApplyConfiguration(new novedadMap());
            modelBuilder.ApplyConfiguration(new novepuntosMap());
            modelBuilder.ApplyConfiguration(new objrecresultadoMap());
            modelBuilder.ApplyConfiguration(new objvenresultadoMap());
            modelBuilder.ApplyConfiguration(new oportunidadMap());
            modelBuilder.ApplyConfiguration(new ordenMap());
            modelBuilder.ApplyConfiguration(new origencontactoMap());
            modelBuilder.ApplyConfiguration(new paisMap());
            modelBuilder.ApplyConfiguration(new paramconfigMap());
            modelBuilder.ApplyConfiguration(new parammediosMap());
            modelBuilder.ApplyConfiguration(new pdaMap());
            modelBuilder.ApplyConfiguration(new pdasaldoscxcMap());
            modelBuilder.ApplyConfiguration(new pdasincrosaldosartMap());
            modelBuilder.ApplyConfiguration(new pdatipodocgrupoMap());
            modelBuilder.ApplyConfiguration(new pediprovMap());
            modelBuilder.ApplyConfiguration(new pediprovdetMap());
            modelBuilder.ApplyConfiguration(new periocidadesnominaMap());
            modelBuilder.ApplyConfiguration(new periocidadnominaMap());
            modelBuilder.ApplyConfiguration(new periodonomiMap());
            modelBuilder.ApplyConfiguration(new periodosMap());
            modelBuilder.ApplyConfiguration(new permisoMap());
            modelBuilder.ApplyConfiguration(new permisoappMap());
            modelBuilder.ApplyConfiguration(new pextendidaMap());
            modelBuilder.ApplyConfiguration(new planfidelizaMap());
            modelBuilder.ApplyConfiguration(new planientregaMap());
            modelBuilder.ApplyConfiguration(new planientregadtMap());
            modelBuilder.ApplyConfiguration(new precioMap());
            modelBuilder.ApplyConfiguration(new presentacionMap());
            modelBuilder.ApplyConfiguration(new presentacionpredefMap());
            modelBuilder.ApplyConfiguration(new prestamoMap());
            modelBuilder.ApplyConfiguration(new presupuestoMap());
            modelBuilder.ApplyConfiguration(new presupuestomMap());
            modelBuilder.ApplyConfiguration(new procenegocioMap());
            modelBuilder.ApplyConfiguration(new procesoMap());
            modelBuilder.ApplyConfiguration(new productloyaltyprogramMap());
            modelBuilder.ApplyConfiguration(new promocionMap());
            modelBuilder.ApplyConfiguration(new prospectoMap());
            modelBuilder.ApplyConfiguration(new provartMap());
            modelBuilder.ApplyConfiguration(new provartdetalleMap());
            modelBuilder.ApplyConfiguration(new proyeccionvacacionMap());
            modelBuilder.ApplyConfiguration(new proyectoMap());
            modelBuilder.ApplyConfiguration(new publiappMap());
            modelBuilder.ApplyConfiguration(new razonventaMap());
            modelBuilder.ApplyConfiguration(new recaudosDwMap());
            modelBuilder.ApplyConfiguration(new refarchivoMap());
            modelBuilder.ApplyConfiguration(new refarchivoadjuntoMap());
            modelBuilder.ApplyConfiguration(new reglaMap());
            modelBuilder.ApplyConfiguration(new reglaartMap());
            modelBuilder.ApplyConfiguration(new reglapuntosMap());
            modelBuilder.ApplyConfiguration(new resulcomiMap());
            modelBuilder.ApplyConfiguration(new resulcomidetMap());
            modelBuilder.ApplyConfiguration(new retecodigoMap());
            modelBuilder.ApplyConfiguration(new retededucmensualMap());
            modelBuilder.ApplyConfiguration(new retencionminimaMap());
            modelBuilder.ApplyConfiguration(new retepoliticaaplicaMap());
            modelBuilder.ApplyConfiguration(new reteporcefijoMap());
            modelBuilder.ApplyConfiguration(new reteresultadoMap());
            modelBuilder.ApplyConfiguration(new revelacionMap());
            modelBuilder.ApplyConfiguration(new riesgoMap());
            modelBuilder.ApplyConfiguration(new rptdefMap());
            modelBuilder.ApplyConfiguration(new rutaentregaMap());
            modelBuilder.ApplyConfiguration(new rutavenMap());
            modelBuilder.ApplyConfiguration(new rutavendetMap());
            modelBuilder.ApplyConfiguration(new rutavenprogramacionMap());
            modelBuilder.ApplyConfiguration(new rutavenvigenciaMap());
            modelBuilder.ApplyConfiguration(new saldoprestacionsocialMap());
            modelBuilder.ApplyConfiguration(new saldosMap());
            modelBuilder.ApplyConfiguration(new scriptcambiosdbMap());
            modelBuilder.ApplyConfiguration(new segincidenciaMap());
            modelBuilder.ApplyConfiguration(new seguimientoimagenMap());
            modelBuilder.ApplyConfiguration(new seguimientorutaMap());
            modelBuilder.ApplyConfiguration(new separadoMap());
            modelBuilder.ApplyConfiguration(new solicitudaprobacionconfiguracionMap());
            modelBuilder.ApplyConfiguration(new solicitudaprobacionoperacionMap());
            modelBuilder.ApplyConfiguration(new supervisionMap());
            modelBuilder.ApplyConfiguration(new tagdefMap());
            modelBuilder.ApplyConfiguration(new tarbombMap());
            modelBuilder.ApplyConfiguration(new tareteMap());
            modelBuilder.ApplyConfiguration(new taricaMap());
            modelBuilder.ApplyConfiguration(new tarivaMap());
            modelBuilder.ApplyConfiguration(new tarjetaMap());
            modelBuilder.ApplyConfiguration(new tarjetabonoclienteMap());
            modelBuilder.ApplyConfiguration(new tarjetapuntoclienteMap());
            modelBuilder.ApplyConfiguration(new tasacambioparMap());
            // If this map or any other points a column at the TenantSeq sequence declared above,
            // the schema and name must match that declaration exactly. A mismatch would leave the
            // column referring to a sequence the model does not define.
            modelBuilder.ApplyConfiguration(new TenantMap());
            modelBuilder.ApplyConfiguration(new terceroMap());
            modelBuilder.ApplyConfiguration(new tercerobaseMap());
            modelBuilder.ApplyConfiguration(new tercobMap());
            modelBuilder.ApplyConfiguration(new terdircontactrelaMap());
            modelBuilder.ApplyConfiguration(new tergrupoMap());
            modelBuilder.ApplyConfiguration(new tervendMap());
            modelBuilder.ApplyConfiguration(new TiempoMap());
            modelBuilder.ApplyConfiguration(new tiempolaboralMap());
            modelBuilder.ApplyConfiguration(new tiempolaboral_personalizadoMap());
            modelBuilder.ApplyConfiguration(new tipocontMap());
            modelBuilder.ApplyConfiguration(new tipodocMap());
            modelBuilder.ApplyConfiguration(new tipodocgrupoMap());
            modelBuilder.ApplyConfiguration(new tipodocpMap());
            modelBuilder.ApplyConfiguration(new tipovehiculoMap());
            modelBuilder.ApplyConfiguration(new tmpartsustitutoMap());
            modelBuilder.ApplyConfiguration(new tmpcarteraMap());
            modelBuilder.ApplyConfiguration(new tmpcodbarMap());
            modelBuilder.ApplyConfiguration(new tmpfacturasMap());
            modelBuilder.ApplyConfiguration(new tmpinventarioMap());
            modelBuilder.ApplyConfiguration(new tmprecioMap());
            modelBuilder.ApplyConfiguration(new tmpterceroMap());
            modelBuilder.ApplyConfiguration(new transcostoenvioMap());
            modelBuilder.ApplyConfiguration(new turnocajaMap());
            modelBuilder.ApplyConfiguration(new turnocajarecogidaMap());
            modelBuilder.ApplyConfiguration(new unegocioMap());
            modelBuilder.ApplyConfiguration(new unidadorganizativaMap());
            // Related maps such as these several user account configurations each configure only
            // their own entity. Keys and relationships between them are set inside the map
            // classes, not here, so changing how they link means editing those classes rather than
            // this list.
            modelBuilder.ApplyConfiguration(new UserAccountMap());
            modelBuilder.ApplyConfiguration(new UserAccountPermissionMap());
            modelBuilder.ApplyConfiguration(new UserAccountResourceMap());
            modelBuilder.ApplyConfiguration(new UserAccountResourceAppVersionMap());
            modelBuilder.ApplyConfiguration(new UserAccountResourceCompanyMap());
            modelBuilder.ApplyConfiguration(new UserAccountResourceModuleMap());
            modelBuilder.ApplyConfiguration(new UserGroupMap());
            modelBuilder.ApplyConfiguration(new usuarioMap());
            modelBuilder.ApplyConfiguration(new usuarioposMap());
            modelBuilder.ApplyConfiguration(new uvtMap());
            modelBuilder.ApplyConfiguration(new varformulaMap());
            modelBuilder.ApplyConfiguration(new vehiculoMap());
            modelBuilder.ApplyConfiguration(new VentappProgramacionSeguimientoRutaResultadoMap());
            modelBuilder.ApplyConfiguration(new ventasDwMap());
            modelBuilder.ApplyConfiguration(new ventasefecasaMap());
            modelBuilder.ApplyConfiguration(new ventasefecgMap());
            modelBuilder.ApplyConfiguration(new versionsincroMap());
            modelBuilder.ApplyConfiguration(new WebhookConfigurationMap());
            modelBuilder.ApplyConfiguration(new WebhookEventStatusMap());
            modelBuilder.ApplyConfiguration(new WebhookEventStatusLogMap());
            // This is the last configuration class applied. All persistent entity types, with
            // their keys and relationships, are in the builder before the keyless result types
            // below are added.
            modelBuilder.ApplyConfiguration(new zonaMap());

            #endregion

            #region Results

            // Marks a result type as keyless. EF then materializes rows into it from raw SQL, for
            // example through Set<T>().FromSqlRaw, without needing a primary key. Without
            // HasNoKey, a class with no key property makes model building throw, because every
            // regular entity needs a key; a class that has an Id-style property would otherwise
            // get that property as its key by convention. Instances of keyless types are never
            // change-tracked, so edits to them are not saved, and they cannot be added, updated or
            // deleted through the context.
            modelBuilder.Entity<InvensisvsInvenfis_Result>().HasNoKey();
            modelBuilder.Entity<ArtSaldoCant_Result>().HasNoKey();
            modelBuilder.Entity<ArtSaldoCosto_Result>().HasNoKey();
            modelBuilder.Entity<ArtUltCostoCompra_Result>().HasNoKey();
            modelBuilder.Entity<ArtUltImpoconsumo_Result>().HasNoKey();
            modelBuilder.Entity<CancelarInventario_Result>().HasNoKey();
            modelBuilder.Entity<CatalogoArticulos_Result>().HasNoKey();
            modelBuilder.Entity<CIDBasesIVA_Result>().HasNoKey();
            modelBuilder.Entity<CIDComprobs_Result>().HasNoKey();
            modelBuilder.Entity<CIDDetalles_Result>().HasNoKey();
            modelBuilder.Entity<CIDLineas_Result>().HasNoKey();
            modelBuilder.Entity<CIDResuComp_Result>().HasNoKey();
            modelBuilder.Entity<CIDServicios_Result>().HasNoKey();
            modelBuilder.Entity<CierrePOSCajaOtros_Result>().HasNoKey();
            modelBuilder.Entity<CierrePOSCajaVentas_Result>().HasNoKey();
            modelBuilder.Entity<CierrePOSUsuarios_Result>().HasNoKey();
            modelBuilder.Entity<CierrePOSVentas_Result>().HasNoKey();
            modelBuilder.Entity<ConteoCaja_Result>().HasNoKey();
            modelBuilder.Entity<ConteoInvFisico_Result>().HasNoKey();
            modelBuilder.Entity<CostoPromArt_Result>().HasNoKey();
            modelBuilder.Entity<CtasSeleccion_Result>().HasNoKey();
            modelBuilder.Entity<CtasTipo_Result>().HasNoKey();
            modelBuilder.Entity<DocsResursiv_Result>().HasNoKey();
            modelBuilder.Entity<EstadoCaja_Result>().HasNoKey();
            modelBuilder.Entity<EstadoCajaTurnos_Result>().HasNoKey();
            modelBuilder.Entity<ExamDoc_Result>().HasNoKey();
            modelBuilder.Entity<HistPrecio_Result>().HasNoKey();
            modelBuilder.Entity<InfoArticulo_Result>().HasNoKey();
            // Order within this region carries no meaning, because each call touches only its own
            // type. A new result type can be inserted at any position, and listing one twice just
            // reapplies the same keyless setting.
            modelBuilder.Entity<ExamDocItcontab_Result>().HasNoKey();
            modelBuilder.Entity<ExamDocItems_Result>().HasNoKey();
            modelBuilder.Entity<Kardex_Result>().HasNoKey();
            modelBuilder.Entity<ListadoArticulos_Result>().HasNoKey();
            modelBuilder.Entity<ListComp_Result>().HasNoKey();
            modelBuilder.Entity<ListCompEG_Result>().HasNoKey();
            modelBuilder.Entity<ListCompFC_Result>().HasNoKey();
            modelBuilder.Entity<ListCompNI_Result>().HasNoKey();
            modelBuilder.Entity<ListCompRC_Result>().HasNoKey();
            modelBuilder.Entity<ListCompSCNI_Result>().HasNoKey();
            modelBuilder.Entity<LogPrecio_Result>().HasNoKey();
            modelBuilder.Entity<LogPrecioPendiente_Result>().HasNoKey();
            modelBuilder.Entity<MovArticuloFecha_Result>().HasNoKey();
            modelBuilder.Entity<MoviCXCP_Result>().HasNoKey();
            modelBuilder.Entity<NivelaCosto_Result>().HasNoKey();
            modelBuilder.Entity<PCs_Result>().HasNoKey();
            modelBuilder.Entity<PedProv_Result>().HasNoKey();
            modelBuilder.Entity<PreciosArticulo_Result>().HasNoKey();
            modelBuilder.Entity<ProvArt_Result>().HasNoKey();
            modelBuilder.Entity<ProvArt2_Result>().HasNoKey();
            modelBuilder.Entity<RecordVentas_Result>().HasNoKey();
            modelBuilder.Entity<ReCostear_Result>().HasNoKey();
            modelBuilder.Entity<Resumen_Result>().HasNoKey();
            modelBuilder.Entity<ResumenMovArt_Result>().HasNoKey();
            modelBuilder.Entity<RotacionInven_Result>().HasNoKey();
            modelBuilder.Entity<SaldoCuenta_Result>().HasNoKey();
            modelBuilder.Entity<SaldoCuentaTer_Result>().HasNoKey();
            modelBuilder.Entity<SaldosArt_Result>().HasNoKey();
            modelBuilder.Entity<SaldosArtBod_Result>().HasNoKey();
            modelBuilder.Entity<SaldosArtBodCuenta_Result>().HasNoKey();
            modelBuilder.Entity<SaldosArtKitProd_Result>().HasNoKey();
            modelBuilder.Entity<SaldosCtas_Result>().HasNoKey();
            modelBuilder.Entity<SaldosCXCP_Result>().HasNoKey();
            modelBuilder.Entity<SaldosCXCPTer_Result>().HasNoKey();
            modelBuilder.Entity<SaldosInventarioX_Result>().HasNoKey();
            modelBuilder.Entity<SaldosParaDepreciar_Result>().HasNoKey();
            modelBuilder.Entity<SaldosTer_Result>().HasNoKey();
            modelBuilder.Entity<SaldoTotalCuenta_Result>().HasNoKey();
            // Result classes are configured only as keyless here. Their properties map to result
            // columns by EF's naming convention unless configured elsewhere, so a query must
            // return columns whose names match the property names of the result type it is read
            // into.
            modelBuilder.Entity<seguridad_ObtenerUsuarios_Result>().HasNoKey();
            modelBuilder.Entity<seguridad_Roles_Result>().HasNoKey();
            modelBuilder.Entity<Usuarios_Result>().HasNoKey();
            modelBuilder.Entity<AproPedCarte_Result>().HasNoKey();
            modelBuilder.Entity<ArtiSeries_Result>().HasNoKey();
            modelBuilder.Entity<ArtUltCostoCompraRelativo_Result>().HasNoKey();
            modelBuilder.Entity<BloquearExistencias_Result>().HasNoKey();
            modelBuilder.Entity<CancelarTerceros_Result>().HasNoKey();
            modelBuilder.Entity<CIDItFpagosV2_Result>().HasNoKey();
            modelBuilder.Entity<ClientesSinRuta_Result>().HasNoKey();
            modelBuilder.Entity<Comprobante_Result>().HasNoKey();
            modelBuilder.Entity<ComprobanteLento_Result>().HasNoKey();
            modelBuilder.Entity<ComprobSinRequerido_Result>().HasNoKey();
            modelBuilder.Entity<Conciliabanco_Result>().HasNoKey();
            modelBuilder.Entity<ContabSaldosCuentasInventario_Result>().HasNoKey();
            modelBuilder.Entity<Contrato_Result>().HasNoKey();
            modelBuilder.Entity<CostosMalos_Result>().HasNoKey();
            modelBuilder.Entity<CRMFaqs_Result>().HasNoKey();
            modelBuilder.Entity<CRMIncidencias_Result>().HasNoKey();
            modelBuilder.Entity<CRMTagsdefIncid_Result>().HasNoKey();
            modelBuilder.Entity<CuentaMapNifPvt_Result>().HasNoKey();
            modelBuilder.Entity<CxCCarteraEstandar_Result>().HasNoKey();
            modelBuilder.Entity<CxCComi_Result>().HasNoKey();
            modelBuilder.Entity<CxCX_Result>().HasNoKey();
            modelBuilder.Entity<DataCredito_Result>().HasNoKey();
            modelBuilder.Entity<DepreciacionActivosFijos_Result>().HasNoKey();
            modelBuilder.Entity<DescuentosDetallados_Result>().HasNoKey();
            modelBuilder.Entity<Documentos_Result>().HasNoKey();
            modelBuilder.Entity<ExamInvenX_Result>().HasNoKey();
            modelBuilder.Entity<ExogenaDIANmov_Result>().HasNoKey();
            modelBuilder.Entity<ExogenaDIANmovSaldos_Result>().HasNoKey();
            modelBuilder.Entity<ExtractoBodega_Result>().HasNoKey();
            modelBuilder.Entity<Flujodoc_Result>().HasNoKey();
            modelBuilder.Entity<InfCxc_Result>().HasNoKey();
            modelBuilder.Entity<InfCxc2_Result>().HasNoKey();
            modelBuilder.Entity<InfMetas_Result>().HasNoKey();
            modelBuilder.Entity<InfoComprasLantarix_Result>().HasNoKey();
            modelBuilder.Entity<InfoVentasLantarix_Result>().HasNoKey();
            modelBuilder.Entity<InfPromociones_Result>().HasNoKey();
            modelBuilder.Entity<InfRiesgoDet_Result>().HasNoKey();
            modelBuilder.Entity<InfTrasladosBodega_Result>().HasNoKey();
            modelBuilder.Entity<InfVentasxArticulo_Result>().HasNoKey();
            modelBuilder.Entity<Invenfis_Result>().HasNoKey();
            modelBuilder.Entity<InventariosSeparados_Result>().HasNoKey();
            modelBuilder.Entity<InventCostoPromedioArticulo_Result>().HasNoKey();
            modelBuilder.Entity<InventSaldosInventario_Result>().HasNoKey();
            modelBuilder.Entity<Itcontab2_Result>().HasNoKey();
            modelBuilder.Entity<Items_Result>().HasNoKey();
            modelBuilder.Entity<ItprestacionsocialList_Result>().HasNoKey();
            modelBuilder.Entity<LibroAuxiliarCuentas_Result>().HasNoKey();
            modelBuilder.Entity<LiquidarTerceros_Result>().HasNoKey();
            modelBuilder.Entity<ListadoDevolucionesItart_Result>().HasNoKey();
            modelBuilder.Entity<ListadoPromociones_Result>().HasNoKey();
            modelBuilder.Entity<LTer_Result>().HasNoKey();
            modelBuilder.Entity<MovimientoContable_Result>().HasNoKey();
            // Because keyless rows have no identity, EF does not merge duplicates. A query that
            // returns two identical rows for this or any other result type yields two separate
            // objects, and the same row read by two queries is never the same instance.
            modelBuilder.Entity<MovimientoCuentaTer_scalar_Result>().HasNoKey();
            modelBuilder.Entity<NomiDirectorioContratos_Result>().HasNoKey();
            modelBuilder.Entity<NomiLiquidacionFinalAjuste_Result>().HasNoKey();
            modelBuilder.Entity<NomiOrdenPago_Result>().HasNoKey();
            modelBuilder.Entity<NomiPlanillaResumen_Result>().HasNoKey();
            modelBuilder.Entity<NomiPromediosDetalle_Result>().HasNoKey();
            modelBuilder.Entity<NomiProvisiones_Result>().HasNoKey();
            modelBuilder.Entity<NomiResuLiquidaNomina_Result>().HasNoKey();
            modelBuilder.Entity<NomiSalarioBase_Result>().HasNoKey();
            modelBuilder.Entity<NomiSaldoPrestamosDCEmpleados_Result>().HasNoKey();
            modelBuilder.Entity<PedidoConAgotados_Result>().HasNoKey();
            modelBuilder.Entity<PlanillaIntegrada_Result>().HasNoKey();
            modelBuilder.Entity<PyGx_Result>().HasNoKey();
            modelBuilder.Entity<RecaudoComi_Result>().HasNoKey();
            modelBuilder.Entity<RecaudoxEdades_Result>().HasNoKey();
            modelBuilder.Entity<RecordVentasCompacto_Result>().HasNoKey();
            modelBuilder.Entity<RecordVentasCompactoGrupos_Result>().HasNoKey();
            modelBuilder.Entity<RecordVentasCompactoMovimiento_Result>().HasNoKey();
            modelBuilder.Entity<RecordVentasDinamico_Result>().HasNoKey();
            modelBuilder.Entity<RentabArt_Result>().HasNoKey();
            modelBuilder.Entity<ResumenVentasWP_Result>().HasNoKey();
            modelBuilder.Entity<ResumenVentasWPBoni_Result>().HasNoKey();
            modelBuilder.Entity<ResumenVentasWPCaja_Result>().HasNoKey();
            modelBuilder.Entity<ResumenVentasWPContab_Result>().HasNoKey();
            modelBuilder.Entity<ResumenVentasWPDto_Result>().HasNoKey();
            modelBuilder.Entity<ResumenVentasWPIvas_Result>().HasNoKey();
            modelBuilder.Entity<RptDef_Result>().HasNoKey();
            modelBuilder.Entity<SaldoDocumento_Result>().HasNoKey();
            modelBuilder.Entity<SaldoprestacionsocialList_Result>().HasNoKey();
            modelBuilder.Entity<SaldoPuntos_Result>().HasNoKey();
            modelBuilder.Entity<SaldosCXCP_TRM_Result>().HasNoKey();
            modelBuilder.Entity<SaldosCXCPEmpleado_Result>().HasNoKey();
            modelBuilder.Entity<SaldosInventariosParaCancelacionTotal_Result>().HasNoKey();
            modelBuilder.Entity<SalinvX5V3_Result>().HasNoKey();
            modelBuilder.Entity<TablaCostos_Result>().HasNoKey();
            modelBuilder.Entity<TiempolaboralGeneralPeriodo_Result>().HasNoKey();
            modelBuilder.Entity<UltCostoCompraPromedio_Result>().HasNoKey();
            modelBuilder.Entity<VentappSeguimientoRuta_Result>().HasNoKey();
            modelBuilder.Entity<VentappSeguimientoRutaDetalle_Result>().HasNoKey();
            modelBuilder.Entity<VentasComi_Result>().HasNoKey();
            modelBuilder.Entity<VentasSinCompra_Result>().HasNoKey();
            // Keyless types can point to regular entities through navigations, but no entity can
            // point back to them as a principal. So the result types registered in this region
            // cannot serve as the target of a foreign key in any of the maps above.
            modelBuilder.Entity<ZonasVendedor_Result>().HasNoKey();

            #endregion

            // Runs after both regions, so an implementation in another part of ERPContext sees
            // every mapping and result type already registered. Any setting it applies wins over
            // those above. If no part of the partial class implements the method, this call has no
            // effect.
            OnModelCreatingPartial(modelBuilder);
        }

        /// <summary>
        /// A partial method that returns void and has no access modifier is implicitly private. At
        /// most one other part of ERPContext may supply its body, and that body must match this
        /// signature.
        /// </summary>
        partial void OnModelCreatingPartial(ModelBuilder modelBuilder);
        #endregion

    }
}
