using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "artgrupodimseguimientoconfig",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    grupodimseguimientoID = table.Column<long>(type: "bigint", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    nivelDimension = table.Column<int>(type: "int", nullable: false),
                    muestrageneral = table.Column<bool>(type: "bit", nullable: false),
                    muestraindependiente = table.Column<bool>(type: "bit", nullable: false),
                    muestrainterno = table.Column<bool>(type: "bit", nullable: false),
                    muestranumeroSerieindependiente = table.Column<bool>(type: "bit", nullable: false),
                    muestrapedidoCliente = table.Column<bool>(type: "bit", nullable: false),
                    muestrapedidoProveedor = table.Column<bool>(type: "bit", nullable: false),
                    muestrasubTipo = table.Column<bool>(type: "bit", nullable: false),
                    muestratipo = table.Column<bool>(type: "bit", nullable: false),
                    obligageneral = table.Column<bool>(type: "bit", nullable: false),
                    obligaindependiente = table.Column<bool>(type: "bit", nullable: false),
                    obligainterno = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimseguimientoconfig", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoconfig_artgrupodimseguimiento",
                        column: x => x.grupodimseguimientoID,
                        principalTable: "artgrupodimseguimiento",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "artgrupodimalmacenamientoarticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    grupodimalmacenamientoID = table.Column<long>(type: "bigint", nullable: false),
                    articulobaseID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimalmacenamientoarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_artgrupodimalmacenamientoarticulo_artgrupodimalmacenamiento",
                        column: x => x.grupodimalmacenamientoID,
                        principalTable: "artgrupodimalmacenamiento",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimalmacenamientoarticulo_articulobase",
                        column: x => x.articulobaseID,
                        principalTable: "articulobase",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimalmacenamientoarticulo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "artgrupodimseguimientoarticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    grupoDimSeguimientoID = table.Column<long>(type: "bigint", nullable: false),
                    articuloBaseID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimseguimientoarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_articulobase",
                        column: x => x.articuloBaseID,
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_artgrupodimseguimiento",
                        column: x => x.grupoDimSeguimientoID,
                        principalTable: "artgrupodimseguimiento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
