using System;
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
            // The filtro column is a rowversion. SQL Server sets it on every insert and update, so
            // the application never writes it. EF Core compares it on save to detect concurrent
            // edits.
            migrationBuilder.CreateTable(
                name: "ctl_filtros",
                columns: table => new
                {
                    estafiltro = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: false),
                    formulario = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    cia = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: true),
                    usu = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    fijo = table.Column<bool>(type: "bit", nullable: true),
                    lgttabla = table.Column<decimal>(type: "numeric(6,0)", nullable: true),
                    filtro = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, fixedLength: true, maxLength: 8, nullable: false),
                    hcu = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    hfc = table.Column<DateTime>(type: "datetime", nullable: true),
                    hcm = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    hfm = table.Column<DateTime>(type: "datetime", nullable: true),
                    hcr = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    hoc = table.Column<int>(type: "int", nullable: false),
                    hoe = table.Column<int>(type: "int", nullable: false),
                    hom = table.Column<int>(type: "int", nullable: false),
                    ickey = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // Only ickey is keyed. Nothing here stops two rows from sharing the same
                    // estafiltro, formulario, cia and usu.
                    table.PrimaryKey("PK_ctl_filtros", x => x.ickey);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the table and every saved row in it. Up then recreates it empty.
            migrationBuilder.DropTable(
                name: "ctl_filtros");
        }
    }
}
