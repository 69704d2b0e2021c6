/*
 * Defines two private static helpers of the partial InitialCreate migration, each adding one SQL
 * Server table through MigrationBuilder.CreateTable. Both tables share one shape: a clustered int
 * primary key, an article code of up to 20 characters, a party id of up to 35 characters pointing
 * at tercero.id, and an int company id. Every foreign key uses NoAction on update and Restrict on
 * delete. The referenced dbo tables articulo, empresa and tercero must already exist when either
 * helper's operation runs, because the keys are declared inside the CREATE TABLE itself.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Records article, supplier and company triples; id carries no identity annotation, so
        /// each insert has to supply its own value.
        /// </summary>
        private static void CreateArthistocompra(MigrationBuilder migrationBuilder)
        {
            // All four columns are non-nullable, so a row cannot be saved without an article, a
            // supplier and a company.
            migrationBuilder.CreateTable(
                name: "arthistocompra",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    proveedorID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The clustered annotation makes id the physical row order on SQL Server.
                    table.PrimaryKey("PK_arthistocompra", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Points at articulo.codigo, not an id column; the nvarchar(20) length should
                    // stay matched to that column.
                    table.ForeignKey(
                        name: "FK_arthistocompra_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_arthistocompra_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // proveedorID joins tercero.id, so suppliers live in the shared party table;
                    // deleting a tercero row still referenced here fails.
                    table.ForeignKey(
                        name: "FK_arthistocompra_proveedor",
                        column: x => x.proveedorID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }

        /// <summary>
        /// Same layout as CreateArthistocompra, but its party column is vendedorID.
        /// </summary>
        private static void CreateArtsfavoritovend(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "artsfavoritovend",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    vendedorID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artsfavoritovend", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_artsfavoritovend_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsfavoritovend_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // Like the supplier key above, the vendedorID foreign key targets tercero.id,
                    // so a party can be both supplier and seller.
                    table.ForeignKey(
                        name: "FK_artsfavoritovend_tercerovendedor",
                        column: x => x.vendedorID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
