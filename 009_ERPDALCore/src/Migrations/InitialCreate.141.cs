using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// All eight referenced dbo tables must already exist when this runs, or creating the
        /// foreign keys fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The decimal columns have no explicit store type, so the SQL Server provider's
            // default precision and scale apply.
            migrationBuilder.CreateTable(
                name: "artsmodelopre",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<long>(nullable: false),
                    margen = table.Column<decimal>(nullable: false),
                    precio = table.Column<decimal>(nullable: false),
                    articuloID = table.Column<long>(nullable: false),
                    pcosto = table.Column<decimal>(nullable: false),
                    ppromedio = table.Column<decimal>(nullable: false),
                    bodegaID = table.Column<long>(nullable: false),
                    lineaID = table.Column<long>(nullable: false),
                    grupoID = table.Column<long>(nullable: false),
                    marcaID = table.Column<long>(nullable: false),
                    listprecioID = table.Column<long>(nullable: false),
                    areadatosID = table.Column<long>(nullable: true),
                    modelopreID = table.Column<long>(nullable: false)
                },
                constraints: table =>
                {
                    // The id column has no identity annotation, so every insert must supply its
                    // own id value.
                    table.PrimaryKey("PK_artsmodelopre", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // areadatosID is the only nullable reference. Rows without a data area skip
                    // this check, and a referenced data area cannot be deleted while rows point to
                    // it.
                    table.ForeignKey(
                        name: "FK_artsmodelopre_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The product, warehouse, group, line, price list and brand keys point at each
                    // table's codigo column. The data area and pricing model keys point at id.
                    // With Restrict, deleting any referenced row fails while rows here still use
                    // it.
                    table.ForeignKey(
                        name: "FK_artsmodelopre_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_bodega",
                        column: x => x.bodegaID,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_grupo",
                        column: x => x.grupoID,
                        principalSchema: "dbo",
                        principalTable: "grupo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_linea",
                        column: x => x.lineaID,
                        principalSchema: "dbo",
                        principalTable: "linea",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_listprecio",
                        column: x => x.listprecioID,
                        principalSchema: "dbo",
                        principalTable: "listprecio",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artsmodelopre_marca",
                        column: x => x.marcaID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Only this key cascades. Deleting a pricing model also deletes all its rows
                    // here, so nothing else needs to clear them first.
                    table.ForeignKey(
                        name: "FK_artsmodelopre_modeloprecio",
                        column: x => x.modelopreID,
                        principalSchema: "dbo",
                        principalTable: "modeloprecio",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
