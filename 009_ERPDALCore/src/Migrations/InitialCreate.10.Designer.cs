#region

using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#endregion

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.CreateTable(
                    name: "pais",
                    columns: table => new
                    {
                        codigo = table.Column<string>(type: "nvarchar(3)", nullable: false, maxLength: 3),
                        nombre = table.Column<string>(type: "nvarchar(60)", nullable: false, maxLength: 60),
                        timestamp = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, maxLength: 8, nullable: false, fixedLength: true),
                        usuarioID = table.Column<string>(type: "nvarchar(25)", nullable: true, maxLength: 25),
                        fechaCreacion = table.Column<DateTime>(type: "datetime", nullable: true),
                        usuarioModificaID = table.Column<string>(type: "nvarchar(25)", nullable: true, maxLength: 25),
                        fechaModificacion = table.Column<DateTime>(type: "datetime", nullable: true),
                        estadoID = table.Column<int>(type: "int", nullable: false),
                        empresaID = table.Column<long>(type: "bigint", nullable: false),
                        idioma = table.Column<string>(type: "nvarchar(3)", nullable: true, maxLength: 3),
                        pais = table.Column<string>(type: "nvarchar(3)", nullable: true, maxLength: 3)
                    },
                    constraints: table =>
                    {
                        table.PrimaryKey("PK_pais", x => x.codigo)
                            .Annotation("SqlServer:Clustered", true);
                        table.ForeignKey(
                            name: "FK_pais_empresa",
                            column: x => x.empresaID,
                            principalSchema: "dbo",
                            principalTable: "empresa",
                            principalColumn: "id",
                            onDelete: ReferentialAction.Restrict);
                    });
    }
}
