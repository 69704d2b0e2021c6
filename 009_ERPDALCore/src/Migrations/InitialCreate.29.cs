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
            // No key or index is declared, so duplicate rows are accepted; only the int id is
            // required, while table name and deleted key may be null.
            migrationBuilder.CreateTable(
                name: "__FijoRetail_TModeloBorrados",
                columns: table => new
                {
                    NombreTablaFijoRetail = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValorRegistroBorradoPorFijoRetail = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ModeloBorradoPorFijoRetailId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the table with every recorded deletion in it.
            migrationBuilder.DropTable(
                name: "__FijoRetail_TModeloBorrados");
        }
    }
}
