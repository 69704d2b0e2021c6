using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // This table must be created before the detail table, because the detail table's
            // foreign key references it.
            migrationBuilder.CreateTable(
                name: "acta_acuerdo",
                columns: table => new
                {
                    id_sucursal = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    id_acta_acuerdo = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    id_numeracion = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: true),
                    id_estado_actual = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    neto = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    rowversion = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, fixedLength: true, maxLength: 8, nullable: false),
                    fecha_registracion = table.Column<DateTime>(type: "datetime", nullable: true),
                    usuario_registracion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fecha_modificacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    usuario_modificacion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    id_tipo_acuerdo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    importado = table.Column<bool>(type: "bit", nullable: false),
                    id_concepto_contable = table.Column<int>(type: "int", nullable: false),
                    id_vendedor = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true)
                },
                constraints: table =>
                {
                    // The key is branch plus agreement id, so the same agreement id may repeat
                    // across branches. SQL Server sets rowversion on every write, and EF Core
                    // compares it on update to reject stale concurrent edits.
                    table.PrimaryKey("PK_acta_acuerdo", x => new { x.id_sucursal, x.id_acta_acuerdo });
                });

            migrationBuilder.CreateTable(
                name: "acta_acuerdo_detalle",
                columns: table => new
                {
                    id_sucursal = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    id_acta_acuerdo = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    nro_item = table.Column<int>(type: "int", nullable: false),

                },
                constraints: table =>
                {
                    // nro_item only has to be unique within one agreement of one branch.
                    table.PrimaryKey("PK_acta_acuerdo_detalle", x => new { x.id_sucursal, x.id_acta_acuerdo, x.nro_item });
                    // Restrict means an agreement row that still has detail lines cannot be
                    // deleted, so its detail lines must be removed first.
                    table.ForeignKey(
                        name: "FK_acta_acuerdo_detalle_acta_acuerdo_id_sucursal_id_acta_acuerdo",
                        columns: x => new { x.id_sucursal, x.id_acta_acuerdo },
                        principalTable: "acta_acuerdo",
                        principalColumns: new[] { "id_sucursal", "id_acta_acuerdo" },
                        onDelete: ReferentialAction.Restrict);
                });
         
        }

    }
}
