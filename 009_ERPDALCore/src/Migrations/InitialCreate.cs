using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Reverses the initial schema. Company foreign keys come off first, then the tables go
        /// from the most dependent to the least, and the core tables (empresa, cuenta, tercero,
        /// fpago, pais and the rest) go last. SQL Server rejects DROP TABLE on a table that another
        /// table's foreign key still references, so changing this order or moving a table can make
        /// the rollback fail partway through. Migration operations are not guaranteed to run in one
        /// transaction, so a failure here can leave the database partly dropped.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The tables from actiecon to tercero reference empresa, and empresa is dropped before
            // them. Removing each FK_*_empresa link first is what lets empresa be dropped while
            // these tables still exist. Any new table that references empresa and is dropped after
            // it needs its own DropForeignKey in this block.
            migrationBuilder.DropForeignKey(
                name: "FK_actiecon_empresa",
                schema: "dbo",
                table: "actiecon");

            migrationBuilder.DropForeignKey(
                name: "FK_barrio_empresa",
                schema: "dbo",
                table: "barrio");

            migrationBuilder.DropForeignKey(
                name: "FK_ciudad_empresa",
                schema: "dbo",
                table: "ciudad");

            migrationBuilder.DropForeignKey(
                name: "FK_condipago_empresa",
                schema: "dbo",
                table: "condipago");

            migrationBuilder.DropForeignKey(
                name: "FK_cuenta_empresa",
                schema: "dbo",
                table: "cuenta");

            migrationBuilder.DropForeignKey(
                name: "FK_dpto_empresa",
                schema: "dbo",
                table: "dpto");

            migrationBuilder.DropForeignKey(
                name: "FK_fpago_empresa",
                schema: "dbo",
                table: "fpago");

            migrationBuilder.DropForeignKey(
                name: "FK_imptoimpuesto_empresa",
                schema: "dbo",
                table: "imptoimpuesto");

            migrationBuilder.DropForeignKey(
                name: "FK_pais_empresa",
                schema: "dbo",
                table: "pais");

            migrationBuilder.DropForeignKey(
                name: "FK_periodos_empresa",
                schema: "dbo",
                table: "periodos");

            migrationBuilder.DropForeignKey(
                name: "FK_tarbomb_empresa",
                schema: "dbo",
                table: "tarbomb");

            migrationBuilder.DropForeignKey(
                name: "FK_tarete_empresa",
                schema: "dbo",
                table: "tarete");

            migrationBuilder.DropForeignKey(
                name: "FK_tarica_empresa",
                schema: "dbo",
                table: "tarica");

            migrationBuilder.DropForeignKey(
                name: "FK_tercero_empresa",
                schema: "dbo",
                table: "tercero");

            // fpago is dropped after cuenta and tercero, so its links to both have to be removed
            // before those two tables can go. The same applies to this constraint and to
            // FK_fpago_tercero below.
            migrationBuilder.DropForeignKey(
                name: "FK_fpago_cuenta",
                schema: "dbo",
                table: "fpago");

            // This is another fpago constraint that must go before its referenced table is
            // dropped. Which table it points to is set where the constraint is created, not in
            // this method.
            migrationBuilder.DropForeignKey(
                name: "FK_fpago_redondefectictagasto",
                schema: "dbo",
                table: "fpago");

            // tarbomb is dropped after cuenta, so its link to cuenta is cleared here first.
            migrationBuilder.DropForeignKey(
                name: "FK_tarbomb_cuenta",
                schema: "dbo",
                table: "tarbomb");

            // tarete holds two separate links that affect cuenta, and both must be removed before
            // cuenta is dropped. This drop and the next one cover them.
            migrationBuilder.DropForeignKey(
                name: "FK_tarete_cuenta",
                schema: "dbo",
                table: "tarete");

            migrationBuilder.DropForeignKey(
                name: "FK_tarete_cuentainversa",
                schema: "dbo",
                table: "tarete");

            // tarica is dropped after cuenta, so this constraint is removed ahead of the table
            // drops.
            migrationBuilder.DropForeignKey(
                name: "FK_tarica_ctareticaID",
                schema: "dbo",
                table: "tarica");

            // This is the last foreign key that blocks the core tables. Every constraint between
            // the core tables is gone after this line, so the bare DropTable calls at the end can
            // run in any order among themselves.
            migrationBuilder.DropForeignKey(
                name: "FK_fpago_tercero",
                schema: "dbo",
                table: "fpago");

            // From here on each table is dropped only after every table that references it has
            // been dropped. Deleting a table also deletes its indexes and its own outgoing foreign
            // keys, so the constraints above are the only ones that need dropping by hand.
            migrationBuilder.DropTable(
                name: "__trackentitiesdeleted",
                schema: "dbo");

            // The version bookkeeping table is dropped in the same pass as everything else. After
            // rollback nothing from this schema is left to record a version.
            migrationBuilder.DropTable(
                name: "__VERSION",
                schema: "dbo");

            // Tables given without a schema are created in the connection's default schema, so
            // they are dropped from that schema too. If the default schema differs from the one
            // used during Up, these drops look for the tables in the wrong place.
            migrationBuilder.DropTable(
                name: "ActividadResult");

            migrationBuilder.DropTable(
                name: "ActualSalesDimensionGoalResult");

            migrationBuilder.DropTable(
                name: "AcumuladoVacacionesResultx");

            // Tables in a named schema must be dropped with that schema given. Without it the drop
            // resolves to the default schema and fails, or hits a table of the same name there.
            migrationBuilder.DropTable(
                name: "amordif",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "amortiza",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AproPedCarte_Result");

            // This table sits in the gd schema, and clasifidoc and procenegocio are dropped later
            // from the same schema. The schema itself is never dropped in this method.
            migrationBuilder.DropTable(
                name: "archivo",
                schema: "gd");

            migrationBuilder.DropTable(
                name: "ArchivoResult");

            migrationBuilder.DropTable(
                name: "AreaDatosResult");

            migrationBuilder.DropTable(
                name: "ArtAtributoBusquedaResult");

            migrationBuilder.DropTable(
                name: "artcostoarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artdimvariantearticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupoctasvigencia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtGrupoCtasVigenciaResult");

            migrationBuilder.DropTable(
                name: "artgrupodimalmacenamientoarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimalmacenamientoconfig",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimarticuloarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimarticuloconfig",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimseguimientoarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimseguimientoconfig",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arthistocompra",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "articuloarttag",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArticuloArtTagResult");

            migrationBuilder.DropTable(
                name: "Articulobase_Result");

            migrationBuilder.DropTable(
                name: "ArticulobaseBusquedaResult");

            migrationBuilder.DropTable(
                name: "ArticuloBusquedaResult");

            migrationBuilder.DropTable(
                name: "ArticuloFKField");

            migrationBuilder.DropTable(
                name: "ArticuloKeyValueResult");

            migrationBuilder.DropTable(
                name: "ArticuloPesoVolumenResult");

            migrationBuilder.DropTable(
                name: "ArticuloRecosteoResult");

            migrationBuilder.DropTable(
                name: "articulorelacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArticuloResult");

            migrationBuilder.DropTable(
                name: "ArticuloSugeridoParaCosteoItinventResult");

            migrationBuilder.DropTable(
                name: "ArtiSeries_Result");

            migrationBuilder.DropTable(
                name: "artkit",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtOpcionesValorTextoAtributo_Result");

            migrationBuilder.DropTable(
                name: "artopcionesvalortipoatributo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtSaldoCant_Result");

            migrationBuilder.DropTable(
                name: "ArtSaldoCosto_Result");

            migrationBuilder.DropTable(
                name: "artsfavoritovend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artsmodelopre",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtsModeloPreResult");

            migrationBuilder.DropTable(
                name: "artspromo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtTagResult");

            migrationBuilder.DropTable(
                name: "ArtTipoAtributoBusquedaResult");

            migrationBuilder.DropTable(
                name: "ArtTipoCaducidadResult");

            migrationBuilder.DropTable(
                name: "ArtUltCostoCompra_Result");

            migrationBuilder.DropTable(
                name: "ArtUltCostoCompraRelativo_Result");

            migrationBuilder.DropTable(
                name: "ArtUltImpoconsumo_Result");

            migrationBuilder.DropTable(
                name: "artvaloratributoarticulobase",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artvaloratributoarticulomaestro",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtValorAtributoArticuloMaestro_Result");

            migrationBuilder.DropTable(
                name: "ArtValorAtributoArticuloMaestroResult");

            migrationBuilder.DropTable(
                name: "artvalortexto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artvariantecombinacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ArtVarianteCombinacion_Result");

            migrationBuilder.DropTable(
                name: "atfaccesorioactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AtfActivoResult");

            migrationBuilder.DropTable(
                name: "atfctasperfilcontab",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AtfCtasPerfilContabResult");

            migrationBuilder.DropTable(
                name: "AtfFactorConsumoResult");

            migrationBuilder.DropTable(
                name: "AtfGrupoActivoResult");

            migrationBuilder.DropTable(
                name: "atfitfactorconsumo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AtfItfactorConsumoResult");

            migrationBuilder.DropTable(
                name: "atflibrodepreciaactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AtfLibroDepreciaActivoResult");

            migrationBuilder.DropTable(
                name: "AtfLibroDepreciaResult");

            migrationBuilder.DropTable(
                name: "AtfPerfilContabResult");

            migrationBuilder.DropTable(
                name: "AtfUbicacionActivoResult");

            migrationBuilder.DropTable(
                name: "BarrioResult");

            migrationBuilder.DropTable(
                name: "baseivadoc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "BloquearExistencias_Result");

            migrationBuilder.DropTable(
                name: "BodegaResult");

            migrationBuilder.DropTable(
                name: "BodegaSearchResult");

            migrationBuilder.DropTable(
                name: "cajapos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "cambiosapp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CancelarInventario_Result");

            migrationBuilder.DropTable(
                name: "CancelarTerceros_Result");

            migrationBuilder.DropTable(
                name: "CarteraInfoResult");

            migrationBuilder.DropTable(
                name: "CatalogoArticulos_Result");

            migrationBuilder.DropTable(
                name: "categoria",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CcostoResult");

            migrationBuilder.DropTable(
                name: "ChangeTrackingTableName");

            migrationBuilder.DropTable(
                name: "ChequeEstadoResult");

            migrationBuilder.DropTable(
                name: "ChequeResult");

            migrationBuilder.DropTable(
                name: "CIDBasesIVA_Result");

            migrationBuilder.DropTable(
                name: "CIDComprobs_Result");

            migrationBuilder.DropTable(
                name: "CIDDetalles_Result");

            migrationBuilder.DropTable(
                name: "CIDItFPagosTurnosResult");

            migrationBuilder.DropTable(
                name: "CIDItFpagosV2_Result");

            migrationBuilder.DropTable(
                name: "CIDLineas_Result");

            migrationBuilder.DropTable(
                name: "CIDResuComp_Result");

            migrationBuilder.DropTable(
                name: "CIDResuCompTurnosResult");

            migrationBuilder.DropTable(
                name: "CIDServicios_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSCajaOtros_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSCajaVentas_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSCajaVentasTurnosResult");

            migrationBuilder.DropTable(
                name: "CierrePOSUsuarios_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSVentas_Result");

            migrationBuilder.DropTable(
                name: "CierrePOSVentasTurnosResult");

            migrationBuilder.DropTable(
                name: "CiudadResult");

            migrationBuilder.DropTable(
                name: "ClaseDocResult");

            migrationBuilder.DropTable(
                name: "ClasifiDocResult");

            migrationBuilder.DropTable(
                name: "ClienteGeoResult");

            migrationBuilder.DropTable(
                name: "clientemarcavend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ClienteSearchResult");

            migrationBuilder.DropTable(
                name: "ClientesSinRuta_Result");

            // cntactivirel is in the crm schema. The crm parent tables it depends on (actividad,
            // contacto, campana, crmentidad and others) are dropped further down, after their
            // dependants.
            migrationBuilder.DropTable(
                name: "cntactivirel",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "codbar",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CodBarResult");

            migrationBuilder.DropTable(
                name: "coddianvalor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "codeudor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "codigos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "color",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CompanyPriceSettingResult");

            migrationBuilder.DropTable(
                name: "ComprasResult");

            migrationBuilder.DropTable(
                name: "Comprobante_Result");

            migrationBuilder.DropTable(
                name: "ComprobanteLento_Result");

            migrationBuilder.DropTable(
                name: "ComprobantesResult");

            migrationBuilder.DropTable(
                name: "ComprobSinRequerido_Result");

            migrationBuilder.DropTable(
                name: "ConceptoFijoResult");

            migrationBuilder.DropTable(
                name: "ConceptonominaResult");

            migrationBuilder.DropTable(
                name: "ConceptoNovResult");

            migrationBuilder.DropTable(
                name: "ConceptoNovTipodocResult");

            migrationBuilder.DropTable(
                name: "ConceptoResult");

            // th-schema payroll dependants are dropped here. Their parents (contrato, nomina,
            // conceptonomina, periodonomi, formula) come much later in the list.
            migrationBuilder.DropTable(
                name: "conceptoretecod",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ConceptoReteCodResult");

            migrationBuilder.DropTable(
                name: "conceptosporausentismo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "conceptosPorAusentismoResult");

            migrationBuilder.DropTable(
                name: "conciliabanco",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Conciliabanco_Result");

            migrationBuilder.DropTable(
                name: "ConciliaBancoResult");

            migrationBuilder.DropTable(
                name: "ConciliacionesResult");

            migrationBuilder.DropTable(
                name: "condicionpromo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CondiPagoResult");

            // ph-schema tables run from dependants to parents: consservicio here, contratocop
            // later, copropiedad last.
            migrationBuilder.DropTable(
                name: "consservicio",
                schema: "ph");

            migrationBuilder.DropTable(
                name: "ConsServicioResult");

            migrationBuilder.DropTable(
                name: "ContabSaldosCuentasInventario_Result");

            migrationBuilder.DropTable(
                name: "ContactoSearchResult");

            migrationBuilder.DropTable(
                name: "ConteoCaja_Result");

            migrationBuilder.DropTable(
                name: "ConteoInvFisico_Result");

            migrationBuilder.DropTable(
                name: "ContratoCopResult");

            migrationBuilder.DropTable(
                name: "ContratoResult");

            migrationBuilder.DropTable(
                name: "ContratoVenceDTO");

            migrationBuilder.DropTable(
                name: "CopropiedadResult");

            migrationBuilder.DropTable(
                name: "CorregimientoResult");

            migrationBuilder.DropTable(
                name: "costeo_artstmp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "costeo_seguimiento",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "costeoTmp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "costoart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CostoPromArt_Result");

            migrationBuilder.DropTable(
                name: "CostosMalos_Result");

            migrationBuilder.DropTable(
                name: "crmactivirel",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "CRMFaqs_Result");

            migrationBuilder.DropTable(
                name: "CRMIncidencias_Result");

            migrationBuilder.DropTable(
                name: "CRMTagsdefIncid_Result");

            migrationBuilder.DropTable(
                name: "ctaimpuesto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ctas",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ctasconceptonomi",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ctasflu",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ctasingredev",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CtasIngreDevResult");

            migrationBuilder.DropTable(
                name: "CtasSeleccion_Result");

            migrationBuilder.DropTable(
                name: "CtasTipo_Result");

            migrationBuilder.DropTable(
                name: "CuentaMapIFRSResult");

            migrationBuilder.DropTable(
                name: "CuentaMapNifPvt_Result");

            migrationBuilder.DropTable(
                name: "CuentaResult");

            migrationBuilder.DropTable(
                name: "CuentasTipoResult");

            migrationBuilder.DropTable(
                name: "cuentatipocuenta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CxCComi_Result");

            migrationBuilder.DropTable(
                name: "CxCX_Result");

            migrationBuilder.DropTable(
                name: "DataCredito_Result");

            migrationBuilder.DropTable(
                name: "depend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "deprecia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "DepreciacionActivosFijos_Result");

            migrationBuilder.DropTable(
                name: "DescuentosDetallados_Result");

            migrationBuilder.DropTable(
                name: "dianolaboral",
                schema: "th");

            migrationBuilder.DropTable(
                name: "DiaNoLaboralResult");

            migrationBuilder.DropTable(
                name: "DiaSemanaResult");

            migrationBuilder.DropTable(
                name: "distrisepara",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "distriseparavalor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "DocAno");

            migrationBuilder.DropTable(
                name: "DocImpuDesigualResult");

            migrationBuilder.DropTable(
                name: "DocsResursiv_Result");

            migrationBuilder.DropTable(
                name: "DocumentContabItartResult");

            migrationBuilder.DropTable(
                name: "DocumentContabResult");

            migrationBuilder.DropTable(
                name: "DocumentCopropiedadInfoResult");

            migrationBuilder.DropTable(
                name: "DocumentElectronicBillingResult");

            migrationBuilder.DropTable(
                name: "DocumentEntityWithResult");

            migrationBuilder.DropTable(
                name: "DocumentExaminerItNomiResult");

            migrationBuilder.DropTable(
                name: "DocumentFKAndFields");

            migrationBuilder.DropTable(
                name: "DocumentFKField");

            migrationBuilder.DropTable(
                name: "DocumentIdField");

            migrationBuilder.DropTable(
                name: "DocumentImptoTareteResult");

            migrationBuilder.DropTable(
                name: "DocumentInfoResult");

            migrationBuilder.DropTable(
                name: "DocumentItartEntityWithResult");

            migrationBuilder.DropTable(
                name: "DocumentItcontabAuditCuentaResult");

            migrationBuilder.DropTable(
                name: "DocumentNominaInfoResult");

            migrationBuilder.DropTable(
                name: "DocumentoCircularizacionClienteResult");

            migrationBuilder.DropTable(
                name: "DocumentoCircularizacionProveedoresResult");

            migrationBuilder.DropTable(
                name: "DocumentoClientesResult");

            migrationBuilder.DropTable(
                name: "DocumentoComprobanteResult");

            migrationBuilder.DropTable(
                name: "DocumentoInfo_Result");

            migrationBuilder.DropTable(
                name: "DocumentoNoInventariadoResult");

            migrationBuilder.DropTable(
                name: "DocumentoNominaResult");

            migrationBuilder.DropTable(
                name: "DocumentoProcesoResult");

            migrationBuilder.DropTable(
                name: "Documentos_Result");

            migrationBuilder.DropTable(
                name: "DocumentRevisedResult");

            migrationBuilder.DropTable(
                name: "DocumentTipoNumeroField");

            migrationBuilder.DropTable(
                name: "DocumentVerifierItartResult");

            migrationBuilder.DropTable(
                name: "DocumentVerifierItfpagoResult");

            migrationBuilder.DropTable(
                name: "DocumentVerifierResult");

            migrationBuilder.DropTable(
                name: "docuref",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "DptoResult");

            migrationBuilder.DropTable(
                name: "empleado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "EmpleadoResult");

            migrationBuilder.DropTable(
                name: "EmpresaWPResult");

            migrationBuilder.DropTable(
                name: "enumeracion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "EstadoCaja_Result");

            migrationBuilder.DropTable(
                name: "EstadoCajaTurnos_Result");

            migrationBuilder.DropTable(
                name: "etiquetabar",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ExamDoc_Result");

            migrationBuilder.DropTable(
                name: "ExamDocItcontab_Result");

            migrationBuilder.DropTable(
                name: "ExamDocItems_Result");

            migrationBuilder.DropTable(
                name: "ExamInvenX_Result");

            migrationBuilder.DropTable(
                name: "Exception");

            migrationBuilder.DropTable(
                name: "ExogenaDIANmov_Result");

            migrationBuilder.DropTable(
                name: "ExogenaDIANmovSaldos_Result");

            migrationBuilder.DropTable(
                name: "ExtractobIdField");

            migrationBuilder.DropTable(
                name: "ExtractoBodega_Result");

            migrationBuilder.DropTable(
                name: "faq",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "FaqSearchResult");

            migrationBuilder.DropTable(
                name: "favrecurrplantilladetalle",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "favrecurrprogramacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "FechaResult");

            migrationBuilder.DropTable(
                name: "FideProgramaSearchResult");

            migrationBuilder.DropTable(
                name: "FiltroBodegaSaldoRotacionResult");

            migrationBuilder.DropTable(
                name: "FindArticulo_Result");

            migrationBuilder.DropTable(
                name: "FindArticuloByCodbar_Result");

            migrationBuilder.DropTable(
                name: "flujocheque",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "FlujoChequeResult");

            migrationBuilder.DropTable(
                name: "flujodoc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Flujodoc_Result");

            migrationBuilder.DropTable(
                name: "FlujoDocResult");

            migrationBuilder.DropTable(
                name: "fondoempleado",
                schema: "th");

            migrationBuilder.DropTable(
                name: "formdiandet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "fototercero",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "FPagoResult");

            migrationBuilder.DropTable(
                name: "grupoctasfideprograma",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "GrupoCtasFideProgramaResult");

            migrationBuilder.DropTable(
                name: "GrupoCtasResult");

            migrationBuilder.DropTable(
                name: "GrupoReglaResult");

            migrationBuilder.DropTable(
                name: "gruporestricvend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "GrupoResult");

            migrationBuilder.DropTable(
                name: "gsitpedidoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsItpedidoservicio_Result");

            migrationBuilder.DropTable(
                name: "gsitreparapedidoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsPedidoservicio_Result");

            // lic-schema dependants go first. GuestUser, UserGroup, AppVersion and
            // UserAccountResource follow, and UserAccount comes after all of them.
            migrationBuilder.DropTable(
                name: "GuestUserGroup",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "HistoLiquidaNominaResult");

            migrationBuilder.DropTable(
                name: "HistoSalarioExtractoResult");

            migrationBuilder.DropTable(
                name: "HistoSalarioResult");

            migrationBuilder.DropTable(
                name: "HistPrecio_Result");

            migrationBuilder.DropTable(
                name: "HojasLibroResult");

            migrationBuilder.DropTable(
                name: "horaslab",
                schema: "th");

            migrationBuilder.DropTable(
                name: "imagenarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ImptoForElectronicBillingResult");

            migrationBuilder.DropTable(
                name: "ImptoimpuestoSearchResult");

            migrationBuilder.DropTable(
                name: "imptovalorimpuestoregion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "IncidenciaSearchResult");

            migrationBuilder.DropTable(
                name: "InfMetas_Result");

            migrationBuilder.DropTable(
                name: "InfoArticulo_Result");

            migrationBuilder.DropTable(
                name: "InfoComprasLantarix_Result");

            migrationBuilder.DropTable(
                name: "inforiesgodet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "informebinx",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "InfoTableRelationsResult");

            migrationBuilder.DropTable(
                name: "infousuario",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "InfoVentasLantarix_Result");

            migrationBuilder.DropTable(
                name: "InfPromociones_Result");

            migrationBuilder.DropTable(
                name: "InfRiesgoDet_Result");

            migrationBuilder.DropTable(
                name: "InfTrasladosBodega_Result");

            migrationBuilder.DropTable(
                name: "InfVentasxArticulo_Result");

            migrationBuilder.DropTable(
                name: "Invenfis_Result");

            migrationBuilder.DropTable(
                name: "invenfisdet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "InvenFisDetComparaResult");

            migrationBuilder.DropTable(
                name: "InvenFisDetPrintResult");

            migrationBuilder.DropTable(
                name: "InvenFisDetResult");

            migrationBuilder.DropTable(
                name: "InvensisvsInvenfis_Result");

            migrationBuilder.DropTable(
                name: "InventariosSeparados_Result");

            migrationBuilder.DropTable(
                name: "InventCostoPromedioArticulo_Result");

            migrationBuilder.DropTable(
                name: "Inventdim_Result");

            migrationBuilder.DropTable(
                name: "inventdimcombinacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "InventSaldosInventario_Result");

            migrationBuilder.DropTable(
                name: "Inventsum_Result");

            migrationBuilder.DropTable(
                name: "itart_aux",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ItartForElectronicBillingResult");

            migrationBuilder.DropTable(
                name: "ItartGeneralResult");

            migrationBuilder.DropTable(
                name: "ItartIdItartRelaId");

            migrationBuilder.DropTable(
                name: "ItartRemisionRecepcionCompraResult");

            migrationBuilder.DropTable(
                name: "itcajamenor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itcheque",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itconcilia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itcontab_aux",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Itcontab_Result");

            migrationBuilder.DropTable(
                name: "Itcontab2_Result");

            migrationBuilder.DropTable(
                name: "Items_Result");

            migrationBuilder.DropTable(
                name: "itemscambio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itestadofe",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ItEstadoFEResult");

            migrationBuilder.DropTable(
                name: "itformula",
                schema: "th");

            migrationBuilder.DropTable(
                name: "itfpago",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itfpago_aux",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ItFpagoForElectronicBillingResult");

            migrationBuilder.DropTable(
                name: "ItFpagoInfoResult");

            migrationBuilder.DropTable(
                name: "itimptorete",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itinvent",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ItinventResult");

            migrationBuilder.DropTable(
                name: "itnomiresolformula",
                schema: "th");

            migrationBuilder.DropTable(
                name: "itnovedad",
                schema: "th");

            migrationBuilder.DropTable(
                name: "itordcomprarelaitpedido",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itpedreladoccedi",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itpedrelafactuprog",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itprestacionsocial",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ItprestacionsocialList_Result");

            migrationBuilder.DropTable(
                name: "ItRecaudoVerifica_Result");

            migrationBuilder.DropTable(
                name: "ittranactivo",
                schema: "dbo");

            // itunegocio is dropped before unegocio in the same un schema because it depends on
            // it.
            migrationBuilder.DropTable(
                name: "itunegocio",
                schema: "un");

            migrationBuilder.DropTable(
                name: "jornadafis",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Kardex_Result");

            migrationBuilder.DropTable(
                name: "LibroAuxiliarCuentas_Result");

            migrationBuilder.DropTable(
                name: "licenciamovil",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licrecursoversionaplicacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LicRecursoVersionAplicacionResult");

            migrationBuilder.DropTable(
                name: "licusuariomodulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "limite",
                schema: "th");

            migrationBuilder.DropTable(
                name: "limitepromo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LimitePromoResult");

            migrationBuilder.DropTable(
                name: "LimiteResult");

            migrationBuilder.DropTable(
                name: "LineaResult");

            migrationBuilder.DropTable(
                name: "LiquidarTerceros_Result");

            migrationBuilder.DropTable(
                name: "ListadoArticulos_Result");

            migrationBuilder.DropTable(
                name: "ListadoPromociones_Result");

            migrationBuilder.DropTable(
                name: "ListComp_Result");

            migrationBuilder.DropTable(
                name: "ListCompEG_Result");

            migrationBuilder.DropTable(
                name: "ListCompFC_Result");

            migrationBuilder.DropTable(
                name: "ListCompNI_Result");

            migrationBuilder.DropTable(
                name: "ListCompRC_Result");

            migrationBuilder.DropTable(
                name: "ListCompSCNI_Result");

            migrationBuilder.DropTable(
                name: "ListprecioResult");

            migrationBuilder.DropTable(
                name: "lockflag",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logaudit",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logerror",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logoempresa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logprecio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LogPrecio_Result");

            migrationBuilder.DropTable(
                name: "logpreciopendiente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LogPrecioPendiente_Result");

            migrationBuilder.DropTable(
                name: "logsueldocontrato",
                schema: "th");

            migrationBuilder.DropTable(
                name: "logtransacits",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "LogTransacResult");

            migrationBuilder.DropTable(
                name: "LTer_Result");

            migrationBuilder.DropTable(
                name: "MarcaResult");

            migrationBuilder.DropTable(
                name: "metaitem",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "MetaItemResult");

            migrationBuilder.DropTable(
                name: "MetaResult");

            migrationBuilder.DropTable(
                name: "ModeloPrecioResult");

            migrationBuilder.DropTable(
                name: "MovArticuloFecha_Result");

            migrationBuilder.DropTable(
                name: "MovCostoError_Result");

            migrationBuilder.DropTable(
                name: "MoviCXCP_Result");

            migrationBuilder.DropTable(
                name: "MovimientoContable_Result");

            migrationBuilder.DropTable(
                name: "MovimientoCuentaTer_scalar_Result");

            migrationBuilder.DropTable(
                name: "NicfResult");

            migrationBuilder.DropTable(
                name: "niifcuentamapxbrl",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "niiftaxocalc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "NiifTaxonomiaResult");

            migrationBuilder.DropTable(
                name: "NivelaCosto_Result");

            migrationBuilder.DropTable(
                name: "NomiDirectorioContratos_Result");

            migrationBuilder.DropTable(
                name: "NomiLiquidacionFinalAjuste_Result");

            migrationBuilder.DropTable(
                name: "NominaResult");

            migrationBuilder.DropTable(
                name: "NomiOrdenPago_Result");

            migrationBuilder.DropTable(
                name: "NomiPlanillaResumen_Result");

            migrationBuilder.DropTable(
                name: "NomiPromediosDetalle_Result");

            migrationBuilder.DropTable(
                name: "NomiProvisiones_Result");

            migrationBuilder.DropTable(
                name: "nomiresuliquidanomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "NomiResuLiquidaNomina_Result");

            migrationBuilder.DropTable(
                name: "NomiSalarioBase_Result");

            migrationBuilder.DropTable(
                name: "NomiSaldoPrestamosDCEmpleados_Result");

            migrationBuilder.DropTable(
                name: "novepuntos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "NovePuntosResult");

            migrationBuilder.DropTable(
                name: "objrecresultado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "objvenresultado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "objvenresultado_Result");

            migrationBuilder.DropTable(
                name: "oportunidad",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "orden",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "OrdenCompraIdNumExterno");

            migrationBuilder.DropTable(
                name: "PagoDaviviendaResult");

            migrationBuilder.DropTable(
                name: "PaisResult");

            migrationBuilder.DropTable(
                name: "paramconfig",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ParamMediosColResult");

            migrationBuilder.DropTable(
                name: "ParamMediosNatResult");

            migrationBuilder.DropTable(
                name: "PaymentsResult");

            migrationBuilder.DropTable(
                name: "PCs_Result");

            migrationBuilder.DropTable(
                name: "PdaResult");

            migrationBuilder.DropTable(
                name: "pdasaldoscxc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "pdasincrosaldosart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "pdatipodocgrupo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "PedidoConAgotados_Result");

            migrationBuilder.DropTable(
                name: "PedidoLogisticaPellarelTemp");

            migrationBuilder.DropTable(
                name: "PedidoVentaAprobaResult");

            migrationBuilder.DropTable(
                name: "pediprovdet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "PediprovdetCantidadBodegaOrdenCompraResult");

            migrationBuilder.DropTable(
                name: "PediprovdetResult");

            migrationBuilder.DropTable(
                name: "PediprovOrdenCompraPreliminarResult");

            migrationBuilder.DropTable(
                name: "PedProv_Result");

            migrationBuilder.DropTable(
                name: "periocidadesnomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "PeriocidadNominaResult");

            migrationBuilder.DropTable(
                name: "PeriodoNomiResult");

            migrationBuilder.DropTable(
                name: "permiso",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "permisoapp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "pextendida",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "PlaniEntregaDetResult");

            migrationBuilder.DropTable(
                name: "PlanientregaResult");

            migrationBuilder.DropTable(
                name: "PlanillaIntegrada_Result");

            migrationBuilder.DropTable(
                name: "PlanillaIntegradaPlanoResult");

            migrationBuilder.DropTable(
                name: "PrecioArchiPlanoResult");

            migrationBuilder.DropTable(
                name: "PrecioBuscArtResult");

            migrationBuilder.DropTable(
                name: "PrecioResult");

            migrationBuilder.DropTable(
                name: "PreciosArticulo_Result");

            migrationBuilder.DropTable(
                name: "presentacionpredef",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "prestamo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "presupuesto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProceNegocioResult");

            migrationBuilder.DropTable(
                name: "proceso",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProcesoResult");

            migrationBuilder.DropTable(
                name: "PromoSorteoResult");

            migrationBuilder.DropTable(
                name: "prospecto",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "ProspectoResult");

            migrationBuilder.DropTable(
                name: "ProspectoSearchResult");

            migrationBuilder.DropTable(
                name: "ProvArt_Result");

            migrationBuilder.DropTable(
                name: "ProvArt2_Result");

            migrationBuilder.DropTable(
                name: "provartdetalle",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProvArtResult");

            migrationBuilder.DropTable(
                name: "proyeccionvacacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProyeccionVacacionesResult");

            migrationBuilder.DropTable(
                name: "proyecto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ProyectosResult");

            migrationBuilder.DropTable(
                name: "publiapp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "PyGx_Result");

            migrationBuilder.DropTable(
                name: "QueueDocument");

            migrationBuilder.DropTable(
                name: "razonventa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "RecaudoComi_Result");

            migrationBuilder.DropTable(
                name: "RecaudoPosFResult");

            migrationBuilder.DropTable(
                name: "recaudosDw",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "RecaudoxEdades_Result");

            migrationBuilder.DropTable(
                name: "RecordVentas_Result");

            migrationBuilder.DropTable(
                name: "RecordVentasCompacto_Result");

            migrationBuilder.DropTable(
                name: "RecordVentasCompactoGrupos_Result");

            migrationBuilder.DropTable(
                name: "RecordVentasCompactoMovimiento_Result");

            migrationBuilder.DropTable(
                name: "RecordVentasDinamico_Result");

            migrationBuilder.DropTable(
                name: "ReCostear_Result");

            migrationBuilder.DropTable(
                name: "reglaart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "reglapuntos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ReglaResult");

            migrationBuilder.DropTable(
                name: "RemoteChangeTableInfo");

            migrationBuilder.DropTable(
                name: "RentabArt_Result");

            migrationBuilder.DropTable(
                name: "RentabilidadResuResult");

            migrationBuilder.DropTable(
                name: "ResolFiscalVencimiento");

            migrationBuilder.DropTable(
                name: "ResolInfoResult");

            migrationBuilder.DropTable(
                name: "resulcomi",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "resulcomidet",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ResultBuscTerResult");

            migrationBuilder.DropTable(
                name: "Resumen_Result");

            migrationBuilder.DropTable(
                name: "ResumenMovArt_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWP_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPBoni_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPCaja_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPContab_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPDto_Result");

            migrationBuilder.DropTable(
                name: "ResumenVentasWPIvas_Result");

            migrationBuilder.DropTable(
                name: "retecodigo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ReteCodigoResult");

            migrationBuilder.DropTable(
                name: "retededucmensual",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ReteDeducMensualResult");

            migrationBuilder.DropTable(
                name: "retencionminima",
                schema: "th");

            migrationBuilder.DropTable(
                name: "RetencionMinimaResult");

            migrationBuilder.DropTable(
                name: "retepoliticaaplica",
                schema: "th");

            migrationBuilder.DropTable(
                name: "RetePoliticaAplicaResult");

            migrationBuilder.DropTable(
                name: "reteporcefijo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "RetePorceFijoResult");

            migrationBuilder.DropTable(
                name: "reteresultado",
                schema: "th");

            migrationBuilder.DropTable(
                name: "ReteResultadoResult");

            migrationBuilder.DropTable(
                name: "revelacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "RevelacionResult");

            migrationBuilder.DropTable(
                name: "RolePrincipaldField");

            migrationBuilder.DropTable(
                name: "RotacionInven_Result");

            migrationBuilder.DropTable(
                name: "rptdef",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "RptDef_Result");

            migrationBuilder.DropTable(
                name: "RptDefResult");

            migrationBuilder.DropTable(
                name: "rutaentrega",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Rutaven_result");

            migrationBuilder.DropTable(
                name: "RutaVenDetResult");

            migrationBuilder.DropTable(
                name: "RutaVenProgramacionDiaResult");

            migrationBuilder.DropTable(
                name: "RutaVenProgramaResult");

            migrationBuilder.DropTable(
                name: "RutaVenResult");

            migrationBuilder.DropTable(
                name: "rutavenvigencia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "SaldoCuenta_Result");

            migrationBuilder.DropTable(
                name: "SaldoCuentaTer_Result");

            migrationBuilder.DropTable(
                name: "SaldoDocumento_Result");

            migrationBuilder.DropTable(
                name: "saldoprestacionsocial",
                schema: "th");

            migrationBuilder.DropTable(
                name: "SaldoprestacionsocialList_Result");

            migrationBuilder.DropTable(
                name: "SaldoPuntos_Result");

            migrationBuilder.DropTable(
                name: "saldos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "SaldosArt_Result");

            migrationBuilder.DropTable(
                name: "SaldosArt_V");

            migrationBuilder.DropTable(
                name: "SaldosArtBod_Result");

            migrationBuilder.DropTable(
                name: "SaldosArtBodCuenta_Result");

            migrationBuilder.DropTable(
                name: "SaldosArtKitProd_Result");

            migrationBuilder.DropTable(
                name: "SaldosArtKitProdResult");

            migrationBuilder.DropTable(
                name: "SaldosCtas_Result");

            migrationBuilder.DropTable(
                name: "SaldosCtasB_Result");

            migrationBuilder.DropTable(
                name: "SaldosCXCP_Result");

            migrationBuilder.DropTable(
                name: "SaldosCXCP_TRM_Result");

            migrationBuilder.DropTable(
                name: "SaldosCXCPEmpleado_Result");

            migrationBuilder.DropTable(
                name: "SaldosCXCPTer_Result");

            migrationBuilder.DropTable(
                name: "SaldosInventariosParaCancelacionTotal_Result");

            migrationBuilder.DropTable(
                name: "SaldosInventarioX_Result");

            migrationBuilder.DropTable(
                name: "SaldosParaDepreciar_Result");

            migrationBuilder.DropTable(
                name: "SaldosParaDepreciarResult");

            migrationBuilder.DropTable(
                name: "SaldosTer_Result");

            migrationBuilder.DropTable(
                name: "SaldoTotalCuenta_Result");

            migrationBuilder.DropTable(
                name: "SalesOrderCheck");

            migrationBuilder.DropTable(
                name: "SalesOrderConfirmPickingItemResult");

            migrationBuilder.DropTable(
                name: "scriptcambiosdb",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "SearchArticuloResult");

            migrationBuilder.DropTable(
                name: "SearchGrupoResult");

            migrationBuilder.DropTable(
                name: "SearchLicenceResult");

            migrationBuilder.DropTable(
                name: "SearchMarcaResult");

            migrationBuilder.DropTable(
                name: "SearchScriptCambiosDbResult");

            migrationBuilder.DropTable(
                name: "segincidencia",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "SegIncidenciaResult");

            migrationBuilder.DropTable(
                name: "seguimientoimagen",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "seguimientoruta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "seguridad_ObtenerUsuarios_Result");

            migrationBuilder.DropTable(
                name: "seguridad_Roles_Result");

            migrationBuilder.DropTable(
                name: "separado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "solicitudaprobacionconfiguracion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "solicitudaprobacionoperacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "SolicitudAutorizaOperacionResult");

            migrationBuilder.DropTable(
                name: "supervision",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TablaCostos_Result");

            migrationBuilder.DropTable(
                name: "tagdef",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TagDefResult");

            migrationBuilder.DropTable(
                name: "TareteResult");

            migrationBuilder.DropTable(
                name: "TarivaResult");

            migrationBuilder.DropTable(
                name: "tarjetabonocliente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarjetapuntocliente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tasacambiopar",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Tenant",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "TerceroResult");

            migrationBuilder.DropTable(
                name: "TercerosRefactor");

            migrationBuilder.DropTable(
                name: "tercob",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "terdircontactrela",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tergrupo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TerGrupoResult");

            migrationBuilder.DropTable(
                name: "tervend",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TerVendResult");

            migrationBuilder.DropTable(
                name: "Tiempo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tipocont",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TipodocGrupoResult");

            migrationBuilder.DropTable(
                name: "tipodocp",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TipodocResult");

            migrationBuilder.DropTable(
                name: "tmpartsustituto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmpcartera",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmpcodbar",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmpfacturas",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TmpFacturasResult");

            migrationBuilder.DropTable(
                name: "TmpImportacionesFacturaResumidaResult");

            migrationBuilder.DropTable(
                name: "tmpinventario",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmprecio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tmptercero",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "transcostoenvio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "turnocajarecogida",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "TurnoCajaResult");

            migrationBuilder.DropTable(
                name: "UltCostoCompraPromedio_Result");

            migrationBuilder.DropTable(
                name: "UserAccountPermission",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserAccountResourceAppVersion",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserAccountResourceModule",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserAccountResult");

            migrationBuilder.DropTable(
                name: "usuariopos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Usuarios_Result");

            migrationBuilder.DropTable(
                name: "UsuarioSQL_Result");

            migrationBuilder.DropTable(
                name: "uvt",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "UvtResult");

            migrationBuilder.DropTable(
                name: "varformula",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VariantsArticle_Result");

            migrationBuilder.DropTable(
                name: "VendedorResult");

            migrationBuilder.DropTable(
                name: "VentappProgramacionSeguimientoRutaResultado",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VentappSeguimientoRuta_Result");

            migrationBuilder.DropTable(
                name: "VentappSeguimientoRutaDetalle_Result");

            migrationBuilder.DropTable(
                name: "VentasComi_Result");

            migrationBuilder.DropTable(
                name: "ventasDw",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ventasefecasa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VentasEfeCasaResult");

            migrationBuilder.DropTable(
                name: "ventasefecg",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VentasEfecGResult");

            migrationBuilder.DropTable(
                name: "VentasSinCompra_Result");

            migrationBuilder.DropTable(
                name: "versionapp_Result");

            migrationBuilder.DropTable(
                name: "versionsincro",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "VisionPedidoResult");

            migrationBuilder.DropTable(
                name: "VisionReciboCajaResult");

            migrationBuilder.DropTable(
                name: "wms_confirm_regula_stock_result");

            migrationBuilder.DropTable(
                name: "wms_confirmacion_dev_cliente_cabecera_result");

            migrationBuilder.DropTable(
                name: "wms_confirmacion_dev_cliente_detalle_result");

            migrationBuilder.DropTable(
                name: "wms_confirmacion_dev_proveedor_cabecera_result");

            migrationBuilder.DropTable(
                name: "wms_confirmacion_dev_proveedor_detalle_result");

            migrationBuilder.DropTable(
                name: "wms_log_result");

            migrationBuilder.DropTable(
                name: "wms_orden_cabecera_result");

            migrationBuilder.DropTable(
                name: "wms_orden_detalle_result");

            migrationBuilder.DropTable(
                name: "wms_planilla_result");

            migrationBuilder.DropTable(
                name: "wms_planilladetalle_result");

            migrationBuilder.DropTable(
                name: "ZonaResult");

            migrationBuilder.DropTable(
                name: "ZonasVendedor_Result");

            // From here the list reaches parent and lookup tables. Each one is placed after all
            // the tables that point to it, so a table can only move later in the list, never
            // earlier, without breaking the drop.
            migrationBuilder.DropTable(
                name: "clasifidoc",
                schema: "gd");

            migrationBuilder.DropTable(
                name: "artcolor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artconfiguracion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artestilo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arttamano",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimalmacenamiento",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimarticulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artgrupodimseguimiento",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arttag",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "articulotiporelacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artatributo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "artvalor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atfperfilcontab",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "coddiancatalogonombrevalor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "contratocop",
                schema: "ph");

            migrationBuilder.DropTable(
                name: "actividad",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "atffactorconsumo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atflibrodeprecia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "distriactividad",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licmoduloaplicacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "favrecurrconfigprogramacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "chequecausaldev",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "estadofludoc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "planientregadt",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "parammedios",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "categoriaproyecto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gstareaservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gscondicion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsdiagnostico",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsetapareparacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gspedidoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsrelacionobjetoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsresolucion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gssintoma",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "histosalario",
                schema: "th");

            migrationBuilder.DropTable(
                name: "imptovalorimpuesto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "inforiesgo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "invenfis",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "cajamenor",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "extractob",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "docnomicontrato",
                schema: "th");

            migrationBuilder.DropTable(
                name: "cheque",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "documento_aux",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itcontab",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "itnomi",
                schema: "th");

            migrationBuilder.DropTable(
                name: "novedad",
                schema: "th");

            // itart, itcontab and itnomi are dropped before documento, and ittran before unegocio.
            // Detail rows have to disappear before the header tables they hang from.
            migrationBuilder.DropTable(
                name: "itart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atfactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ittran",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "unegocio",
                schema: "un");

            migrationBuilder.DropTable(
                name: "licencia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licmoduloempresa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "promocion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "precio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "logtransac",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "meta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "niiftaxonomia",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "causperdioportu",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "pda",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "pediprov",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "presupuestom",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "estadocontacto",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "provart",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "regla",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "planfideliza",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licversionaplicacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "incidencia",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "rutavenprogramacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarjeta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "CompanyInformation",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "cliente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "GuestUser",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserGroup",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "AppVersion",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "UserAccountResource",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "procenegocio",
                schema: "gd");

            migrationBuilder.DropTable(
                name: "arttipoatributo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "favrecurrplantilla",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "categoriagasto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsareadiagnostico",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsobjetoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "inventdim",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gsareasintoma",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupoinvenfis",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "conceptofijo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "conceptonov",
                schema: "th");

            migrationBuilder.DropTable(
                name: "artcatalogo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atfubicacionactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "atfgrupoactivo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licrecursoempresa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupopromo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "presentacion",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "niiftaxocomponente",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "niifxbrlc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "gruporegla",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "contacto",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "rutavendet",
                schema: "dbo");

            // Country is dropped before Language in the reg schema, which implies that Country
            // depends on Language.
            migrationBuilder.DropTable(
                name: "Country",
                schema: "reg");

            migrationBuilder.DropTable(
                name: "campana",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "canalventa",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "origencontacto",
                schema: "crm");

            // UserAccount goes only after every lic table that refers to it has been dropped, and
            // liccuentausuario follows later.
            migrationBuilder.DropTable(
                name: "UserAccount",
                schema: "lic");

            migrationBuilder.DropTable(
                name: "gsgrupoobjetoservicio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "contrato",
                schema: "th");

            // documento is dropped after every item, auxiliary and relation table that references
            // it.
            migrationBuilder.DropTable(
                name: "documento",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arttipocatalogo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "licrecurso",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "rutaven",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Language",
                schema: "reg");

            migrationBuilder.DropTable(
                name: "crmentidad",
                schema: "crm");

            migrationBuilder.DropTable(
                name: "cargo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "nomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "copropiedad",
                schema: "ph");

            migrationBuilder.DropTable(
                name: "devolcausal",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupoter",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "periodonomi",
                schema: "th");

            migrationBuilder.DropTable(
                name: "tipodoc",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "zona",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "direccionpostal",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "fideprograma",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "infocontacto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "planientrega",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "turnocaja",
                schema: "dbo");

            // articulo is dropped after all the art*, item, price and stock tables above that
            // reference it. articulobase follows later.
            migrationBuilder.DropTable(
                name: "articulo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "liccuentausuario",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "usuario",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "riesgo",
                schema: "th");

            migrationBuilder.DropTable(
                name: "unidadorganizativa",
                schema: "th");

            migrationBuilder.DropTable(
                name: "areacosto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "periocidadnomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "bodega",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "concepto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "conceptonomina",
                schema: "th");

            migrationBuilder.DropTable(
                name: "listprecio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tipodocgrupo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "dircontactbase",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "vehiculo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "articulobase",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "arttipocaducidad",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "grupoctas",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "linea",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "marca",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tariva",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "coddian",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "formula",
                schema: "th");

            migrationBuilder.DropTable(
                name: "modeloprecio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tipovehiculo",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ccosto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "formatodian",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "areadatos",
                schema: "dbo");

            // empresa can be dropped before the tables listed after it only because their
            // FK_*_empresa constraints were removed at the top of the method.
            migrationBuilder.DropTable(
                name: "empresa",
                schema: "dbo");

            // periodos, cuenta and tercero were all referenced by tables that are already gone or
            // whose links were dropped earlier. The order among the remaining core tables
            // therefore no longer matters to SQL Server.
            migrationBuilder.DropTable(
                name: "periodos",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "cuenta",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tercero",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "actiecon",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "barrio",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "condipago",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarete",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarica",
                schema: "dbo");

            // tercerobase is dropped after tercero. This is consistent with tercero depending on
            // it, so tercero has to go first.
            migrationBuilder.DropTable(
                name: "tercerobase",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "ciudad",
                schema: "dbo");

            // fpago can go after cuenta and tercero because its links to both were removed at the
            // start.
            migrationBuilder.DropTable(
                name: "fpago",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "tarbomb",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "dpto",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "imptoimpuesto",
                schema: "dbo");

            // pais is the last table dropped, because ciudad, dpto and the other location tables
            // that point to it are already gone. Once this line runs, the dbo, gd, crm, th, ph,
            // lic, un and reg schemas are still there but empty of these tables.
            migrationBuilder.DropTable(
                name: "pais",
                schema: "dbo");
        }
    }
}
