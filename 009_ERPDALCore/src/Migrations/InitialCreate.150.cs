#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ERP.DAL.Core.Migrations
{ 
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // decimal(12,2) holds at most 9,999,999,999.99. fechaCierre may be null, but
            // importeCierre always needs a value.
            migrationBuilder.CreateTable(
                name: "turnocaja",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    fechaApertura = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechaCierre = table.Column<DateTime>(type: "datetime", nullable: true),
                    codigo = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: false),
                    nombre = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    importeApertura = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    importeCierre = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    importeVentas = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    abierta = table.Column<bool>(type: "bit", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    modoRestaurante = table.Column<bool>(type: "bit", nullable: false),
                    importeMovCaja = table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                    fpagoID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_turnocaja", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a company fail while it still has shifts, so its
                    // shifts must be removed first. dbo.empresa must already exist when this runs.
                    table.ForeignKey(
                        name: "FK_turnocaja_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // A null fpagoID skips this check. SQL Server needs fpago.codigo to be a
                    // primary or unique key. Restrict makes deleting a payment method fail while
                    // any shift references it.
                    table.ForeignKey(
                        name: "FK_turnocaja_fpago",
                        column: x => x.fpagoID,
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
