using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nothing here makes grupodimalmacenamientoID unique, so one group can hold several
            // config rows.
            migrationBuilder.CreateTable(
                name: "artgrupodimalmacenamientoconfig",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    grupodimalmacenamientoID = table.Column<long>(type: "bigint", nullable: false),
                    serialDefecto = table.Column<int>(type: "int", nullable: false),
                    codigoLote = table.Column<int>(type: "int", nullable: false),
                    preferenteVentaOV = table.Column<bool>(type: "bit", nullable: false),
                    preferenteVentaFPV = table.Column<bool>(type: "bit", nullable: false),
                    preferenteVentaD = table.Column<bool>(type: "bit", nullable: false),
                    ignorarLoteVentasOV = table.Column<bool>(type: "bit", nullable: false),
                    ignorarLoteVentasFPV = table.Column<bool>(type: "bit", nullable: false),
                    ignorarLoteVentasD = table.Column<bool>(type: "bit", nullable: false),
                    preferenteCompras = table.Column<bool>(type: "bit", nullable: false),
                    ignorarLoteCompras = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimalmacenamientoconfig", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting an artgrupodimalmacenamiento row fail while any
                    // config row still points at it, so config rows must be removed first. The dbo
                    // parent table must already exist when this migration runs.
                    table.ForeignKey(
                        name: "FK_artgrupodimalmacenamientoconfig_artgrupodimalmacenamiento",
                        column: x => x.grupodimalmacenamientoID,
                        principalTable: "artgrupodimalmacenamiento",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "artgrupodimarticuloconfig",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    grupodimarticuloID = table.Column<long>(type: "bigint", nullable: false),
                    updateUser = table.Column<int>(type: "int", nullable: false),
                    createUser = table.Column<int>(type: "int", nullable: false),
                    controlSerie = table.Column<bool>(type: "bit", nullable: false),
                    controlLote = table.Column<bool>(type: "bit", nullable: false),
                    controlCaducidad = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimarticuloconfig", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Same rule as the storage table: the dbo.artgrupodimarticulo row cannot be
                    // deleted while config rows reference it.
                    table.ForeignKey(
                        name: "FK_artgrupodimarticuloconfig_artgrupodimarticulo",
                        column: x => x.grupodimarticuloID,
                        principalTable: "artgrupodimarticulo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
