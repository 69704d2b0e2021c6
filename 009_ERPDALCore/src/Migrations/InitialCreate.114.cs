using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <summary>
    /// The migration id orders this migration against others and is what gets recorded as applied
    /// for ERPContext.
    /// </summary>
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The four principal tables in dbo must already exist when this runs, or adding the
            // foreign keys fails. valor holds at most 9,999,999,999.99. fecha keeps no time of
            // day, while fechaOrigen does.
            migrationBuilder.CreateTable(
                name: "cajamenor",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    codigoVal = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    fecha = table.Column<DateTime>(type: "date", nullable: false),
                    modoPago = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    referencia = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    numero = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    cuentaContable = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    valor = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    notas = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    seccion = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    estado = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    fechaOrigen = table.Column<DateTime>(type: "datetime", nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: false),
                    responsableID = table.Column<int>(type: "int", nullable: true),
                    ctacontrapID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_cajamenor", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // areadatosID is required, so every row needs an existing areadatos row.
                    // Restrict makes deleting a referenced areadatos row fail.
                    table.ForeignKey(
                        name: "FK_cajamenor_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // This key targets cuenta.codigo rather than an id column, so codigo must be a
                    // primary or unique key of int type.
                    table.ForeignKey(
                        name: "FK_cajamenor_cuenta",
                        column: x => x.ctacontrapID,
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A null empresaID is not checked. Restrict blocks deleting a referenced
                    // company.
                    table.ForeignKey(
                        name: "FK_cajamenor_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A null responsableID is not checked. Restrict blocks deleting a referenced
                    // tercero row.
                    table.ForeignKey(
                        name: "FK_cajamenor_tercero",
                        column: x => x.responsableID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
