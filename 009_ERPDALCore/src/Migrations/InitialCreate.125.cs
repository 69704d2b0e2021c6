using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The referenced dbo tables must already exist when this runs, or creating the foreign
            // keys fails.
            migrationBuilder.CreateTable(
                name: "gspedidoservicio",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    num = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    direccionpostalservID = table.Column<long>(type: "bigint", nullable: true),
                    hora = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    referencia = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false),
                    clienteID = table.Column<long>(type: "bigint", nullable: false),
                    noserv = table.Column<bool>(type: "bit", nullable: false),
                    serv = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_gspedidoservicio", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Nullable, so an order may have no service address, and a null value is not
                    // checked against direccionpostal. Restrict blocks deleting an address still
                    // in use.
                    table.ForeignKey(
                        name: "FK_gspedidoservicio_direccionpostal",
                        column: x => x.direccionpostalservID,
                        principalTable: "direccionpostal",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // SQL Server needs matching key types, so empresa.id must be int, unlike the
                    // bigint keys used elsewhere here.
                    table.ForeignKey(
                        name: "FK_gspedidoservicio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // clienteID must hold an existing tercero id. That tercero cannot be deleted
                    // while orders still reference it.
                    table.ForeignKey(
                        name: "FK_gspedidoservicio_tercerocliente",
                        column: x => x.clienteID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
