using System;
using ERP.DAL;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            _ = migrationBuilder.CreateTable(
                name: "dpto",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    abreviatura = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    timestamp = table.Column<byte[]>(type: "timestamp(8)", maxLength: 8, rowVersion: true, fixedLength: true, nullable: false),
                    usuario = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fechaCreacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    usuarioModificacion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fechaModificacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    dptopadreID = table.Column<long>(type: "bigint", nullable: false),
                    paisID = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: true)
                },
                constraints: table =>
                {
                    _ = table.PrimaryKey("PK_dpto", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    _ = table.ForeignKey(
                        name: "FK_dpto_dptopadre",
                        column: x => x.dptopadreID,
                        principalTable: "dpto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    _ = table.ForeignKey(
                        name: "FK_dpto_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    _ = table.ForeignKey(
                        name: "FK_dpto_pais",
                        column: x => x.paisID,
                        principalTable: "pais",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
