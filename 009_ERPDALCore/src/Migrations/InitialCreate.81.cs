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
            // Only id is unique, so the same company, article and group may appear in several
            // rows. The referenced dbo tables must already exist when this runs, or creating the
            // foreign keys fails.
            migrationBuilder.CreateTable(
                name: "artgrupodimarticuloarticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    articulobaseID = table.Column<long>(type: "bigint", nullable: false),
                    grupodimarticuloID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // With identity seed 1 and step 1, the first row gets id 1 and the next gets
                    // 2. New rows therefore land at the end of the clustered key.
                    table.PrimaryKey("PK_artgrupodimarticuloarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means deleting a group, article or company that these rows still
                    // reference fails. Nothing cascades, so remove the link rows first.
                    table.ForeignKey(
                        name: "FK_artgrupodimarticuloarticulo_artgrupodimarticulo",
                        column: x => x.grupodimarticuloID,
                        principalSchema: "dbo",
                        principalTable: "artgrupodimarticulo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimarticuloarticulo_articulobase",
                        column: x => x.articulobaseID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID is int while the other keys are bigint, because each column's type
                    // must match the key of its principal table.
                    table.ForeignKey(
                        name: "FK_artgrupodimarticuloarticulo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // This table has the same shape and the same Restrict rules as the dimension group
            // link, but for tracking dimension groups.
            migrationBuilder.CreateTable(
                name: "artgrupodimseguimientoarticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    articulobaseID = table.Column<long>(type: "bigint", nullable: false),
                    grupodimseguimientoID = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupodimseguimientoarticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_artgrupodimseguimiento",
                        column: x => x.grupodimseguimientoID,
                        principalSchema: "dbo",
                        principalTable: "artgrupodimseguimiento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_articulobase",
                        column: x => x.articulobaseID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artgrupodimseguimientoarticulo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Tipo is a plain int with no check on its values. The four dimension IDs are
            // nullable, and SQL Server skips foreign key checks on nulls, so a row may point at
            // any subset of style, size, configuration and colour.
            migrationBuilder.CreateTable(
                name: "artdimvariantearticulo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    articulobaseID = table.Column<long>(type: "bigint", nullable: false),
                    tipo = table.Column<int>(type: "int", nullable: false),
                    estiloID = table.Column<long>(type: "bigint", nullable: true),
                    tamanoID = table.Column<long>(type: "bigint", nullable: true),
                    configuracionID = table.Column<long>(type: "bigint", nullable: true),
                    colorID = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artdimvariantearticulo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // A null colorID skips this check. A non-null value must exist in artcolor,
                    // and that colour cannot be deleted while it is referenced here.
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_artcolor",
                        column: x => x.colorID,
                        principalSchema: "dbo",
                        principalTable: "artcolor",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_artconfiguracion",
                        column: x => x.configuracionID,
                        principalSchema: "dbo",
                        principalTable: "artconfiguracion",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_artestilo",
                        column: x => x.estiloID,
                        principalSchema: "dbo",
                        principalTable: "artestilo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Unlike the dimension columns, articulobaseID is required, so every variant
                    // row belongs to exactly one base article.
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_articulobase",
                        column: x => x.articulobaseID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_artdimvariantearticulo_arttamano",
                        column: x => x.tamanoID,
                        principalSchema: "dbo",
                        principalTable: "arttamano",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
