using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#nullable disable
namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The id column must be non-nullable because it is the primary key.
            migrationBuilder.CreateTable("VentappProgramacionSeguimientoRutaResultado",
                table => new
                {
                    id = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Clustered, so SQL Server stores rows in id order; a table can have only one
                    // clustered index.
                    table.PrimaryKey("PK_VentappProgramacionSeguimientoRutaResultado", x => x.id).Annotation("SqlServer:Clustered", true);
                }
            );
        }
    }
}
