using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;
using ERP.DAL.Core;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "pdasaldoscxc",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    pdasaldoscxcCliID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    pdasaldoscxcSucID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    pdasaldoscxcSaldo = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    pdasaldoscxcMon = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    pdasaldoscxcCot = table.Column<bool>(type: "bit", nullable: true),
                    pdasaldoscxcFeh = table.Column<DateTime>(type: "datetime", nullable: true),
                    pdasincressincro = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_pdasaldoscxc", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_pdasaldoscxc_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "pdasincrosaldosart",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    pdasincrosaldosartArtID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    pdasincrosaldosartDepID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    pdasincrosaldosartStockReal = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    pdasincrosaldosartPendFac = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                    pdasincrosaldosartPendRec = table.Column<bool>(type: "bit", nullable: false),
                    pdasincrosaldosartFeH = table.Column<DateTime>(type: "datetime", nullable: true),
                    pdasincressincro = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_pdasincrosaldosart", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_pdasincrosaldosart_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
