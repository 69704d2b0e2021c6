using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Creates the weekly schedule table with one position column per weekday and an optional
        /// active flag.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "favrecurrprogramacion",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    favrecurrconfigprogramacionID = table.Column<int>(type: "int", nullable: false),
                    lunesposicion = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    martesposicion = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    miercolesposicion = table.Column<string>(type: "nvarchar(7)", maxLength: 7, nullable: true),
                    juevesposicion = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    viernesposicion = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    sabadoposicion = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    domingoposicion = table.Column<int>(type: "int", nullable: false),
                    activo = table.Column<bool>(type: "bit", nullable: true)
                },
                constraints: table =>
                {
                    // Clustered on the identity id, which starts at 1 and steps by 1, so new rows
                    // append at the end of the index.
                    table.PrimaryKey("PK_favrecurrprogramacion", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting a favrecurrconfigprogramacion row fails while any entry still
                    // points to it, so entries must be removed first. That table is not created
                    // here and must already exist in dbo before this runs.
                    table.ForeignKey(
                        name: "FK_favrecurrprogramacion_favrecurrconfigprogramacion",
                        column: x => x.favrecurrconfigprogramacionID,
                        principalSchema: "dbo",
                        principalTable: "favrecurrconfigprogramacion",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
