using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Up expects dbo.cuenta, dbo.empresa, dbo.tarete and dbo.niiftaxonomia to exist already,
        /// because SQL Server rejects a foreign key to a table that isn't there.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every link in concepto is nullable, so a concept may stand alone; a null key is not
            // checked against its principal table.
            migrationBuilder.CreateTable(
                name: "concepto",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    codigo = table.Column<int>(type: "int", nullable: false),
                    codigo_texto = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    nombre = table.Column<string>(type: "int", nullable: false),
                    cuentaID = table.Column<int>(type: "int", nullable: true),
                    tareteID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    cuenta2ID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The clustered key is codigo, so codigo must be unique and non-null, and rows
                    // are stored in codigo order.
                    table.PrimaryKey("PK_concepto", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_concepto_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This is a second, separately named link to cuenta, so one concept can point
                    // at two accounts.
                    table.ForeignKey(
                        name: "FK_concepto_cuenta2",
                        column: x => x.cuenta2ID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_concepto_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_concepto_tarete",
                        column: x => x.tareteID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each mapping needs a company, an account and a taxonomy entry, since all three keys
            // are non-null.
            migrationBuilder.CreateTable(
                name: "niifcuentamapxbrl",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    cuentaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    taxonomiaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The identity seed and step of 1, 1 give row ids 1, 2, 3 and so on.
                    table.PrimaryKey("PK_niifcuentamapxbrl", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // With Restrict, deleting a cuenta row fails while any mapping still refers to
                    // it. The same holds for empresa and niiftaxonomia.
                    table.ForeignKey(
                        name: "FK_niifcuentamapxbrl_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_niifcuentamapxbrl_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_niifcuentamapxbrl_niiftaxonomia",
                        column: x => x.taxonomiaID,
                        principalSchema: "dbo",
                        principalTable: "niiftaxonomia",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
