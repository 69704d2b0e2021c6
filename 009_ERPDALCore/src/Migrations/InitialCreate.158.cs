using System;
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
            // Creates the table with no schema argument, so it lands in the connection's default
            // schema, while every foreign key below points at dbo. The dbo.empresa and dbo.usuario
            // tables must already exist when this runs. Inserts need non-null host names of at
            // most 25 characters.
            migrationBuilder.CreateTable(
                name: "crmentidad",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    logid = table.Column<int>(type: "int", nullable: false),
                    codigo = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    nombre = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    habilitado = table.Column<bool>(type: "bit", nullable: false),
                    borradoLogico = table.Column<bool>(type: "bit", nullable: false),
                    logPCCreoNombre = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: false),
                    logFechaCreo = table.Column<DateTime>(type: "datetime", nullable: false),
                    logPCModificoNombre = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: false),
                    logFechaModifico = table.Column<DateTime>(type: "datetime", nullable: false),
                    logusucreoID = table.Column<int>(type: "int", nullable: true),
                    logusumodificoID = table.Column<int>(type: "int", nullable: true),
                    responsableID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // Identity seed 1, step 1: ids start at 1, 2, 3, and the clustered key keeps
                    // rows in that order.
                    table.PrimaryKey("PK_crmentidad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // The foreign key columns are nullable, so a row may have no company or user.
                    table.ForeignKey(
                        name: "FK_crmentidad_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_crmentidad_usuariocreo",
                        column: x => x.logusucreoID,
                        principalSchema: "dbo",
                        principalTable: "usuario",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_crmentidad_usuariomodi",
                        column: x => x.logusumodificoID,
                        principalSchema: "dbo",
                        principalTable: "usuario",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict makes deleting a user fail while any row still names them in any of
                    // these three columns. SQL Server would reject cascading actions here because
                    // several paths lead to usuario.
                    table.ForeignKey(
                        name: "FK_crmentidad_usuariorespon",
                        column: x => x.responsableID,
                        principalSchema: "dbo",
                        principalTable: "usuario",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
