/*
 * Registers a long list of result and row types with the Entity Framework Core model as keyless
 * entity types, so rows read from the database can be materialized into them. Every registration
 * is the same two-step chain: HasNoKey on the type's builder, then the IgnoreAllNavProperties
 * extension on that builder. The single method takes the ModelBuilder from its caller and only
 * adds configuration to it, so it has effect only while that builder is still producing the model.
 * Because the model is normally built once per context type and then reused, adding a type here
 * takes effect only when a model is built again.
 */
using System;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Results; //Results on DAL
using ERP.DAL.Core.Mapping; //Mappings on DAL
using Microsoft.Data.SqlClient;
using ERP.Entities.Results.Commission;
using ERP.Entities.Results.CRM;
using ERP.Entities.Results.Document;
using ERP.Entities.Results.DocumentManagament;
using ERP.Entities.Results.General;
using ERP.Entities.Results.IFRS;
using ERP.Entities.Results.Integration;
using ERP.Entities.Results.Integration.Vision;
using ERP.Entities.Results.POS;
using ERP.Entities.Results.Sales.Goals;
using ERP.Entities.Results.Sales.Loyalty;
using ERP.Entities.Results.Sales.Prices;
using ERP.Entities.Results.SalesForce;
using ERP.Entities.Results.SQL;
using ERP.Entities.Temp.Pellarel;
using ERP.Entities.Results.Accounting;
using ERP.Entities.Results.AccountsPayable;
using ERP.Entities.Results.AccountsReceivable;
using ERP.Entities.Results.Article;
using ERP.Entities.Results.BillingBatch;
using ERP.Entities.Results.BillingElectronic;
using ERP.Entities.Results.CashFlow;
using ERP.Entities.Results.CEDI;
using ERP.Entities.Results.FixedAssets;
using ERP.Entities.Results.Inventory;
using ERP.Entities.Results.Locale;
using ERP.Entities.Results.Payments;
using ERP.Entities.Results.Payroll;
using ERP.Entities.Results.Payroll.Taxes;
using ERP.Entities.Results.Projects;
using ERP.Entities.Results.Purchase;
using ERP.Entities.Results.Sales;
using ERP.Entities.Results.Sales.Customers;
using ERP.Entities.Results.Sales.Promotions;
using ERP.Entities.Results.Sales.Route;
using ERP.Entities.Results.Taxes;
using ERP.Entities.Results.ThirdParty;
using ERP.Entities.DTO.Payroll;
using ERP.Entities.Integration.InlogWms;
namespace ERP.DAL.Core
{
    /// <summary>
    /// Context para entrar en relacion con BDC
    /// </summary>
    public partial class ERPContext : DbContext, IERPContext
    {

        #region Results
        /// <summary>
        /// Adds keyless configuration for every listed type to the given builder and returns
        /// nothing. Each Entity&lt;T&gt;() call returns the one builder EF keeps for T, creating it
        /// on first use, so the calls are independent and their order has no effect. A null
        /// modelBuilder fails with a NullReferenceException on the first call, before any type is
        /// registered. If the same type is configured elsewhere with a key, that configuration and
        /// this one contradict each other for the same builder.
        /// </summary>
        public void OnModelCreatingResults(ModelBuilder modelBuilder)
        {

            // With no key, EF never tracks these instances, even in a query that would track other
            // types, and performs no identity resolution. For example, if a query returns two
            // identical rows for this type, the result holds two separate objects rather than one
            // shared instance.
            modelBuilder.Entity<ArtGrupoCtasVigenciaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CcostoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ConceptoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ConciliaBancoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ConciliacionesResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CtasIngreDevResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CuentaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<GrupoCtasFideProgramaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<GrupoCtasResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ParamMediosColResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ParamMediosNatResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SaldosCtasB_Result>().HasNoKey().IgnoreAllNavProperties();


            // Keyless types can't be saved through the change tracker. Passing an instance of any
            // type in this block to Add, Update or Remove and then calling SaveChanges throws
            // InvalidOperationException. Writes for this data have to go through SQL commands
            // rather than through these types.
            modelBuilder.Entity<DocumentoCircularizacionProveedoresResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CarteraInfoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArtAtributoBusquedaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArticuloArtTagResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<Articulobase_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArticulobaseBusquedaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArticuloBusquedaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArticuloKeyValueResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArticuloPesoVolumenResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArticuloResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArtOpcionesValorTextoAtributo_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArtTagResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArtTipoAtributoBusquedaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArtTipoCaducidadResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArtValorAtributoArticuloMaestro_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArtValorAtributoArticuloMaestroResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArtVarianteCombinacion_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CodBarResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<FindArticuloByCodbar_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<GrupoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<LineaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<MarcaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ProvArtResult>().HasNoKey().IgnoreAllNavProperties();

            // When rows for these types come from raw SQL, every mapped property needs a column of
            // the same name in the result set, or materialization throws. Columns with no matching
            // property are ignored. Adding a property to one of these classes therefore requires
            // the query that fills it to return that column.
            modelBuilder.Entity<ConsServicioResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ContratoCopResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CopropiedadResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentCopropiedadInfoResult>().HasNoKey().IgnoreAllNavProperties();

            // EF Core does not allow a keyless type to hold collection navigations or to be the
            // target of a navigation from another entity. A navigation left configured on one of
            // these types would fail model validation when the model is built. That failure would
            // stop the context from being used at all, not just queries for the one type.
            modelBuilder.Entity<ItEstadoFEResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ChequeEstadoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ChequeResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CondiPagoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<FlujoChequeResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<FPagoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RecaudoPosFResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TurnoCajaResult>().HasNoKey().IgnoreAllNavProperties();


            // These two registrations stand alone in their block. Like every other line in this
            // method, they chain HasNoKey first and IgnoreAllNavProperties second on the same
            // builder.
            modelBuilder.Entity<PlaniEntregaDetResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PlanientregaResult>().HasNoKey().IgnoreAllNavProperties();

            // A keyless type can't be the principal side of a relationship, because no key exists
            // for a foreign key to point at. Any relationship that needs one of these types as its
            // principal has to be modelled on a keyed type instead.
            modelBuilder.Entity<GrupoReglaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ReglaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ActividadResult>().HasNoKey().IgnoreAllNavProperties();           
            modelBuilder.Entity<ContactoSearchResult>().HasNoKey().IgnoreAllNavProperties();           
            modelBuilder.Entity<FaqSearchResult>().HasNoKey().IgnoreAllNavProperties();           
            modelBuilder.Entity<IncidenciaSearchResult>().HasNoKey().IgnoreAllNavProperties();      
            modelBuilder.Entity<ProspectoResult>().HasNoKey().IgnoreAllNavProperties();            
            modelBuilder.Entity<ProspectoSearchResult>().HasNoKey().IgnoreAllNavProperties();      
            modelBuilder.Entity<SegIncidenciaResult>().HasNoKey().IgnoreAllNavProperties();        
            modelBuilder.Entity<TagDefResult>().HasNoKey().IgnoreAllNavProperties();
           
            // If a column holds NULL but the matching property is a non-nullable value type,
            // reading that row throws rather than producing a default. For example, a NULL in a
            // decimal column mapped to decimal rather than decimal? makes the whole query fail at
            // that row.
            modelBuilder.Entity<ActualSalesDimensionGoalResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<AreaDatosResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ClienteSearchResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CompanyPriceSettingResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CuentasTipoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentoCircularizacionClienteResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentoInfo_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentoNoInventariadoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentRevisedResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<FideProgramaSearchResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<FindArticulo_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<gsItpedidoservicio_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<gsPedidoservicio_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ImptoimpuestoSearchResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<Inventdim_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<Inventsum_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<Itcontab_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ItinventResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<objvenresultado_Result>().HasNoKey().IgnoreAllNavProperties();
            // Types are registered here whatever their names, including ones without a Result
            // suffix such as this one. A class with a non-result name that is also meant to be
            // read and written as a keyed table would lose its key and change tracking through
            // this call.
            modelBuilder.Entity<PedidoLogisticaPellarelTemp>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PedidoVentaAprobaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PediprovdetCantidadBodegaOrdenCompraResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ItartRemisionRecepcionCompraResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<Rutaven_result>().HasNoKey().IgnoreAllNavProperties();
            // This is another registration of a type whose name has no Result suffix. It gets the
            // same keyless treatment as the result types around it.
            modelBuilder.Entity<SalesOrderCheck>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SalesOrderConfirmPickingItemResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SearchArticuloResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SearchGrupoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SearchMarcaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SearchScriptCambiosDbResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SolicitudAutorizaOperacionResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<VariantsArticle_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<versionapp_Result>().HasNoKey().IgnoreAllNavProperties();

            // Blocks are separated only by blank lines and carry no configuration of their own.
            // Moving a registration between blocks changes nothing in the built model.
            modelBuilder.Entity<ClaseDocResult>().HasNoKey().IgnoreAllNavProperties();        
            modelBuilder.Entity<ComprobantesResult>().HasNoKey().IgnoreAllNavProperties();    
            // Like the result types, this type is keyless, so its instances come back untracked
            // and detached from any context. Changing one of its properties after a query has no
            // effect on the database.
            modelBuilder.Entity<DocAno>().HasNoKey().IgnoreAllNavProperties();                
            modelBuilder.Entity<DocImpuDesigualResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentContabItartResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentContabResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentElectronicBillingResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ImptoForElectronicBillingResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ItFpagoForElectronicBillingResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ItartForElectronicBillingResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<Exception>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentEntityWithResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentInfoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentItartEntityWithResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentItcontabAuditCuentaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentoComprobanteResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentoProcesoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentVerifierItartResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentVerifierItfpagoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentVerifierResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<FlujoDocResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ItartGeneralResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ItFpagoInfoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ItRecaudoVerifica_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ProcesoResult>().HasNoKey().IgnoreAllNavProperties();
            // Since keyless types have no identity, instances read in different queries for what
            // looks like the same row are unrelated objects. Comparing them by reference always
            // gives false, even when every value matches.
            modelBuilder.Entity<QueueDocument>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ResolFiscalVencimiento>().HasNoKey().IgnoreAllNavProperties();
            // A type whose name ends in DTO is also registered as a keyless entity here, which
            // puts it into the EF model. Once registered, it can be used as the element type of a
            // raw SQL query on this context.
            modelBuilder.Entity<ContratoVenceDTO>().HasNoKey().IgnoreAllNavProperties();

            // Every registration adds one more entity type to the model that is built for this
            // context. The cost of building that model grows with the number of types, but it is
            // paid when the model is built, not on each query.
            modelBuilder.Entity<ResolInfoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TipodocGrupoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TipodocResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TmpFacturasResult>().HasNoKey().IgnoreAllNavProperties();  
            modelBuilder.Entity<ArchivoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ClasifiDocResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ProceNegocioResult>().HasNoKey().IgnoreAllNavProperties();
            // Reading several of these types in one request costs one query per type, because no
            // navigation joins them. Each query materializes only its own flat rows.
            modelBuilder.Entity<AtfActivoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<AtfCtasPerfilContabResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<AtfFactorConsumoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<AtfGrupoActivoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<AtfItfactorConsumoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<AtfLibroDepreciaActivoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<AtfLibroDepreciaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<AtfPerfilContabResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<AtfUbicacionActivoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SaldosParaDepreciarResult>().HasNoKey().IgnoreAllNavProperties();


            // These registrations take no table or view name. Any mapping to a named object, or a
            // raw SQL query that supplies the rows, has to come from outside this method.
            modelBuilder.Entity<EmpresaWPResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<FechaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<LogTransacResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RptDefResult>().HasNoKey().IgnoreAllNavProperties();
            // The type argument alone decides which builder is configured. Two classes with the
            // same simple name in different namespaces would be two separate entity types here.
            modelBuilder.Entity<CuentaMapIFRSResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<NicfResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<NiifTaxonomiaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RevelacionResult>().HasNoKey().IgnoreAllNavProperties();

            // Keyless instances hold only the scalar values read from the columns. Nothing on them
            // is lazily loaded, so reading a property never triggers another database round trip.
            modelBuilder.Entity<VisionPedidoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<VisionReciboCajaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<HojasLibroResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TmpImportacionesFacturaResumidaResult>().HasNoKey().IgnoreAllNavProperties();
            // Properties EF can map by convention are taken from each class's public properties
            // with a getter and a setter. Renaming a property renames the column it expects, which
            // breaks any query that still returns the old column name.
            modelBuilder.Entity<ArticuloRecosteoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ArticuloSugeridoParaCosteoItinventResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<BodegaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<BodegaSearchResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<FiltroBodegaSaldoRotacionResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<InvenFisDetComparaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<InvenFisDetPrintResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<InvenFisDetResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<MovCostoError_Result>().HasNoKey().IgnoreAllNavProperties();
            // A type whose name ends in _V is registered like the others. If it is read from a
            // database view, that view mapping is not set here.
            modelBuilder.Entity<SaldosArt_V>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SaldosArtKitProdResult>().HasNoKey().IgnoreAllNavProperties();
            
            
            // Registering a type here does not run any query or touch the database. Only building
            // the model and later queries for the type involve the database.
            modelBuilder.Entity<LicRecursoVersionAplicacionResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<SearchLicenceResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<UserAccountResult>().HasNoKey().IgnoreAllNavProperties();
            // Each type in this run is configured in isolation. Removing one line only removes
            // that type from the model, and a query for it afterwards throws because the type is
            // no longer part of the model.
            modelBuilder.Entity<BarrioResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CiudadResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CorregimientoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DptoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PaisResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ZonaResult>().HasNoKey().IgnoreAllNavProperties();
            // Results of these types can be filtered, sorted or projected with LINQ after the raw
            // query. EF composes those operators over the SQL only when that SQL can be used as a
            // subquery.
            modelBuilder.Entity<PagoDaviviendaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PaymentsResult>().HasNoKey().IgnoreAllNavProperties();
            // These types are read-only from EF's point of view. When a process needs to store
            // values derived from them, it has to write them to a keyed type or through SQL
            // commands.
            modelBuilder.Entity<ConceptoReteCodResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<EmpleadoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<LimiteResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ReteCodigoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ReteDeducMensualResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RetencionMinimaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RetePoliticaAplicaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RetePorceFijoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ReteResultadoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<UvtResult>().HasNoKey().IgnoreAllNavProperties();
            // Odd spellings in type names, such as the trailing x on this one, have no effect on
            // configuration. Only the class itself is referenced.
            modelBuilder.Entity<AcumuladoVacacionesResultx>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ConceptoFijoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ConceptonominaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ConceptoNovResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ConceptoNovTipodocResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<conceptosPorAusentismoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ContratoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DiaNoLaboralResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentExaminerItNomiResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentNominaInfoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentoClientesResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentoNominaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<HistoLiquidaNominaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<HistoSalarioExtractoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<HistoSalarioResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<NominaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PeriocidadNominaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PeriodoNomiResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PlanillaIntegradaPlanoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ProyeccionVacacionesResult>().HasNoKey().IgnoreAllNavProperties();
            // Because these types carry no key, two result rows with the same values can't be told
            // apart by EF. Deduplication, if any is needed, has to happen in the query or in the
            // code that reads the rows.
            modelBuilder.Entity<CIDItFPagosTurnosResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CIDResuCompTurnosResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CierrePOSCajaVentasTurnosResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<CierrePOSVentasTurnosResult>().HasNoKey().IgnoreAllNavProperties();
            // Single-type lines like this have no ordering dependency on the lines before or after
            // them. New registrations can be appended anywhere inside the method.
            modelBuilder.Entity<ProyectosResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ComprasResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PediprovdetResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PediprovOrdenCompraPreliminarResult>().HasNoKey().IgnoreAllNavProperties();
            // This is a type with no Result suffix registered as keyless. Any code that expects to
            // update it through SaveChanges will fail for the same reason as every other type in
            // this method.
            modelBuilder.Entity<OrdenCompraIdNumExterno>().HasNoKey().IgnoreAllNavProperties();
            // Keyless instances returned by a query are not attached to the context. Disposing the
            // context afterwards leaves the already-materialized objects usable as plain in-memory
            // values.
            modelBuilder.Entity<ClienteGeoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TerVendResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<MetaItemResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<MetaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<VentasEfeCasaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<VentasEfecGResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<NovePuntosResult>().HasNoKey().IgnoreAllNavProperties();
            // Property types must be ones EF can map, or be ignored, for model building to
            // succeed. An unmappable public property on any registered class makes the whole model
            // fail to build, not just that one type.
            modelBuilder.Entity<ArtsModeloPreResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ListprecioResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ModeloPrecioResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PrecioArchiPlanoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PrecioBuscArtResult>().HasNoKey().IgnoreAllNavProperties();           
            modelBuilder.Entity<PrecioResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<LimitePromoResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PromoSorteoResult>().HasNoKey().IgnoreAllNavProperties();
            // Each registered type appears once in this method. A type listed twice would still
            // get a single builder, so the duplicate call would only repeat the same
            // configuration.
            modelBuilder.Entity<DiaSemanaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RutaVenDetResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RutaVenProgramacionDiaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RutaVenProgramaResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RutaVenResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RentabilidadResuResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<VendedorResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<PdaResult>().HasNoKey().IgnoreAllNavProperties();
            // A keyless entity registered here is part of the context's model, so Set<T>()
            // resolves for it. What rows that set returns depends on mapping or SQL supplied
            // outside this method.
            modelBuilder.Entity<ChangeTrackingTableName>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<InfoTableRelationsResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<RolePrincipaldField>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<UsuarioSQL_Result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentImptoTareteResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TareteResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TarivaResult>().HasNoKey().IgnoreAllNavProperties();

            // Search-style results like these may return many rows. Since they are untracked,
            // memory for them is released once the caller drops its references, without the
            // context holding on to them.
            modelBuilder.Entity<ResultBuscTerResult>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TerceroResult>().HasNoKey().IgnoreAllNavProperties();
            // This is another name without a Result suffix. It is treated as a keyless read model
            // like the rest, with no key and no tracking.
            modelBuilder.Entity<TercerosRefactor>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<TerGrupoResult>().HasNoKey().IgnoreAllNavProperties();
           
            // Types holding only key or foreign-key columns are still keyless here. EF does not
            // treat their id properties as keys, even when the property names look like key names.
            modelBuilder.Entity<ArticuloFKField>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentFKField>().HasNoKey().IgnoreAllNavProperties();            
            modelBuilder.Entity<DocumentFKAndFields>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentIdField>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ExtractobIdField>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<DocumentTipoNumeroField>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<ItartIdItartRelaId>().HasNoKey().IgnoreAllNavProperties();
            // This is the last type before the wms group. Its configuration is the same two-step
            // chain as every other line in the method.
            modelBuilder.Entity<Usuarios_Result>().HasNoKey().IgnoreAllNavProperties();
            //wms
            modelBuilder.Entity<wms_confirmacion_dev_cliente_cabecera_result>().HasNoKey().IgnoreAllNavProperties();
            // The wms result types follow the same pattern. Any snake_case class name is used
            // exactly as declared, and column names come from the property names of each class.
            modelBuilder.Entity<wms_confirmacion_dev_cliente_detalle_result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<wms_confirmacion_dev_proveedor_cabecera_result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<wms_confirmacion_dev_proveedor_detalle_result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<wms_confirm_regula_stock_result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<wms_log_result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<wms_orden_cabecera_result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<wms_orden_detalle_result>().HasNoKey().IgnoreAllNavProperties();
            modelBuilder.Entity<wms_planilladetalle_result>().HasNoKey().IgnoreAllNavProperties();
            // This is the final registration in the method. After it, the builder has been given
            // keyless configuration for every type listed above, and nothing else has been changed
            // on it.
            modelBuilder.Entity<wms_planilla_result>().HasNoKey().IgnoreAllNavProperties();


        }
        #endregion
    }

}
