using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The dbo tables empresa, artvalor, atffactorconsumo and atfgrupoactivo must already
            // exist, or creating these foreign keys fails.
            migrationBuilder.CreateTable(
                name: "artvalortexto",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    texto = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artvalortexto", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict here and below means a company cannot be deleted while any of these
                    // rows reference it.
                    table.ForeignKey(
                        name: "FK_artvalortexto_empresaID",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The id is both the primary key and a foreign key to artvalor, and it is not
                    // an identity. Each row must reuse an existing artvalor id, so a value has at
                    // most one text. The artvalor row cannot be deleted while its text exists.
                    table.ForeignKey(
                        name: "FK_artvalortexto_valorID",
                        column: x => x.id,
                        principalSchema: "dbo",
                        principalTable: "artvalor",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // fecha is a date column, so any time part is dropped. The numeric(15,4) columns keep
            // 4 decimals and 11 integer digits, so the largest value is 99999999999.9999.
            migrationBuilder.CreateTable(
                name: "atfitfactorconsumo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    factorconsumoID = table.Column<long>(type: "bigint", nullable: false),
                    fecha = table.Column<DateTime>(type: "date", nullable: false),
                    importe = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    vidautilfiscal = table.Column<decimal>(type: "numeric(15,4)", nullable: false)
                },
                constraints: table =>
                {
                    // With no clustered annotation, SQL Server still clusters this primary key by
                    // default when the table has no other clustered index.
                    table.PrimaryKey("PK_atfitfactorconsumo", x => x.id);
                    table.ForeignKey(
                        name: "FK_atfitfactorconsumo_atffactorconsumo",
                        column: x => x.factorconsumoID,
                        principalSchema: "dbo",
                        principalTable: "atffactorconsumo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_atfitfactorconsumo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "atfperfilcontab",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    cod_perfilconta = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    den = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    grupoactivoID = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_atfperfilcontab", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_atfperfilcontab_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // grupoactivoID is nullable, so a profile may have no asset group. The key is
                    // checked only when a value is set.
                    table.ForeignKey(
                        name: "FK_atfperfilcontab_grupoactivo",
                        column: x => x.grupoactivoID,
                        principalSchema: "dbo",
                        principalTable: "atfgrupoactivo",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
