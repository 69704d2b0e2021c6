using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Creates both tables. Their foreign keys name dbo tables, so those tables must already
        /// exist when this runs or the constraint statements fail.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable("zona", table => new
            {
                codigo = table.Column<string>(type: "nvarchar(3)", nullable: false, maxLength: 3),
                empresaID = table.Column<string>(type: "nvarchar(50)", nullable: true, maxLength: 50),
                ccostoID = table.Column<string>(type: "nvarchar(6)", nullable: true, maxLength: 6),
                ts = table.Column<byte[]>(type: "timestamp(8)", maxLength: 8, rowVersion: true, nullable: false, fixedLength: true),
                descripcion = table.Column<string>(type: "nvarchar(25)", nullable: true, maxLength: 25),
                fechaa = table.Column<DateTime>(type: "datetime", nullable: true),
                usuarioa = table.Column<string>(type: "nvarchar(25)", nullable: true, maxLength: 25),
                fecham = table.Column<DateTime>(type: "datetime", nullable: true),
                ecommerce = table.Column<int>(type: "int", nullable: false)
            },
            constraints: table =>
            {
                // Zone codes are at most 3 characters. The clustered key stores rows in code
                // order.
                table.PrimaryKey("PK_zona", x => x.codigo)
                    .Annotation("SqlServer:Clustered", true);
                // Restrict makes deleting a cost centre fail while any zone still references it.
                // The column is nullable, so a zone may have no cost centre at all.
                table.ForeignKey(
                    name: "FK_zona_ccosto",
                    column: x => x.ccostoID,
                    principalTable: "ccosto",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                // Same Restrict rule for companies. A null empresaID is not checked.
                table.ForeignKey(
                    name: "FK_zona_empresa",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
            });

            // Each row links one base article to one attribute value for one company.
            migrationBuilder.CreateTable("artvaloratributoarticulobase", table => new
            {
                id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                articulobaseID = table.Column<int>(type: "int", nullable: false),
                atributoID = table.Column<long>(type: "bigint", nullable: false),
                empresaID = table.Column<int>(type: "int", nullable: false),
                valorID = table.Column<int>(type: "int", nullable: false)
            },
            constraints: table =>
            {
                // Identity "1, 1" means the server assigns ids starting at 1 and adding 1 per
                // insert, so inserts must not supply id.
                table.PrimaryKey("PK_artvaloratributoarticulobase", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                table.ForeignKey(
                    name: "FK_artvaloratributoarticulobase_articulobase",
                    column: x => x.articulobaseID,
                    principalTable: "articulobase",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                // Restrict here and on the following keys blocks deleting an attribute, company or
                // value that is still linked.
                table.ForeignKey(
                    name: "FK_artvaloratributoarticulobase_atributoID",
                    column: x => x.atributoID,
                    principalTable: "artatributo",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_artvaloratributoarticulobase_empresaID",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_artvaloratributoarticulobase_valorID",
                    column: x => x.valorID,
                    principalTable: "artvalor",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
            });
        }
    }
}
