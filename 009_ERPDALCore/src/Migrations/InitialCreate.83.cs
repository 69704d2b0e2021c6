using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // SQL Server sets timeStamp on every write, and EF compares it on update to detect
        // concurrent edits.
        _ = migrationBuilder.CreateTable(
            name: "ctaimpuesto",
            columns: table => new
            {
                empresaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                porcentajeImpuesto = table.Column<decimal>(type: "numeric(6,2)", nullable: false),
                material = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                alias = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                nombre = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: true),
                timeStamp = table.Column<byte[]>(type: "timestamp(8)", maxLength: 8, rowVersion: true, nullable: false, fixedLength: true),
                codigo = table.Column<int>(type: "int", nullable: false)
            },
            constraints: table =>
            {
                // The key doubles as the foreign key to cuenta, so each account has at most one
                // row here, and only existing accounts can have one.
                table.PrimaryKey("PK_ctaimpuesto", x => x.codigo)
                    .Annotation("SqlServer:Clustered", true);
                // Restrict blocks deleting an account while a row here refers to it, so this row
                // must be deleted first. cuenta must already exist in dbo.
                table.ForeignKey(
                    name: "FK_ctaimpuesto_cuenta",
                    column: x => x.codigo,
                    principalTable: "cuenta",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                // The same rule applies to companies: an empresa row cannot be deleted while a row
                // here references it.
                table.ForeignKey(
                    name: "FK_ctaimpuesto_empresa",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
            });

        // The database generates codigo from 1 in steps of 1, so inserts must not supply it.
        _ = migrationBuilder.CreateTable(
            name: "impuesto",
            columns: table => new
            {
                codigo = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                cuenta = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                empresaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                impuestoCompra = table.Column<bool>(type: "bit", nullable: true),
                obligaciones = table.Column<int>(type: "int", nullable: false),
                naturaleza = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                fechaInicial = table.Column<DateTime>(type: "datetime", nullable: true),
                descripcion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                fechaFinal = table.Column<DateTime>(type: "datetime", nullable: true)
            });
    }
}
