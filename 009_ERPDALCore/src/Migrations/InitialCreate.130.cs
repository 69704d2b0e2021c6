using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
	[Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each principal table named below must already exist when this runs, or SQL Server
            // rejects the foreign keys. No schema is given for nomina itself, so it goes into the
            // default schema in effect.
            migrationBuilder.CreateTable(
                name: "nomina",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    nombre = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    areacostoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    numeroletras = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    grupoctasID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    periocidadnominaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    patronalID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    agrupar = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key is codigo, at most three characters. Because it is clustered, rows
                    // are stored in codigo order.
                    table.PrimaryKey("PK_nomina", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // Every link uses Restrict, so deleting a referenced row fails while a nomina
                    // row still points to it.
                    table.ForeignKey(
                        name: "FK_nomina_areacosto",
                        column: x => x.areacostoID,
                        principalSchema: "dbo",
                        principalTable: "areacosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_nomina_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Only areacostoID and ccostoID are required. A null in the four nullable link
                    // columns leaves that link unset.
                    table.ForeignKey(
                        name: "FK_nomina_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_nomina_grupoctas",
                        column: x => x.grupoctasID,
                        principalSchema: "dbo",
                        principalTable: "grupoctas",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // This principal is in the th schema, unlike the others in dbo.
                    table.ForeignKey(
                        name: "FK_nomina_periocidadnomina",
                        column: x => x.periocidadnominaID,
                        principalSchema: "th",
                        principalTable: "periocidadnomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // patronalID refers to tercero.id, which the constraint name follows.
                    table.ForeignKey(
                        name: "FK_nomina_tercero",
                        column: x => x.patronalID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
