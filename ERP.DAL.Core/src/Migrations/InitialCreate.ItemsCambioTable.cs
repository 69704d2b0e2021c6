/*
 * Creates the dbo.itemscambio table in the InitialCreate migration: one row per article quantity
 * on a documento, for an empresa and optionally a bodega, with a condentregada flag. Its
 * constraints set what happens when a referenced row is deleted. Removing an articulo or a
 * documento removes its rows, while an empresa or bodega cannot be removed while rows still point
 * to it.
 */
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        private static void CreateItemsCambioTable(MigrationBuilder migrationBuilder)
        {
            // id is an identity column starting at 1 and growing by 1, so inserts leave it to the
            // database. cantidad, as numeric(15,4), holds up to 11 whole digits and 4 decimals, so
            // 12.5 is stored as 12.5000. bodegaID is the only nullable column.
            migrationBuilder.CreateTable(
                name: "itemscambio",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    cantidad = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    condentregada = table.Column<bool>(type: "bit", nullable: false),
                    bodegaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The clustered primary key orders the table's rows by id.
                    table.PrimaryKey("PK_itemscambio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // articuloID refers to articulo by its codigo column, not by an id, which is
                    // why the column is nvarchar(35).
                    table.ForeignKey(
                        name: "FK_itemscambio_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                    // A null bodegaID is not checked against bodega, so a row without a warehouse
                    // is allowed.
                    table.ForeignKey(
                        name: "FK_itemscambio_bodega",
                        column: x => x.bodegaID,
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itemscambio_document",
                        column: x => x.documentID,
                        principalTable: "documento",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_itemscambio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
