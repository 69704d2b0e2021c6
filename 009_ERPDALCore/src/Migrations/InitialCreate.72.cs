using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.SqlServer.Metadata;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQL Server sets versionAsignada on every insert and update; EF Core treats it as a
            // concurrency token, so saving a row read before another write fails instead of
            // overwriting.
            migrationBuilder.CreateTable(
                name: "parametro",
                columns: table => new
                {
                    id = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    xml = table.Column<string>(type: "xml", nullable: true),
                    descripcion = table.Column<int>(type: "int", nullable: false),
                    versionAsignada = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, maxLength: 8, nullable: false, fixedLength: true),
                    usuarioCreacion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fechaCreacion = table.Column<DateTime>(type: "datetime", nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    fechaModificacion = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_parametro", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Needs dbo.empresa with key id to exist first. Restrict blocks deleting a
                    // company that still owns parameters; rows with null empresaID are not
                    // checked.
                    table.ForeignKey(
                        name: "FK_paramconfig_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
