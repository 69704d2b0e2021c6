using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.Data.SqlClient;
using ERP.DAL;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Creates both tables. The principal tables areadatos, articulo, empresa and
        /// favrecurrplantilla must already exist in dbo, or adding the foreign keys fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Identity(1,1) numbers rows 1, 2, 3 and so on. cantidad is numeric(15,4), so it holds
            // up to 11 whole and 4 decimal digits, as in 12345678901.2345. Costo is numeric(15,2),
            // which allows 13 whole digits and 2 decimals.
            migrationBuilder.CreateTable(
                name: "costoart",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    NroSuc = table.Column<int>(type: "int", nullable: false),
                    Articulo = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    cantidad = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    Costo = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    comentario = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The clustered primary key keeps rows stored in id order.
                    table.PrimaryKey("PK_costoart", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict refuses to delete a data area while any costoart row still points
                    // to it. Cascade copies a changed area id into those rows.
                    table.ForeignKey(
                        name: "FK_costoart_areadatos",
                        column: x => x.areadatosID,
                        principalSchema: "dbo",
                        principalTable: "areadatos",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_costoart_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_costoart_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                });

            // Each detail line belongs to one recurring template through favrecurrplantillaID.
            migrationBuilder.CreateTable(
                name: "favrecurrplantilladetalle",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    favrecurrplantillaID = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    cantidad = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    precio = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    recursoID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_favrecurrplantilladetalle", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_favrecurrplantilladetalle_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                    // A template that still has detail lines can't be deleted. Its lines must be
                    // removed first.
                    table.ForeignKey(
                        name: "FK_favrecurrplantilladetalle_favrecurrplantilla",
                        column: x => x.favrecurrplantillaID,
                        principalSchema: "dbo",
                        principalTable: "favrecurrplantilla",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                    // recursoID also points at articulo.codigo. Because the column is nullable, a
                    // line with no resource skips this check.
                    table.ForeignKey(
                        name: "FK_favrecurrplantilladetalle_recurso",
                        column: x => x.recursoID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.Cascade);
                });
        }
    }
}
