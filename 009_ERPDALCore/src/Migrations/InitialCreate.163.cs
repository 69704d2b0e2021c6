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
            // Every link column is non-nullable, so each insert must name an existing row in all
            // six principal tables or it fails.
            migrationBuilder.CreateTable(
                name: "favrecurrconfigprogramacion",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    clienteID = table.Column<int>(type: "int", nullable: false),
                    condipagoID = table.Column<int>(type: "int", nullable: false),
                    favrecurrplantillaID = table.Column<int>(type: "int", nullable: false),
                    fideprogramaID = table.Column<int>(type: "int", nullable: false),
                    tareteID = table.Column<int>(type: "int", nullable: false),
                    tareteivaID = table.Column<int>(type: "int", nullable: false),
                    taricaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The identity starts at 1 and steps by 1, and this clustered key orders the
                    // rows by id.
                    table.PrimaryKey("PK_favrecurrconfigprogramacion", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // The customer column references tercero, so any tercero row used here cannot
                    // be deleted until the referencing rows are removed or repointed.
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_cliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // condipago, tarete and tarica are joined on their codigo column, not id, so
                    // that column must stay a primary or unique key in each of them.
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_condipago",
                        column: x => x.condipagoID,
                        principalSchema: "dbo",
                        principalTable: "condipago",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_favrecurrplantilla",
                        column: x => x.favrecurrplantillaID,
                        principalSchema: "dbo",
                        principalTable: "favrecurrplantilla",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_fideprograma",
                        column: x => x.fideprogramaID,
                        principalSchema: "dbo",
                        principalTable: "fideprograma",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_tarete",
                        column: x => x.tareteID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Both this key and the one above point at tarete.codigo, so a row may name
                    // the same or two different tarete rows, and deleting a tarete row fails while
                    // either column still refers to it.
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_tareteiva",
                        column: x => x.tareteivaID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_favrecurrconfigprogramacion_tarica",
                        column: x => x.taricaID,
                        principalSchema: "dbo",
                        principalTable: "tarica",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
