#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up creates only this table, so dbo.empresa, th.nomina and th.periocidadnomina must
            // already exist or the keys fail. Both timestamps are SQL date, so time of day is
            // dropped.
            migrationBuilder.CreateTable(
                name: "periodicidadesnomina",
                schema: "dbo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    nominaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    periocidadnominaID = table.Column<int>(type: "int", nullable: false),
                    updatedAt = table.Column<DateTime>(type: "date", nullable: false),
                    createdAt = table.Column<DateTime>(type: "date", nullable: true)
                },
                constraints: table =>
                {
                    // Identity "1, 1": ids start at 1, step 1.
                    table.PrimaryKey("PK_periodicidadesnomina", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // With Restrict, a referenced company, payroll or frequency row can't be
                    // deleted while rows here point at it.
                    table.ForeignKey(
                        name: "FK_periodicidadesnomina_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    // nominaID is nvarchar(3) to match th.nomina.codigo in the other schema; SQL
                    // Server rejects a foreign key whose column type or length differs.
                    table.ForeignKey(
                        name: "FK_periodicidadesnomina_nomina",
                        column: x => x.nominaID,
                        principalSchema: "th",
                        principalTable: "nomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_periodicidadesnomina_periocidadnomina",
                        column: x => x.periocidadnominaID,
                        principalSchema: "th",
                        principalTable: "periocidadnomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict,
                        onUpdate: ReferentialAction.NoAction);
                });
        }
    }
}
