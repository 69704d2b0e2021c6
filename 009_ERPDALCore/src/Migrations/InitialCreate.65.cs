using System;

using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Creates the company table with all its columns, its primary key and its self-referencing
        /// parent key in one step. The key constraints are applied as part of creating the table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table name carries no schema, so it is created in the connection's default
            // schema. The non-nullable columns have no default value, so every insert must supply
            // all of them: basico, MostrarMensajeRetorno, EnvioPedido, debePasarCierre,
            // TieneCajas, nombreEmpresa, controlarArchivos and usocotizacion. The nchar(1) columns
            // hold a single fixed-length character each. TipoRegimen alone is varchar(1), so it
            // stores non-Unicode text. The date columns keep only the calendar day, so a DateTime
            // of 14:30 on some day is read back as midnight of that day. The decimal(18,2) columns
            // keep two fractional digits and at most sixteen integer digits.
            migrationBuilder.CreateTable(
                name: "empresa",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresapadreID = table.Column<int>(type: "int", nullable: true),
                    idImportacion = table.Column<int>(type: "int", nullable: true),
                    compania = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    cedula = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ruc = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    nombreComercial = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    direccion = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    telefono = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    celular = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    eMail = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    fechaInicio = table.Column<DateTime>(type: "date", nullable: true),
                    fechaEliminacion = table.Column<DateTime>(type: "date", nullable: true),
                    tipoEmpresa = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    basico = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    rimPrincipal = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    rimAgente = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empLlevaContabilidad = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    codigoContable = table.Column<string>(type: "nvarchar(17)", maxLength: 17, nullable: true),
                    empTieneRetenciones = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    codigoRetenciones = table.Column<string>(type: "nvarchar(17)", maxLength: 17, nullable: true),
                    empTieneIVA = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneACH = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneCompras = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneVentas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneRoles = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneBancos = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneTarjetas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneFormaPago = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneFacturas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTienePuntosEmision = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneDescuentos = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneCrTc = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneRetQuincena = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneCanal = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    empTieneTransferencia = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    IngresoLectorTarjeta = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    MostrarMensajeRetorno = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    EjecutarParalizar = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    EnvioPedido = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    tipoAmbiente = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    tipoEmision = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TieneSRI = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    codDocVentas = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    validadoSRI = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TipoContribuyente = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    Regimenmicroempresa = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    contEspecial = table.Column<int>(type: "int", nullable: true),
                    tipoSociedad = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    genero = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    tipoNegocio = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    actividadEconomica = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    entCompartida = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    debePasarCierre = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    validarSaldoTarjeta = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    IngresaObservEnLote = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TieneCajas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    nombreEmpresa = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    controlarArchivos = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    EstablecimientoActual = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TipoIdentificacion = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    validaLogins = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    actualizarDatosPorLote = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    emaillnformacionAdic = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    ofertasHistory = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    seleccionaBodega = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    bloqueaPresupuestoProducto = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    bloqueaAutorizacionProducto = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    nivelDescuentoEmpresa = table.Column<int>(type: "int", nullable: true),
                    dialogoAutomaticoGrabarFactura = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    progrssEliminarTemporalesCompras = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    validarSecuencialPorImpresora = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    UsaGPS = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    CodigoBarraOnline = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    PermisoClaveActivarModuloInfVendedor = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    numeroAutorizacion = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    regionPRUlanFarm = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    mostrarCuentasBloqueadas = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    mostrarResumenFactRapida = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    activarInfoPorCategorias = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    validarSoloStock = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    usarPanelVendedor = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    TipoRegimen = table.Column<string>(type: "varchar(1)", unicode: false, maxLength: 1, nullable: true),
                    usarPecioCategoria = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    codCliCero = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    codCliFinal = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    validapromociones = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    procImpuestoSoloEmpresa = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    impuestoImportacion = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    usocotizacion = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: false),
                    excluoImpuestoVenta = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    excluyeImpuesto = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j330 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    j331 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j332 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j333 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j334 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    j335 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    j336 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j337 = table.Column<int>(type: "int", nullable: true),
                    j338 = table.Column<int>(type: "int", nullable: true),
                    j339 = table.Column<int>(type: "int", nullable: true),
                    j340 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true),
                    j341 = table.Column<string>(type: "nchar(1)", maxLength: 1, nullable: true)
                },
                constraints: table =>
                {
                    // The constraint name is fixed, so any later migration that drops or changes
                    // this key must use "PK_Empresa_1" exactly. The key is clustered on the
                    // identity column, so new rows sort after existing ones by id. The identity
                    // starts at 1 and steps by 1, giving ids 1, 2, 3 and so on. Values used by
                    // rolled-back inserts are not reused, so gaps can appear. Inserts leave id to
                    // the server unless IDENTITY_INSERT is switched on.
                    table.PrimaryKey("PK_Empresa_1", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Links each company to an optional parent company in the same table. A null
                    // empresapadreID marks a top-level company; any other value must be an
                    // existing id. Restrict means a company cannot be deleted while another row
                    // still names it as its parent, so children must be re-pointed or removed
                    // first. A cascading action would not be a drop-in swap here, because SQL
                    // Server rejects cascading foreign keys that form a cycle, and a table
                    // pointing at itself is one. Because the key is declared inside this same
                    // CreateTable, the table can reference itself without a later ALTER.
                    table.ForeignKey(
                        name: "FK_empresa_empresapadre",
                        column: x => x.empresapadreID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
