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
            // Each row is one price for an item in one unit, price list and company. id is an
            // identity seeded at 1 and stepping by 1, so inserts must leave it unset. precio,
            // precioOriginal, costo and urefmonto are approximate real values, while margen and
            // the averages are decimal(18,2) and keep two places.
            migrationBuilder.CreateTable(
                name: "precio",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    presentacionID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    listprecioID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    empresaID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    precio = table.Column<float>(type: "real", nullable: true),
                    precioOriginal = table.Column<float>(type: "real", nullable: true),
                    moneda = table.Column<short>(type: "smallint", nullable: false),
                    rebimonto = table.Column<byte>(type: "tinyint", nullable: false),
                    margen = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    costo = table.Column<float>(type: "real", nullable: true),
                    monedaOriginal = table.Column<short>(type: "smallint", nullable: false),
                    urefmonto = table.Column<float>(type: "real", nullable: true),
                    generarLista = table.Column<byte>(type: "tinyint", nullable: false),
                    promedioPrecio = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promedioCosto = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    userPromedio = table.Column<string>(type: "varchar(254)", unicode: false, maxLength: 254, nullable: true),
                    promedioCostoxECI = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    margenMostrado = table.Column<bool>(type: "bit", nullable: false),
                    desdeCompra = table.Column<bool>(type: "bit", nullable: false),
                    rgl = table.Column<byte>(type: "tinyint", nullable: false),
                    rebi = table.Column<byte>(type: "tinyint", nullable: false),
                    state = table.Column<byte>(type: "tinyint", nullable: false)
                },
                constraints: table =>
                {
                    // Later migrations that drop or rebuild this key must use the name
                    // PK_precio_1.
                    table.PrimaryKey("PK_precio_1", x => x.id);
                    // Deleting an item also deletes all of its prices. All four link columns are
                    // nullable, and SQL Server skips the check for a row whose value is null.
                    table.ForeignKey(
                        name: "FK_precio_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Cascade);
                    // A company that still has prices cannot be deleted until they are removed or
                    // moved to another company.
                    table.ForeignKey(
                        name: "FK_precio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A price list in use by any price cannot be deleted.
                    table.ForeignKey(
                        name: "FK_precio_listprecio",
                        column: x => x.listprecioID,
                        principalTable: "listprecio",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A unit in use by any price cannot be deleted.
                    table.ForeignKey(
                        name: "FK_precio_presentacion",
                        column: x => x.presentacionID,
                        principalTable: "presentacion",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
