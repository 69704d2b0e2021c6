using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ColumnSync is a rowversion that SQL Server rewrites on every insert and update. EF
            // Core checks it on save, so saving a stale copy fails rather than overwriting. mode
            // holds up to eleven integer digits and four decimals, e.g. 12345678901.2345.
            migrationBuilder.CreateTable(
                name: "separado",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    bodegaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                    mode = table.Column<decimal>(type: "decimal(15,4)", nullable: false),
                    ColumnSync = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, fixedLength: true, maxLength: 8, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_separado", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Cascade: deleting an articulo also deletes its separado rows.
                    table.ForeignKey(
                        name: "FK_separado_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict: a bodega still referenced here cannot be deleted until its
                    // separado rows are gone.
                    table.ForeignKey(
                        name: "FK_separado_bodega",
                        column: x => x.bodegaID,
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // The same rule applies to empresa.
                    table.ForeignKey(
                        name: "FK_separado_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
