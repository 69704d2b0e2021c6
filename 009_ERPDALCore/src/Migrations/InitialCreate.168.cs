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
            // Only contrato is created here, so all nine principal tables in dbo and th must
            // already exist or adding the foreign keys fails.
            migrationBuilder.CreateTable(
                name: "contrato",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    areadatosID = table.Column<int>(type: "int", nullable: true),
                    bancoID = table.Column<int>(type: "int", nullable: true),
                    cargoID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    ccostoID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    ciudadID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    nominaID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    riesgoID = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    terceroID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The identity column numbers contracts from 1 in steps of 1, and the
                    // clustered key stores rows in that order.
                    table.PrimaryKey("PK_contrato", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict stops a referenced row from being deleted while a contract points
                    // at it, and NoAction rejects changing its key. Every link is nullable, so a
                    // contract may leave any reference empty.
                    table.ForeignKey(
                        name: "FK_contrato_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // The bank link also points at dbo.tercero, so bancoID and terceroID both
                    // reference tercero rows. A tercero row stays undeletable while any contract
                    // uses it in either role.
                    table.ForeignKey(
                        name: "FK_contrato_banco",
                        column: x => x.bancoID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Position, payroll and risk class live in the th schema and are keyed by
                    // codigo, not id. Their foreign key columns are nvarchar(450) so their type
                    // matches a string key that fits SQL Server's index key size limit.
                    table.ForeignKey(
                        name: "FK_contrato_cargo",
                        column: x => x.cargoID,
                        principalSchema: "th",
                        principalTable: "cargo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_ciudad",
                        column: x => x.ciudadID,
                        principalSchema: "dbo",
                        principalTable: "ciudad",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_nomina",
                        column: x => x.nominaID,
                        principalSchema: "th",
                        principalTable: "nomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_riesgo",
                        column: x => x.riesgoID,
                        principalSchema: "th",
                        principalTable: "riesgo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_contrato_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });
        }
    }
}
