#nullable disable
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // None of these three tables references another, so their order here does not matter.
            // Every principal table named in the foreign keys must already exist in dbo, or
            // creating the constraint fails.
            migrationBuilder.CreateTable(
                name: "gsobjetoservicio",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    nombre = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    imagen = table.Column<byte[]>(type: "image(2147483647)", maxLength: 2147483647, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    grupoobjetoservicioID = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The identity "1, 1" starts ids at 1 and steps by 1, so the first row gets 1
                    // and the second gets 2.
                    table.PrimaryKey("PK_gsobjetoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // This key points at articulo.codigo, not an id column, so codigo must be a
                    // primary or unique key of type int. The same holds for the articulo keys of
                    // the other two tables.
                    table.ForeignKey(
                        name: "FK_gsobjetoservicio_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict means deleting an empresa row that still has gsobjetoservicio rows
                    // fails instead of cascading. Dependent rows must be removed first, and the
                    // same rule applies to every foreign key here.
                    table.ForeignKey(
                        name: "FK_gsobjetoservicio_empresaID",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_gsobjetoservicio_gsgrupoobjetoservicio",
                        column: x => x.grupoobjetoservicioID,
                        principalSchema: "dbo",
                        principalTable: "gsgrupoobjetoservicio",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // imagen is required in this table but nullable in gsobjetoservicio, so every row
            // inserted here must carry image bytes.
            migrationBuilder.CreateTable(
                name: "imagenarticulo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<int>(type: "int", nullable: false),
                    color = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    imagen = table.Column<byte[]>(type: "image(2147483647)", maxLength: 2147483647, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_imagenarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_imagenarticulo_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_imagenarticulo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Unlike the other two tables, id here is bigint, so its identity can grow past the
            // int limit of 2147483647.
            migrationBuilder.CreateTable(
                name: "inventdimcombinacion",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    inventdimID = table.Column<long>(type: "bigint", nullable: false),
                    articulobasevarianteID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_inventdimcombinacion", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_inventdimcombinacion_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // articulobasevarianteID is bigint to match articulobase.id. If only one
                    // side's type changes, the constraint no longer matches.
                    table.ForeignKey(
                        name: "FK_inventdimcombinacion_articulobase",
                        column: x => x.articulobasevarianteID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_inventdimcombinacion_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_inventdimcombinacion_inventdim",
                        column: x => x.inventdimID,
                        principalSchema: "dbo",
                        principalTable: "inventdim",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
