using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // numeric(8,2) holds at most 999999.99, so a debit or credit of 1000000.00 overflows.
            // The referenced dbo tables must already exist when this step runs.
            migrationBuilder.CreateTable(
                name: "extractobx",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    estado = table.Column<string>(type: "nvarchar(20)", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: true),
                    serial = table.Column<string>(type: "nvarchar(20)", nullable: true),
                    cuentaID = table.Column<int>(type: "int", nullable: true),
                    debitos = table.Column<decimal>(type: "numeric(8,2)", nullable: false),
                    automatica = table.Column<bool>(type: "bit", nullable: false),
                    creditos = table.Column<decimal>(type: "numeric(8,2)", nullable: false),
                    rowversion = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Identity "1, 1" starts ids at 1 and adds 1 per row, and the clustered index
                    // is on this key.
                    table.PrimaryKey("PK_extractobx", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting an areadatos row while any statement row points to
                    // it. Rows with a null areadatosID point to none.
                    table.ForeignKey(
                        name: "FK_extractob_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // Points at cuenta.codigo rather than an id column, so codigo must be the
                    // primary key of cuenta or carry a unique constraint, or creating this key
                    // fails.
                    table.ForeignKey(
                        name: "FK_extractob_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_extractob_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });

            // Here empresaID and distriactividadID are not nullable, so every value row needs both
            // parents. valoru is required, but valort may be null.
            migrationBuilder.CreateTable(
                name: "distriseparavalor",
                columns: table => new
                {
                    distriactividadID = table.Column<int>(type: "int", nullable: false),
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    estado = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    valoru = table.Column<decimal>(type: "numeric(8,2)", nullable: false),
                    automatica = table.Column<bool>(type: "bit", nullable: false),
                    valort = table.Column<decimal>(type: "numeric(8,2)", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_distriseparavalor", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means a distriactividad row cannot be deleted while value rows
                    // still reference it.
                    table.ForeignKey(
                        name: "FK_distriseparavalor_distriactividad",
                        column: x => x.distriactividadID,
                        principalSchema: "dbo",
                        principalTable: "distriactividad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_distriseparavalor_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });
        }
    }
}
