using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        #region Methods

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The database assigns id_movimiento, starting at 1 and stepping by 1.
            // imp_retenido_ape is numeric(12,0), so it holds whole values of up to 12 digits with
            // no decimal places. SQL Server rejects strings longer than their nvarchar length on
            // insert.
            migrationBuilder.CreateTable(
                name: "_bletRecirosMedicos",
                columns: table => new
                {
                    id_movimiento = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    motivoref = table.Column<bool>(type: "bit", nullable: false),
                    imp_retenido_ape = table.Column<decimal>(type: "numeric(12,0)", nullable: false),
                    id_movimiento_operacion = table.Column<int>(type: "int", nullable: false),
                    cod_mov = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    fecha_mod = table.Column<DateTime>(type: "datetime", nullable: true),
                    fecha_alta = table.Column<DateTime>(type: "datetime", nullable: true),
                    cod_ope = table.Column<string>(type: "nvarchar(7)", maxLength: 7, nullable: true),
                    cod_suc = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    cod_suc_ope = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    cod_tmon = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    usuario_mod = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    id_tipo_aplicacion = table.Column<int>(type: "int", nullable: false)
                });

            // Non-unique index on the identity column. The table name here must match the one
            // created above.
            migrationBuilder.CreateIndex(
                name: "IX_Index1-_bletRecirosMedicos",
                table: "_bletRecirosMedicos",
                columns: new[] { "id_movimiento" });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also drops its index, so no separate DropIndex is needed. All
            // rows are lost on rollback.
            migrationBuilder.DropTable(
                name: "_bletRecirosMedicos");
        }

        #endregion
    }
}
