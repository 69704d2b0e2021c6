using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "itcajamenor",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    cajamenorID = table.Column<int>(type: "int", nullable: false),
                    numero = table.Column<int>(type: "int", nullable: false),
                    conceptoID = table.Column<int>(type: "int", nullable: false),
                    valor = table.Column<decimal>(type: "numeric(18,2)", nullable: false),
                    nit = table.Column<string>(type: "varchar(20)", maxLength: 20, nullable: false),
                    proveedorID = table.Column<int>(type: "int", nullable: false),
                    factura = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: false),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<string>(type: "varchar(50)", maxLength: 50, nullable: true),
                    cuentaDebito = table.Column<string>(type: "varchar(20)", maxLength: 20, nullable: false),
                    detalle = table.Column<string>(type: "varchar(150)", maxLength: 150, nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    IsDCto = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itcajamenor", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_itcajamenor_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_cajamenor",
                        column: x => x.cajamenorID,
                        principalTable: "cajamenor",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_ccosto",
                        column: x => x.ccostoID,
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_concepto",
                        column: x => x.conceptoID,
                        principalTable: "concepto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itcajamenor_tercero",
                        column: x => x.proveedorID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
