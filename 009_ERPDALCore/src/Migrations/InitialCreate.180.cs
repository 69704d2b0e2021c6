using Microsoft.EntityFrameworkCore.Metadata;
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
            // The four dbo tables referenced below must exist before this runs. porcentaje is
            // numeric(10,4): up to 999999.9999 with four decimals, so 100 split in thirds stores
            // 33.3333 each and sums to 99.9999.
            migrationBuilder.CreateTable(
                name: "distrisepara",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: false),
                    actcompa = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    sucursal = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    porcentaje = table.Column<decimal>(type: "numeric(10,4)", nullable: true),
                    terceroID = table.Column<int>(type: "int", nullable: true),
                    distriactividadID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_distrisepara", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a referenced row fail while any split still points
                    // at it. The same applies to the keys below.
                    table.ForeignKey(
                        name: "FK_distrisepara_distriactividad",
                        column: x => x.distriactividadID,
                        principalSchema: "dbo",
                        principalTable: "distriactividad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_distrisepara_document",
                        column: x => x.documentID,
                        principalSchema: "dbo",
                        principalTable: "documento",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID and terceroID are nullable, so a null skips the check. documentID
                    // and distriactividadID always need a match.
                    table.ForeignKey(
                        name: "FK_distrisepara_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_distrisepara_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
