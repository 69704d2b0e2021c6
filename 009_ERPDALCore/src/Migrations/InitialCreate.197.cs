using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // remtotal has three fewer digits than total, so it holds at most 99,999,999.9999
            // against total's 99,999,999,999.9999. The date columns store no time of day.
            migrationBuilder.CreateTable(
                name: "ittranactivo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    activoID = table.Column<int>(type: "int", nullable: false),
                    cantidad = table.Column<long>(type: "bigint", nullable: false),
                    total = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    remtotal = table.Column<decimal>(type: "numeric(12,4)", nullable: false),
                    fechaCompra = table.Column<DateTime>(type: "date", nullable: true),
                    freg = table.Column<DateTime>(type: "date", nullable: true),
                    Lote = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    Cotizacion = table.Column<decimal>(type: "numeric(15,2)", nullable: false)
                },
                constraints: table =>
                {
                    // id is declared without identity, so every insert must supply it; because of
                    // the key below, it must be an existing ittran id.
                    table.PrimaryKey("PK_ittranactivo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict: an asset or company cannot be deleted while rows here still
                    // reference it.
                    table.ForeignKey(
                        name: "FK_ittranactivo_atfactivo",
                        column: x => x.activoID,
                        principalTable: "atfactivo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ittranactivo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // Sharing id with ittran allows at most one row here per transaction, and
                    // deleting that transaction deletes the row.
                    table.ForeignKey(
                        name: "FK_ittranactivo_ittran",
                        column: x => x.id,
                        principalTable: "ittran",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
