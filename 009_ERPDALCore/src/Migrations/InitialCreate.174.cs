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
            // Valor decimal(15,6) holds at most nine integer digits (999,999,999.999999). Hora and
            // cantidad keep two decimals. tipo holds at most two non-Unicode characters. The date
            // column stores no time of day.
            migrationBuilder.CreateTable(
                name: "novedad",
                schema: "th",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    date = table.Column<DateTime>(type: "date", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    conceptonominaID = table.Column<int>(type: "int", nullable: false),
                    conceptonominaID2 = table.Column<int>(type: "int", nullable: false),
                    contratoID = table.Column<int>(type: "int", nullable: false),
                    tipo = table.Column<string>(type: "varchar(2)", unicode: false, maxLength: 2, nullable: false),
                    Valor = table.Column<decimal>(type: "decimal(15,6)", nullable: false),
                    Hora = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    cantidad = table.Column<decimal>(type: "decimal(12,2)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_novedad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting a concept while any entry references it.
                    table.ForeignKey(
                        name: "FK_novedad_conceptonomina",
                        column: x => x.conceptonominaID,
                        principalSchema: "th",
                        principalTable: "conceptonomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This second concept column is not nullable, so every entry must carry two
                    // valid conceptonomina codes; both keys reference codigo, not an id.
                    table.ForeignKey(
                        name: "FK_novedad_conceptonomina2",
                        column: x => x.conceptonominaID2,
                        principalSchema: "th",
                        principalTable: "conceptonomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_novedad_contrato",
                        column: x => x.contratoID,
                        principalSchema: "th",
                        principalTable: "contrato",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The company table sits in the dbo schema. It and the th tables referenced
                    // here must already exist when Up runs.
                    table.ForeignKey(
                        name: "FK_novedad_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
