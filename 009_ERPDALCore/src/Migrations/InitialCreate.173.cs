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
            // No schema is given, so the table goes into the model's default schema, while its
            // principal tables live in "th" and "dbo"; all five must already exist when this runs.
            // The numeric(15,4) columns hold 11 integer and 4 decimal digits, up to
            // 99999999999.9999.
            migrationBuilder.CreateTable(
                name: "conceptofijo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    nominaID = table.Column<int>(type: "int", nullable: true),
                    contratoID = table.Column<int>(type: "int", nullable: false),
                    conceptonominaID = table.Column<int>(type: "int", nullable: false),
                    periodonomiID = table.Column<int>(type: "int", nullable: true),
                    fechaalta = table.Column<DateTime>(type: "date", nullable: false),
                    fechabaja = table.Column<DateTime>(type: "date", nullable: true),
                    importe = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    part = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    emp = table.Column<decimal>(type: "numeric(15,4)", nullable: false)
                },
                constraints: table =>
                {
                    // The clustered key is the identity id, which starts at 1 and steps by 1.
                    table.PrimaryKey("PK_conceptofijo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // This key references conceptonomina.codigo, not id, so codigo must be a
                    // primary or unique key there.
                    table.ForeignKey(
                        name: "FK_conceptofijo_conceptonomina",
                        column: x => x.conceptonominaID,
                        principalSchema: "th",
                        principalTable: "conceptonomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_conceptofijo_contrato",
                        column: x => x.contratoID,
                        principalSchema: "th",
                        principalTable: "contrato",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // With Restrict, deleting a company fails while any row here still references
                    // it. Every foreign key in this table does the same.
                    table.ForeignKey(
                        name: "FK_conceptofijo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // nominaID is nullable, and a null value skips this check; periodonomiID below
                    // works the same way.
                    table.ForeignKey(
                        name: "FK_conceptofijo_nomina",
                        column: x => x.nominaID,
                        principalSchema: "th",
                        principalTable: "nomina",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_conceptofijo_periodonomi",
                        column: x => x.periodonomiID,
                        principalSchema: "th",
                        principalTable: "periodonomi",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
