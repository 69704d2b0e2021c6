using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "rutaven",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    prefijo = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    numero = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    vendedorID = table.Column<short>(type: "smallint", nullable: false),
                    rutavenprincipalID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_rutaven", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting a company while any route still points to it.
                    table.ForeignKey(
                        name: "FK_rutaven_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference to the parent route. A top-level route leaves it null, and
                    // Restrict makes deleting a route fail while another route names it as parent.
                    table.ForeignKey(
                        name: "FK_rutaven_rutavenprincipal",
                        column: x => x.rutavenprincipalID,
                        principalSchema: "dbo",
                        principalTable: "rutaven",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // With Restrict, a tercero row cannot be deleted while it is still a route's
                    // salesperson.
                    table.ForeignKey(
                        name: "FK_rutaven_tercero",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Amounts are numeric(15,2): up to 13 digits before the point and 2 after, so
            // 9999999999999.99 is the largest. All are nullable, so an unset total reads as NULL,
            // not zero.
            migrationBuilder.CreateTable(
                name: "rutaven_token",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    periodo = table.Column<int>(type: "int", nullable: true),
                    prefijo_token = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    numero_token = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    peso = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    volumen = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    total_venta = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    total_cantidad_facturar = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    _base = table.Column<decimal>(name: "base", type: "numeric(15,2)", nullable: true),
                    cuenta_flete = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    facturacion_con_tota1 = table.Column<bool>(type: "bit", nullable: true),
                    inprocess = table.Column<bool>(type: "bit", nullable: true),
                    clinea = table.Column<int>(type: "int", nullable: true)
                });
        }
    }
}
