using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every referenced table must already exist when this runs, or creating the foreign
            // keys fails. departamentoID, ciudadID and the resp/super IDs get no foreign key in
            // this definition.
            migrationBuilder.CreateTable(
                name: "cliente",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    nombre = table.Column<string>(type: "varchar(512)", maxLength: 512, nullable: true),
                    direccion = table.Column<string>(type: "varchar(512)", maxLength: 512, nullable: true),
                    departamentoID = table.Column<int>(type: "int", nullable: false),
                    ciudadID = table.Column<int>(type: "int", nullable: false),
                    zonaID = table.Column<int>(type: "int", nullable: true),
                    clasificacion1ID = table.Column<int>(type: "int", nullable: true),
                    clasificacion2ID = table.Column<int>(type: "int", nullable: true),
                    listprecioID = table.Column<int>(type: "int", nullable: true),
                    esprospecto = table.Column<bool>(type: "bit", nullable: false),
                    canalventaID = table.Column<int>(type: "int", nullable: false, defaultValueSql: "((2))"),
                    campanaID = table.Column<int>(type: "int", nullable: true),
                    origencontactoID = table.Column<int>(type: "int", nullable: true, comment: "Origen por el que es Conocido nuestro producto"),
                    respventaID = table.Column<int>(type: "int", nullable: true),
                    supervendedorID = table.Column<int>(type: "int", nullable: true),
                    supercorresponsalID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false, defaultValueSql: "((17))"),
                    bpshbilagarantizado = table.Column<string>(type: "varchar(16)", unicode: false, maxLength: 16, nullable: true, comment: "Número de Tarjeta BPS, Cheque que da la Garantía"),
                    bpshbilagfechavence = table.Column<DateTime>(type: "datetime", nullable: true),
                    bpshbicompraenpromocion = table.Column<bool>(type: "bit", nullable: false, comment: "Indica que la ultima compra fue bajo una promoción de BPS"),
                    chequevtabilagarantizado = table.Column<string>(type: "varchar(16)", unicode: false, maxLength: 16, nullable: true, comment: "Número de Tarjeta BPS, Cheque que da la Garantía"),
                    chequevtabilagfechavence = table.Column<DateTime>(type: "datetime", nullable: true),
                    chequevtabicompraenpromocion = table.Column<bool>(type: "bit", nullable: false, comment: "Indica que la ultima compra fue bajo una promoción de Cheque Vitamina"),
                    credilistabilagarantizado = table.Column<string>(type: "varchar(16)", unicode: false, maxLength: 16, nullable: true, comment: "Número de Tarjeta BPS, Cheque que da la Garantía"),
                    credilistabilagfechavence = table.Column<DateTime>(type: "datetime", nullable: true),
                    credilistabicompraenpromocion = table.Column<bool>(type: "bit", nullable: false, comment: "Indica que la ultima compra fue bajo una promoción de CrediLista"),
                    dias_inactividad = table.Column<int>(type: "int", nullable: true),
                    fecha_primera_compra = table.Column<DateTime>(type: "datetime", nullable: false),
                    import_estimada_prox_compra = table.Column<decimal>(type: "decimal(18,3)", nullable: true),
                    recibir_campana = table.Column<bool>(type: "bit", nullable: false),
                    momento_maximo_compra = table.Column<DateTime>(type: "datetime", nullable: false),
                    clientessincompraultimos3meses = table.Column<bool>(type: "bit", nullable: false, defaultValueSql: "((0))"),
                    compradisponiblepromocionfueradeproceso = table.Column<bool>(type: "bit", nullable: false, defaultValueSql: "((0))"),
                    rut = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true)
                },
                constraints: table =>
                {
                    // The clustered index follows the shared tercero id.
                    table.PrimaryKey("PK_cliente", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // The principal table lives in the crm schema, not dbo. A null campanaID means
                    // no campaign and skips the check.
                    table.ForeignKey(
                        name: "FK_cliente_campana",
                        column: x => x.campanaID,
                        principalSchema: "crm",
                        principalTable: "campana",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Inserts that omit canalventaID get 2, so a canalventa row with codigo 2 must
                    // exist or the insert fails. The key targets codigo, not id, so codigo must be
                    // unique in canalventa.
                    table.ForeignKey(
                        name: "FK_cliente_canalventa",
                        column: x => x.canalventaID,
                        principalSchema: "dbo",
                        principalTable: "canalventa",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Inserts that omit empresaID get 17, so an empresa row with id 17 must exist
                    // or the insert fails. While customers reference a company, it cannot be
                    // deleted.
                    table.ForeignKey(
                        name: "FK_cliente_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Targets listprecio.codigo despite the ID suffix. A null listprecioID skips
                    // the check, and a price list in use cannot be deleted.
                    table.ForeignKey(
                        name: "FK_cliente_listprecio",
                        column: x => x.listprecioID,
                        principalSchema: "dbo",
                        principalTable: "listprecio",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // A null origencontactoID skips the check. An origin still referenced by a
                    // customer cannot be deleted.
                    table.ForeignKey(
                        name: "FK_cliente_origencontacto",
                        column: x => x.origencontactoID,
                        principalSchema: "crm",
                        principalTable: "origencontacto",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Shares its key with the tercero row, so each cliente row is a subtype of one
                    // third-party record. id has no identity, so inserts must supply an existing
                    // tercero id. Deleting that tercero deletes this row too.
                    table.ForeignKey(
                        name: "FK_cliente_tercero",
                        column: x => x.id,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    // Targets zona.codigo, not id. A null zonaID is allowed, and a zone in use
                    // cannot be deleted.
                    table.ForeignKey(
                        name: "FK_cliente_zona",
                        column: x => x.zonaID,
                        principalSchema: "dbo",
                        principalTable: "zona",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
