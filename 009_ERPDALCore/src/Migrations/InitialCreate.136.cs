using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // dbo.empresa and dbo.tercero must already exist when this runs. The GETDATE() and
            // false/0 defaults apply only when an insert omits the column; sincronizado has no
            // default and must always be supplied.
            migrationBuilder.CreateTable(
                name: "usuario",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    alias = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    rowVersion = table.Column<int>(type: "int", nullable: false),
                    usuarioCreacionID = table.Column<int>(type: "int", nullable: false),
                    usuarioModificacionID = table.Column<int>(type: "int", nullable: false),
                    fechaCreacion = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "GETDATE()"),
                    fechaModificacion = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "GETDATE()"),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    borrado = table.Column<bool>(type: "bit", nullable: false, defaultValue: false),
                    sistema = table.Column<int>(type: "int", nullable: false, defaultValue: 0),
                    sincronizado = table.Column<bool>(type: "bit", nullable: false),
                    usupadreID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_usuario", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // empresaID is nullable, so rows without a company skip this check, and a
                    // company cannot be deleted while users reference it.
                    table.ForeignKey(
                        name: "FK_usuario_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // terceroID is required, so every user must point to an existing tercero.
                    table.ForeignKey(
                        name: "FK_usuario_terceroID",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference: usupadreID is nullable, so top-level users have no parent,
                    // and Restrict blocks deleting any user that another user still names as its
                    // parent.
                    table.ForeignKey(
                        name: "FK_usuario_usupadre",
                        column: x => x.usupadreID,
                        principalSchema: "dbo",
                        principalTable: "usuario",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
