using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // dbo exists by default in SQL Server, so this only creates it when missing.
            migrationBuilder.EnsureSchema(
                name: "dbo");

            // Every reference column is nullable, and SQL Server skips the foreign-key check for a
            // null value, so a rule may leave any of these dimensions unset. Each principal table
            // must already exist in dbo when this runs, or creating the table fails. id is an
            // identity starting at 1 and stepping by 1, so inserts must leave its value to the
            // database.
            migrationBuilder.CreateTable(
                name: "reglapuntos",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    grupoID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    grupoterID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    lineaID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    marcaID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    planfidelizaID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    fechaultmod = table.Column<DateTime>(type: "datetime", nullable: true),
                    usuarioultmod = table.Column<int>(type: "int", nullable: true),
                    estadoSincro = table.Column<int>(type: "int", nullable: true),
                    fechaultsincro = table.Column<DateTime>(type: "datetime", nullable: true),
                    registroPendiente = table.Column<bool>(type: "bit", nullable: true),
                    accion = table.Column<int>(type: "int", nullable: true),
                    companyId = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    version = table.Column<int>(type: "int", nullable: true),
                    fechahorasincro = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    // The clustered index is on the identity id, so new rows append in key order,
                    // and the table can hold no other clustered index.
                    table.PrimaryKey("PK_reglapuntos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes SQL Server reject deleting an article whose codigo is still
                    // referenced here, so the rule row must be removed or repointed first. The
                    // same holds for every key below.
                    table.ForeignKey(
                        name: "FK_reglapuntos_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Unlike the other keys, this one targets empresa.id rather than a codigo
                    // column.
                    table.ForeignKey(
                        name: "FK_reglapuntos_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_grupo",
                        column: x => x.grupoID,
                        principalSchema: "dbo",
                        principalTable: "grupo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_grupoter",
                        column: x => x.grupoterID,
                        principalSchema: "dbo",
                        principalTable: "grupoter",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_linea",
                        column: x => x.lineaID,
                        principalSchema: "dbo",
                        principalTable: "linea",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_marca",
                        column: x => x.marcaID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_reglapuntos_planfideliza",
                        column: x => x.planfidelizaID,
                        principalSchema: "dbo",
                        principalTable: "planfideliza",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
