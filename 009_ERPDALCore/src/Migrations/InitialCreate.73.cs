#nullable disable
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "resulcomidet",
                columns: table => new
                {
                    id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // The identity starts at 1 and steps by 1, so the clustered key grows with
                    // each insert and new rows land at the end of the index.
                    table.PrimaryKey("PK_resulcomidet", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting a company, or changing its id, fails while any row here references
                    // it. The dbo.empresa table must already exist when this runs.
                    table.ForeignKey(
                        name: "FK_resulcomidet_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
