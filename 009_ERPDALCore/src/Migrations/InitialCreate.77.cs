using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Tables are created in dependency order. categoriagasto comes last because its foreign
        /// keys need areadatos and empresa to exist first.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Identity "1, 1" starts at 1 and adds 1 per insert, so the first rows get ids 1, 2,
            // 3.
            migrationBuilder.CreateTable(
                name: "areadatos",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    abreviacion = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    codigo = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    contratista = table.Column<bool>(type: "bit", nullable: false),
                    desactivado = table.Column<bool>(type: "bit", nullable: false),
                    fechaalta = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // A clustered key on a growing identity stores rows in id order, so new rows
                    // are added at the end.
                    table.PrimaryKey("PK_areadatos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                });

            // empresa must be created before categoriagasto, which references its id.
            migrationBuilder.CreateTable(
                name: "empresa",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    apellidofiscal2 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    apellidofiscal3 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    bajalegal = table.Column<int>(type: "int", nullable: false),
                    bajatemporal = table.Column<int>(type: "int", nullable: false),
                    bancoref1 = table.Column<int>(type: "int", nullable: false),
                    bancoref2 = table.Column<int>(type: "int", nullable: false),
                    bancoref3 = table.Column<int>(type: "int", nullable: false),
                    bancoref4 = table.Column<int>(type: "int", nullable: false),
                    bancoref5 = table.Column<int>(type: "int", nullable: false),
                    bancoref6 = table.Column<int>(type: "int", nullable: false),
                    bancoref7 = table.Column<int>(type: "int", nullable: false),
                    cargarretenciones = table.Column<bool>(type: "bit", nullable: false),
                    desactivado = table.Column<bool>(type: "bit", nullable: false),
                    fechaalta = table.Column<int>(type: "int", nullable: false),
                    mostrarminimoapertura = table.Column<bool>(type: "bit", nullable: false),
                    nombre2 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    nombre3 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    prealta = table.Column<int>(type: "int", nullable: false),
                    retenciones = table.Column<bool>(type: "bit", nullable: false),
                    usarcaladomuelle = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_empresa", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                });

            // empresaID and areadatosID are non-nullable, so every category must point to an
            // existing company and data area.
            migrationBuilder.CreateTable(
                name: "categoriagasto",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    cuenta = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false),
                    habilitadodevengo = table.Column<bool>(type: "bit", nullable: false),
                    desglosado = table.Column<bool>(type: "bit", nullable: false),
                    desactivado = table.Column<bool>(type: "bit", nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Later migrations that change or drop this key must use this exact name.
                    table.PrimaryKey("PK_categoriagastos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // With Restrict, deleting an area that still has categories fails. Delete or
                    // reassign those categories first.
                    table.ForeignKey(
                        name: "FK_categoriagasto_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // The same rule applies to companies: a company with categories cannot be
                    // deleted until they are removed.
                    table.ForeignKey(
                        name: "FK_categoriagasto_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            // SQL Server does not index foreign key columns on its own. This index speeds up
            // lookups by area and the reference check when an area is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_categoriagasto_areadatosID",
                table: "categoriagasto",
                column: "areadatosID");

            // This index does the same for lookups by company and company deletes.
            migrationBuilder.CreateIndex(
                name: "IX_categoriagasto_empresaID",
                table: "categoriagasto",
                column: "empresaID");
        }
    }
}
