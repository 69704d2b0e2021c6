using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using ERP.DAL.Context;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {


        /// <summary>
        /// Needs dbo.empresa and dbo.tipodoc to exist already, because the foreign keys below refer
        /// to them; without them the table creation fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // tasacambiovta is decimal(12,2), so it holds at most 9,999,999,999.99 and keeps a
            // rate to two decimal places only. id starts at 1 and rises by 1.
            migrationBuilder.CreateTable(
                name: "cajapos",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    nombre = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    nombrecajapos = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    nombreimpresora = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    descargarinventario = table.Column<bool>(type: "bit", nullable: false),
                    tipodoc1ID = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    tipodoc2ID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    abrirgaveta = table.Column<bool>(type: "bit", nullable: false),
                    monedaID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    monedaID2 = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    almacenID = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    tasacambiovta = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Clustered on id, so rows are stored in id order.
                    table.PrimaryKey("PK_cajapos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means a company that still has tills cannot be deleted. empresaID
                    // is not nullable, so every till needs an existing company.
                    table.ForeignKey(
                        name: "FK_cajapos_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A null tipodoc1ID skips this check. Any other value must match a tipodoc
                    // codigo, and a referenced tipodoc cannot be deleted.
                    table.ForeignKey(
                        name: "FK_cajapos_tipodoc1",
                        column: x => x.tipodoc1ID,
                        principalSchema: "dbo",
                        principalTable: "tipodoc",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This uses the same rule as tipodoc1ID but is checked on its own, so both may
                    // name the same tipodoc.
                    table.ForeignKey(
                        name: "FK_cajapos_tipodoc2",
                        column: x => x.tipodoc2ID,
                        principalSchema: "dbo",
                        principalTable: "tipodoc",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
