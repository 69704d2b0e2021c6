#region

using System;
using Microsoft.EntityFrameworkCore.Migrations;

#endregion

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // No schema is given, so the table goes into the connection's default schema. Both
        // principal tables must already exist. archivoID is a required text code of up to 10
        // characters, separate from the identity key.
        migrationBuilder.CreateTable(
            "archivo",
            table => new
            {
                id = table.Column<int>("int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                archivoID = table.Column<string>("nvarchar(10)", maxLength: 10,
                    nullable: false),
                nombre = table.Column<string>("nvarchar(2000)", maxLength: 2000,
                    nullable: false),
                tamano = table.Column<int>("int", nullable: false),
                clasifidocID = table.Column<int>("int", nullable: false),
                subclaveID = table.Column<string>("nvarchar(20)", maxLength: 20,
                    nullable: true),
                ref1 = table.Column<string>("nvarchar(20)", maxLength: 20,
                    nullable: true),
                ref2 = table.Column<string>("nvarchar(4000)", maxLength: 4000,
                    nullable: true),
                ref3 = table.Column<string>("nvarchar(4000)", maxLength: 4000,
                    nullable: true),
                enviadoMovil = table.Column<bool>("bit", nullable: false),
                fechaEnvioMovil = table.Column<DateTime>("datetime", nullable: true),
                usuarioEnvioMovil = table.Column<string>("nvarchar(25)",
                    maxLength: 25, nullable: true),
                fechaModMovil = table.Column<DateTime>("datetime", nullable: true),
                usuarioModMovil = table.Column<string>("nvarchar(25)",
                    maxLength: 25, nullable: true),
                empresaID = table.Column<int>("int", nullable: false)
            },
            constraints: table =>
            {
                // The clustered key is the identity id, so new rows are appended in insertion
                // order.
                table.PrimaryKey("PK_archivo", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                // Restrict blocks deleting a gd.clasifidoc row while any file still references it.
                // The column is non-nullable, so every file needs a classification.
                table.ForeignKey(
                    "FK_archivo_clasifidoc",
                    x => x.clasifidocID,
                    "clasifidoc",
                    "id",
                    principalSchema: "gd",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
                // Every file must belong to a dbo.empresa row, and that company cannot be deleted
                // while files point to it.
                table.ForeignKey(
                    "FK_archivo_empresa",
                    x => x.empresaID,
                    "empresa",
                    "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
            });
    }
}
