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
            // The foreign keys name dbo.areadatos and dbo.empresa, which this method does not
            // create, so both tables must already exist before Up runs.
            migrationBuilder.CreateTable(
                name: "proyeccionvacacion",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: true),
                    colaborador = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    nombreEmpleado = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    año = table.Column<int>(type: "int", nullable: true),
                    mes = table.Column<int>(type: "int", nullable: true),
                    diasPendientes = table.Column<int>(type: "int", nullable: true),
                    diasPerderse = table.Column<int>(type: "int", nullable: true),
                    diasTomarPeriodo = table.Column<int>(type: "int", nullable: true),
                    diasTomados = table.Column<int>(type: "int", nullable: true),
                    diasComprados = table.Column<int>(type: "int", nullable: true),
                    valePagoCop = table.Column<long>(type: "bigint", nullable: true),
                    fechaUltimoCorte = table.Column<DateTime>(type: "datetime", nullable: true),
                    fechaAvisoCorte = table.Column<DateTime>(type: "datetime", nullable: true),
                    diasTomarAviso = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_proyeccionvacacion", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting an areadatos row fail while any projection still
                    // points at it. Rows with a null areadatosID are not checked.
                    table.ForeignKey(
                        name: "FK_proyeccionvacacion_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // Same rule for companies: a company cannot be deleted while projections refer
                    // to it.
                    table.ForeignKey(
                        name: "FK_proyeccionvacacion_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });

            // Identity "1, 1" starts ids at 1 and steps by 1, so the first three projects get ids
            // 1, 2 and 3.
            migrationBuilder.CreateTable(
                name: "proyecto",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    nombre = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    cliente = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    areadatosID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_proyecto", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Unlike the projection table, both links here are required. Every project
                    // needs an existing area and company, and neither can be deleted while a
                    // project refers to it.
                    table.ForeignKey(
                        name: "FK_proyecto_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_proyecto_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
