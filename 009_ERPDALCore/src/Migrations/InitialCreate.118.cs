using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The copropiedad, empresa and tercero tables must exist before this runs, or creating
            // the foreign keys fails. The fee is stored as text of at most 20 characters, not as a
            // number; the end date may be null, and both dates keep no time of day.
            migrationBuilder.CreateTable(
                name: "contratocop",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    valorcanon = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    fechaadmon = table.Column<DateTime>(type: "date", nullable: false),
                    fechaadmonfin = table.Column<DateTime>(type: "date", nullable: true),
                    copropiedadID = table.Column<int>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_contratocop", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a property, company or third party fail while a
                    // contract still points at it. Only the property table is in the "ph" schema.
                    table.ForeignKey(
                        name: "FK_contratocop_copropiedad",
                        column: x => x.copropiedadID,
                        principalTable: "copropiedad",
                        principalColumn: "id",
                        principalSchema: "ph",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_contratocop_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_contratocop_tercero",
                        column: x => x.terceroID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
